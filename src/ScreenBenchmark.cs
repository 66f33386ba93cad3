using UnityEngine;

public class ScreenBenchmark
{
	protected static ScreenBenchmark s_Instance = null;
	public static ScreenBenchmark Instance
	{
		get
		{
			if(s_Instance == null)
				s_Instance = HelperFunctions.CreateManager<ScreenBenchmark>();
			return s_Instance;
		}
	}
	
	private ScreenBenchmark()
	{
	}
	
	/// <summary>
	/// Logs the screen the layout is scaled for and the reference device it is classed as.
	/// </summary>
	public void DisplayBenchmarkInfo()
	{
		Debug.Log("Screen " + Screen.width + "x" + Screen.height + " AR " + ((float)Screen.width / Screen.height) +
			" reference device " + DeviceManager.Instance.CurrentReferenceDevice);
	}
}
