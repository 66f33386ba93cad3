using UnityEngine;

public class DeviceManager
{
	protected static DeviceManager s_Instance = null;
	/// <summary>
	/// Created lazily on first access; creating it runs Initialize, so both devices are classed
	/// from the screen before any code reads them.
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
		Initialize();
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
	/// The screen's resolution class, whichever way the device is held: the Android classes by
	/// their pixel sizes, UNKNOWN for any other size.
	/// </summary>
	public Device ActualDevice
	{
		get
		{
			int longSide = System.Math.Max(Screen.width, Screen.height);
			int shortSide = System.Math.Min(Screen.width, Screen.height);
			if(longSide == 480 && shortSide == 320)
				return Device.HVGA;
			if(longSide == 800 && shortSide == 480)
				return Device.WVGA;
			if(longSide == 854 && shortSide == 480)
				return Device.FWVGA;
			if(longSide == 1024 && shortSide == 600)
				return Device.WSVGA;
			if(longSide == 1280 && shortSide == 800)
				return Device.WXGA;
			return Device.UNKNOWN;
		}
	}
	
	/// <summary>
	/// Classes the screen as the device whose layout the screens follow, by its long side over its
	/// short side, so either orientation gives the same class: 4:3 an iPad, 3:2 an iPhone (retina
	/// from 960x640), anything wider the IPHONE_5's 16:9, which the Android classes refine.
	/// </summary>
	public void UpdateRefDeviceByGameResolution(bool isLandscape)
	{
		int longSide = System.Math.Max(Screen.width, Screen.height);
		int shortSide = System.Math.Min(Screen.width, Screen.height);
		float aspectRatio = (float)longSide / shortSide;
		if(aspectRatio < 1.45f)
			m_currentReferenceDevice = (shortSide >= 1536) ? Device.IPAD_RETINA : Device.IPAD;
		else if(aspectRatio < 1.55f)
			m_currentReferenceDevice = (shortSide >= 640) ? Device.IPHONE_RETINA : Device.IPHONE;
		else
			m_currentReferenceDevice = Device.IPHONE_5;
	}
	
	/// <summary>
	/// Classes the screen: the device by its resolution, the reference device by its shape.
	/// </summary>
	public void Initialize()
	{
		m_currentDevice = ActualDevice;
		UpdateRefDeviceByGameResolution(Screen.width > Screen.height);
	}
}
