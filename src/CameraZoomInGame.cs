/*
 * Sets the main camera every frame to match the current screen orientation, so any other change to
 * its position or orthographic size is overwritten on the next Update.
 */
using UnityEngine;

public class CameraZoomInGame : MonoBehaviour
{
	/// <summary>
	/// Orthographic size is half the visible height in world units: 320 shows 640 units, and the
	/// landscape position centres them at y 320, so y runs from 0 to 640.
	/// </summary>
	private const float cameraLandscapeOrthographicSize =  320f;
	private const float cameraPortraitOrthographicSize = 480f;
	private const float cameraLandscapeOrthographicSize_iPad =  320f;
	private const float cameraPortraitOrthographicSize_iPad = 480f;
	private const float cameraLandscapeOrthographicSize_iPhone5_Retina =  320f;
	private const float cameraPortraitOrthographicSize_iPhone5_Retina = 568f;
	private Vector3 cameraPosLandscape = new Vector3(480f, 320f, -320f);
	private Vector3 cameraPosPortrait = new Vector3(320f, 480f, -480f);
	private Vector3 cameraPosLandscape_iPad = new Vector3(480f, 320f, -320f);
	private Vector3 cameraPosPortrait_iPad = new Vector3(320f, 480f, -480f);
	private Vector3 cameraPosLandscape_iPhone5_Retina = new Vector3(480f, 320f, -320f);
	private Vector3 cameraPosPortrait_iPhone5_Retina = new Vector3(320f, 480f, -480f);
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateCamera ();
	}
	
	/// <summary>
	/// Orientations such as face up or unknown match neither branch and keep the last camera setup.
	/// </summary>
	void UpdateCamera ()
	{
		// Both landscape orientations reset the camera here.
		if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			Camera.main.transform.position = cameraPosLandscape;
			Camera.main.orthographicSize = cameraLandscapeOrthographicSize;
		}
		else if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			// Only the iPhone 5 reference device gets size 568, which shows 1136 units of height
			// instead of 960; its position is the same as the default portrait one.
			if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5)
			{
				Camera.main.transform.position = cameraPosPortrait_iPhone5_Retina;
				Camera.main.orthographicSize = cameraPortraitOrthographicSize_iPhone5_Retina;
			}
			else
			{
				Camera.main.transform.position = cameraPosPortrait;
				Camera.main.orthographicSize = cameraPortraitOrthographicSize;
			}
		}
	}
}
