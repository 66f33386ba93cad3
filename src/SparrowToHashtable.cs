/*
 * Turns a texture-atlas XML string into a Hashtable keyed by each child element's name attribute.
 * Each value is a Hashtable of eight integer frame fields. convertSparrowXMLToHashtable parses the
 * text and hands the root's children to processDict, which reads each field through GetValue.
 */
using UnityEngine;
using System.Collections;
using System.IO;


public class SparrowToHashtable
{
	public SparrowToHashtable ()
	{
	}
	
	
	
	public Hashtable convertSparrowXMLToHashtable( string xmlString)
	{
		XMLElement root = new XMLElement();
    	root.parseFromReader(new StringReader (xmlString));
		
		Hashtable atlases = null;
		
		// Any other root element name makes the method return null rather than an empty table.
		if(root.getName() =="TextureAtlas")
		{
			atlases = processDict(root.getChildren());
		}
		
		return atlases;
	}
	
	public Hashtable processDict(ArrayList children)
	{
		Hashtable ret = new Hashtable ();
		
		string name = string.Empty ;
		
		for (int i=0; i<children.Count; i++)
		{
			XMLElement info = (XMLElement)children[i];
			name = info.getProperty("name");
			
			Hashtable textureInfo = new Hashtable ();
			textureInfo.Add ("x", GetValue (info, "x"));
			textureInfo.Add ("y", GetValue (info, "y"));
			textureInfo.Add ("width", GetValue (info, "width"));
			textureInfo.Add ("height", GetValue (info, "height"));
			// The frameX and frameY attributes are stored under offsetX and offsetY.
			textureInfo.Add ("offsetX", GetValue (info, "frameX"));
			textureInfo.Add ("offsetY", GetValue (info, "frameY"));
			textureInfo.Add ("frameWidth", GetValue (info, "frameWidth"));
			textureInfo.Add ("frameHeight", GetValue (info, "frameHeight"));
			// Hashtable.Add throws on a repeated or null name, so such an entry aborts the whole
			// conversion.
			ret.Add (name, textureInfo);
		}
		
		return ret;
	}
	
	/// <summary>
	/// A missing attribute becomes 0, while a non-numeric value makes int.Parse throw.
	/// </summary>
	private int GetValue(XMLElement element, string property)
	{
		string val = element.getProperty (property);
		if (val != null)
		{
			return int.Parse (val);
		}
		return 0;
	}
	
	public void displayHashtable(Hashtable ht)
	{
		foreach(DictionaryEntry item in ht)
		{
			if(item.Value.GetType () == typeof(Hashtable))
			{
			   displayHashtable((Hashtable)item.Value);
			}
			else
			{
			}
		}
	}
	
}
