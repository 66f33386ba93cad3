/*
 * Keeps the screen in landscape every frame: it follows the device when it is held landscape left
 * or right, and otherwise falls back to landscape left.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
	private const float cameraLandscapeOrthographicSize =  320f;
	private const float cameraPortraitOrthographicSize = 480f;
	private const float cameraLandscapeOrthographicSize_iPad =  320f;
	private const float cameraPortraitOrthographicSize_iPad = 480f;
	private Vector3 cameraPosLandscape = new Vector3(480f, 320f, -320f);
	private Vector3 cameraPosPortrait = new Vector3(320f, 480f, -480f);
	private Vector3 cameraPosLandscape_iPad = new Vector3(480f, 320f, -320f);
	private Vector3 cameraPosPortrait_iPad = new Vector3(320f, 480f, -480f);

	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnGUI ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateScreenOrientation();
	}
	
	void UpdateScreenOrientation ()
	{
		// Portrait, face up, face down and unknown device orientations all go to the default case,
		// which keeps a landscape orientation that is already set and switches any other to
		// landscape left.
		switch(Input.deviceOrientation)
		{
		case DeviceOrientation.LandscapeLeft:

			// Screen.orientation is assigned only when it differs from the wanted value.
			if(Screen.orientation != ScreenOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			} 
			break;
			
			
		case DeviceOrientation.LandscapeRight:

			if(Screen.orientation != ScreenOrientation.LandscapeRight)
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
			break;
			
			
		default:
			if (Screen.orientation != ScreenOrientation.LandscapeLeft
       			&& Screen.orientation != ScreenOrientation.LandscapeRight && 
				Screen.orientation != ScreenOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
			break;

		
		
		}	
	}
}
