using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Writes keyed values as the elements of a small XML file. Elements can be grouped under a named
/// element with StartElement and EndElement. Only plain files are written.
/// </summary>
public class TinyXmlWriter
{
	private string path;
	private XmlDocument document = new XmlDocument();
	private Stack<XmlElement> groups = new Stack<XmlElement>();

	public TinyXmlWriter(string path, bool encrypted)
	{
		this.path = path;
		groups.Push((XmlElement)document.AppendChild(document.CreateElement("Profile")));
	}

	public void Write(string key, int value)
	{
		Write(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public void Write(string key, float value)
	{
		Write(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public void Write(string key, bool value)
	{
		Write(key, value ? "true" : "false");
	}

	public void Write(string key, string value)
	{
		groups.Peek().AppendChild(document.CreateElement(key)).InnerText = value ?? string.Empty;
	}

	/// <summary>
	/// Ends the document and writes the file.
	/// </summary>
	public void Close(bool encrypted)
	{
		document.Save(path);
	}

	public void StartElement(string name)
	{
		groups.Push((XmlElement)groups.Peek().AppendChild(document.CreateElement(name)));
	}

	public void EndElement(string name)
	{
		if (groups.Count > 1 && groups.Peek().Name == name)
		{
			groups.Pop();
		}
	}
}
