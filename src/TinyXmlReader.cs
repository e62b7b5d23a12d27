using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Reads back the keyed values of a file written by TinyXmlWriter. A value is looked up by key in
/// the group opened last; a missing key leaves the default value and answers false.
/// </summary>
public class TinyXmlReader
{
	private Stack<XmlElement> groups = new Stack<XmlElement>();

	public TinyXmlReader(string path, bool encrypted)
	{
		XmlDocument document = new XmlDocument();
		document.Load(path);
		groups.Push(document.DocumentElement);
	}

	public bool Read(string key, out int value)
	{
		string text;
		value = 0;
		return Read(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
	}

	public bool Read(string key, out float value)
	{
		string text;
		value = 0f;
		return Read(key, out text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	public bool Read(string key, out bool value)
	{
		string text;
		value = false;
		return Read(key, out text) && bool.TryParse(text, out value);
	}

	public bool Read(string key, out string value)
	{
		XmlElement element = groups.Peek()[key];
		value = element != null ? element.InnerText : null;
		return element != null;
	}

	public bool TestStartElement(string name)
	{
		XmlElement element = groups.Peek()[name];
		if (element == null)
		{
			return false;
		}
		groups.Push(element);
		return true;
	}

	public bool TestEndElement(string name)
	{
		if (groups.Count > 1 && groups.Peek().Name == name)
		{
			groups.Pop();
			return true;
		}
		return false;
	}
}
