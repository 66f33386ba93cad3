using UnityEngine;

/// <summary>
/// A persistent singleton in the boot scene that holds the text of each language and serves the
/// strings of the language in use.
/// </summary>
public class GameTextManager : MonoBehaviour
{
	public GameTextInfo[] m_gameTextInfos;					// one per language, set in the inspector
	public GameLanguage m_currentLanguage = GameLanguage.ENGLISH;	// the language shown

	private GameTextInfo m_currentTextInfo;

	private static GameTextManager _instance = null;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;

			DontDestroyOnLoad(gameObject);
		}
		else
		{
			return;
		}

		foreach (GameTextInfo textInfo in m_gameTextInfos)
		{
			if (textInfo.m_language == m_currentLanguage)
			{
				textInfo.ParseToDictionary();
				m_currentTextInfo = textInfo;
			}
		}
	}

	public static string GetLocalizedString(string key)
	{
		string text;
		if (_instance.m_currentTextInfo.m_textDictionary.TryGetValue(key, out text))
		{
			return text;
		}
		// A key missing from the text file comes back as the key itself.
		return key;
	}
}
