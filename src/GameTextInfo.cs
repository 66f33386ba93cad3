using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameTextInfo
{
	private const char NEW_LINE = '\n';
	private const char FIELD_DELIMITER = ';';
	private const char TEXT_DELIMITER = '"';
	
	public TextAsset m_textFile;				// the text file in here
	public GameLanguage m_language;			// the language file
	public Dictionary<string, string> m_textDictionary;		// the dictionary again

	private GameTextInfo ()
	{
		m_textFile = null;
		m_language = GameLanguage.ENGLISH;
		m_textDictionary = new Dictionary<string, string>();
	}
	
	# region PUBLIC_FUNCIONS

	public void ParseToDictionary ()
	{
		string totalText = m_textFile.text;
		
		// split the lines
		string[] textLines = totalText.Split(NEW_LINE);
		foreach (string line in textLines)
		{
			// Splitting on ';' alone means a value containing a semicolon is cut at that point.
			string[] lineEntries = line.Split(FIELD_DELIMITER);
			string key = string.Empty;
			string val = string.Empty;
			for(int i = 0; i < lineEntries.Length; i++)
			{
				// Quotes are trimmed only at the ends; a literal backslash-n sequence becomes a
				// real line break.
				string entry = lineEntries[i].Trim(TEXT_DELIMITER);
				string modifiedEntry = entry.Replace("\\n", System.Environment.NewLine);
				
				if (i == 0)
				{
					// first entry - key
					key = modifiedEntry;	
				}
				// the only two columns we need are the first and second 
				else if (i == 1)
				{
					// the value we want; set and end for loop
					val = modifiedEntry;
					break;
				}
			}
			
			// if the key and val are good - add entry; else ignore it
			if (key != string.Empty && val != string.Empty)
			{
				m_textDictionary.Add(key, val);
			}
		}
	}
	
	# endregion // PUBLIC_FUNCIONS
}
