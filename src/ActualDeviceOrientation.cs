using UnityEngine;

public enum ActualDeviceOrientation
{
	None,
	Portrait,
	PortraitUpsideDown,
	LandscapeLeft,
	LandscapeRight
}
