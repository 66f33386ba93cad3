using UnityEngine;
using Xunit;

// The resolution classes: the actual device by exact size, the reference device (whose layout the
// screens follow) by shape, in either orientation. Shares the engine's static screen, so it runs in
// the "Host" collection with the other tests that drive the engine.
[Collection("Host")]
public class DeviceManagerTests
{
	[Theory]
	[InlineData(960, 640, Device.UNKNOWN, Device.IPHONE_RETINA)]
	[InlineData(480, 320, Device.HVGA, Device.IPHONE)]
	[InlineData(1136, 640, Device.UNKNOWN, Device.IPHONE_5)]
	[InlineData(800, 480, Device.WVGA, Device.IPHONE_5)]
	[InlineData(1024, 600, Device.WSVGA, Device.IPHONE_5)]
	[InlineData(1280, 800, Device.WXGA, Device.IPHONE_5)]
	[InlineData(1024, 768, Device.UNKNOWN, Device.IPAD)]
	[InlineData(2048, 1536, Device.UNKNOWN, Device.IPAD_RETINA)]
	public void ClassesTheScreen(int width, int height, Device actual, Device reference)
	{
		try
		{
			Host.SetScreenSize(width, height);
			foreach (ScreenOrientation orientation in new[] { ScreenOrientation.LandscapeLeft, ScreenOrientation.Portrait })
			{
				Screen.orientation = orientation;
				DeviceManager.Instance.Initialize();
				Assert.Equal(actual, DeviceManager.Instance.ActualDevice);
				Assert.Equal(reference, DeviceManager.Instance.CurrentReferenceDevice);
			}
		}
		finally
		{
			Host.SetScreenSize(960, 640);
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			DeviceManager.Instance.Initialize();
		}
	}
}
