using UnityEngine;

/// <summary>
/// Declaration order is what the priority numbers follow, so code comparing these values with &lt;
/// or &gt; depends on it; insert new devices only at the matching position.
/// </summary>
public enum Device
{
	NONE,			// Priority:
	IPAD1,			// 1
	IPHONE_1G,		// 2
	IPOD_TOUCH_1G,	// 3
	IPHONE_3G,		// 4
	IPOD_TOUCH_2G,	// 5
	IPHONE_3GS,		// 6
	IPOD_TOUCH_3G,	// 7
	IPHONE_4,		// 8
	IPOD_TOUCH_4G,	// 9
	IPAD2_3G,		// 10
	IPAD2_WiFi,		// 11
	IPHONE_4s,		// 12
	IPAD3_WiFi,		// 13
	IPAD3_4G,		// 14
	IPHONE_5,		// 15
};

public class DeviceManager
{
	protected static DeviceManager s_Instance = null;
	/// <summary>
	/// Created lazily on first access, so code that reads CurrentDevice before Initialize runs gets
	/// NONE, the default of the enum.
	/// </summary>
	public static DeviceManager Instance
	{
		get
		{
			if(s_Instance == null)
				s_Instance = HelperFunctions.CreateManager<DeviceManager>();
			return s_Instance;
		}
	}
	
	private DeviceManager()
	{
	}
	
	public Device CurrentDevice
	{
		get
		{
			return m_currentDevice;
		}
	}
	private Device m_currentDevice;
	
	public Device CurrentReferenceDevice
	{
		get
		{
			return m_currentReferenceDevice;
		}
	}
	private Device m_currentReferenceDevice;
	
	/// <summary>
	/// Both values are fixed here rather than detected, so every device-specific branch, such as
	/// the 88-unit floor shift for IPHONE_5 on vertical levels, follows these two assignments.
	/// </summary>
	public void Initialize()
	{
		m_currentDevice = Device.IPHONE_4;
		m_currentReferenceDevice = Device.IPAD3_WiFi;	
	}
}
