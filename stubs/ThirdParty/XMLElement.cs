// Stand-in for the NanoXML-style XMLElement class the game reads its XML with: a small working
// replacement over System.Xml, written from the game's calls. Element names keep their case,
// attribute names are matched ignoring case, getChildren() returns a copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

public class XMLElement
{
	private string m_name;
	private string m_content = string.Empty;
	private ArrayList m_children = new ArrayList();
	private Dictionary<string, object> m_attributes = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

	public void parseString(string xml)
	{
		parseFromReader(new StringReader(xml));
	}

	public void parseFromReader(TextReader reader)
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.XmlResolver = null;
		XmlDocument document = new XmlDocument();
		document.Load(XmlReader.Create(reader, settings));
		Fill(document.DocumentElement);
	}

	private void Fill(XmlElement element)
	{
		m_name = element.Name;
		foreach (XmlAttribute attribute in element.Attributes)
		{
			m_attributes[attribute.Name] = attribute.Value;
		}
		StringBuilder content = new StringBuilder();
		foreach (XmlNode node in element.ChildNodes)
		{
			if (node is XmlElement)
			{
				XMLElement child = new XMLElement();
				child.Fill((XmlElement)node);
				m_children.Add(child);
			}
			else if (node is XmlText || node is XmlCDataSection)
			{
				content.Append(node.Value);
			}
		}
		// An element holds either children or text content.
		m_content = (m_children.Count > 0) ? string.Empty : content.ToString();
	}

	public string getName()
	{
		return m_name;
	}

	public void setName(string name)
	{
		m_name = name;
	}

	public ArrayList getChildren()
	{
		return new ArrayList(m_children);
	}

	public int countChildren()
	{
		return m_children.Count;
	}

	public void addChild(XMLElement child)
	{
		m_children.Add(child);
	}

	public string getContent()
	{
		return m_content;
	}

	public string getContents()
	{
		return m_content;
	}

	public void setContent(string content)
	{
		m_content = content;
	}

	public void setAttribute(string name, object value)
	{
		m_attributes[name] = value;
	}

	// null when the attribute is missing.
	public string getStringAttribute(string name)
	{
		object value;
		if (m_attributes.TryGetValue(name, out value))
		{
			return value.ToString();
		}
		return null;
	}

	public string getProperty(string name)
	{
		return getStringAttribute(name);
	}

	// 0 when the attribute is missing.
	public int getIntAttribute(string name)
	{
		string value = getStringAttribute(name);
		return (value == null) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
	}

	// 0 when the attribute is missing.
	public double getDoubleAttribute(string name)
	{
		string value = getStringAttribute(name);
		return (value == null) ? 0.0 : double.Parse(value, CultureInfo.InvariantCulture);
	}
}
