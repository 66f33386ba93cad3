// Stand-in for the property-list (plist XML) reader the sprite manager can use: a small working
// replacement over System.Xml, written from the game's call. dict -> Hashtable, array -> ArrayList,
// string -> string, integer -> int, real -> float, true/false -> bool.
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;

public class PlistToHashtable
{
	public Hashtable convertPropertyListXMLToHashtable(string xml)
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.XmlResolver = null;
		XmlDocument document = new XmlDocument();
		document.Load(XmlReader.Create(new StringReader(xml), settings));

		// The root <plist> holds one value, the top dict.
		foreach (XmlNode node in document.DocumentElement.ChildNodes)
		{
			if (node is XmlElement)
			{
				return (Hashtable)ReadValue((XmlElement)node);
			}
		}
		return null;
	}

	private object ReadValue(XmlElement element)
	{
		switch (element.Name)
		{
			case "dict":
			{
				Hashtable dict = new Hashtable();
				string key = null;
				foreach (XmlNode node in element.ChildNodes)
				{
					if (!(node is XmlElement))
					{
						continue;
					}
					if (node.Name == "key")
					{
						key = node.InnerText;
					}
					else
					{
						dict[key] = ReadValue((XmlElement)node);
					}
				}
				return dict;
			}
			case "array":
			{
				ArrayList array = new ArrayList();
				foreach (XmlNode node in element.ChildNodes)
				{
					if (node is XmlElement)
					{
						array.Add(ReadValue((XmlElement)node));
					}
				}
				return array;
			}
			case "integer":
				return int.Parse(element.InnerText, CultureInfo.InvariantCulture);
			case "real":
				return float.Parse(element.InnerText, CultureInfo.InvariantCulture);
			case "true":
				return true;
			case "false":
				return false;
			default:
				return element.InnerText;
		}
	}
}
