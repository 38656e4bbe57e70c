/*
 * Parses the XML text given to the constructor and returns the children of the first element with
 * a given tag name, as a Hashtable from child name to inner text.
 */
using System;
using System.Xml;
using System.Collections;

namespace CoreLibrary.Core.General
{
	public class CoreXML
	{
		string xmlText;

		public CoreXML(string xmlText)
		{
			this.xmlText = xmlText;
		}

		public Hashtable GetValues(string nodeName)
		{
			Hashtable hashValues = new Hashtable();

			XmlDocument xmldoc = null;
			try
			{
				xmldoc = new XmlDocument();
				// A null resolver stops external resources such as DTDs from being fetched while
				// the text loads.
				xmldoc.XmlResolver = null;
				xmldoc.InnerXml = this.xmlText;

				XmlNodeList nodeList = xmldoc.GetElementsByTagName(nodeName);

				// Only the first matching element is read; a missing tag gives an empty table.
				if(nodeList.Count > 0)
				{
					foreach(XmlNode node in nodeList[0].ChildNodes)
					{
						// Add throws on a repeated key, so two children with the same name make
						// the whole call fail.
						hashValues.Add(node.Name,node.InnerText);
					}
				}
			}
			catch(XmlException e)
			{
				throw e;
			}
			catch(Exception e)
			{
				throw e;
			}
			finally
			{
				xmldoc = null;
			}

			return hashValues;
		}
	}
}
