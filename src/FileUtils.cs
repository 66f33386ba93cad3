using UnityEngine;

/// <summary>
/// Both return the one documents folder, so a save file written through either path is read back
/// through the other.
/// </summary>
public class FileUtils
{
	public static string GetAndroidDocumentsPath()
	{
		return Application.persistentDataPath;
	}
	
	public static string GetiPhoneDocumentsPath()
	{
		return Application.persistentDataPath;
	}
}
