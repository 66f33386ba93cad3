// Stand-in for the Prime31 Etcetera plug-in's native alert (EtceteraAndroid, EtceteraAndroidManager).
// The alert is printed; the host or a test answers it with ClickAlertButton, which raises
// alertButtonClickedEvent with the button's text.
using System;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		UnityEngine.Host.Log("ALERT " + title + " | " + message + " | [" + positiveButton + "] [" + negativeButton + "]");
	}

	public static void ClickAlertButton(string buttonText)
	{
		EtceteraAndroidManager.RaiseAlertButtonClicked(buttonText);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	internal static void RaiseAlertButtonClicked(string buttonText)
	{
		if (alertButtonClickedEvent != null)
		{
			alertButtonClickedEvent(buttonText);
		}
	}
}
