// Stand-in for the Prime31 Etcetera plug-in's native alert (EtceteraAndroid, EtceteraAndroidManager).
// The alert is printed and kept as PendingAlert until the host or a test answers it with
// ClickAlertButton, which raises alertButtonClickedEvent with the button's text.
using System;

public static class EtceteraAndroid
{
	// {title, message, positive button, negative button}, or null when no alert is showing.
	public static string[] PendingAlert;

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		PendingAlert = new string[] { title, message, positiveButton, negativeButton };
		UnityEngine.Host.Log("ALERT " + title + " | " + message + " | [" + positiveButton + "] [" + negativeButton + "]");
	}

	public static void ClickAlertButton(string buttonText)
	{
		PendingAlert = null;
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
