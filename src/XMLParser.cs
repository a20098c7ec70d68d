using System.Collections;
using System.Xml;

/// <summary>
/// Turns the text of an XML table into an XMLNode tree that JBXmlReader walks by path.
/// </summary>
public class XMLParser
{
	public XMLNode Parse(string content)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(content);

		// The returned node holds the document element, so paths start with its name: "ROOT>0>...".
		XMLNode root = new XMLNode();
		AddElement(root, document.DocumentElement);
		return root;
	}

	// The element becomes one more entry in the parent's list for its name. Its attributes are
	// kept as "@name" -> value and its child elements are added to it the same way.
	private static void AddElement(XMLNode parent, XmlElement element)
	{
		XMLNode node = new XMLNode();
		foreach (XmlAttribute attribute in element.Attributes)
		{
			node["@" + attribute.Name] = attribute.Value;
		}
		foreach (XmlNode child in element.ChildNodes)
		{
			if (child is XmlElement)
			{
				AddElement(node, (XmlElement)child);
			}
		}

		XMLNodeList list = parent[element.Name] as XMLNodeList;
		if (list == null)
		{
			list = new XMLNodeList();
			parent[element.Name] = list;
		}
		list.Add(node);
	}
}

/// <summary>
/// One element: child element name -> XMLNodeList, and "@attribute" -> its string value.
/// </summary>
public class XMLNode : Hashtable
{
	public XMLNodeList GetNodeList(string path)
	{
		return GetObject(path) as XMLNodeList;
	}

	/// <summary>
	/// An attribute the element does not have gives null.
	/// </summary>
	public string GetValue(string path)
	{
		return GetObject(path) as string;
	}

	// Path parts are split on '>' and alternate: a name looked up in a node, then an index into
	// the list found under it, e.g. "ROOT>0>table>3>@name".
	private object GetObject(string path)
	{
		object current = this;
		foreach (string part in path.Split('>'))
		{
			XMLNodeList list = current as XMLNodeList;
			current = (list != null) ? list[int.Parse(part)] : ((XMLNode)current)[part];
		}
		return current;
	}
}

/// <summary>
/// The elements of one name under a parent, in document order.
/// </summary>
public class XMLNodeList : ArrayList
{
}
