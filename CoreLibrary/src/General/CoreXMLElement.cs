/*
 * Mutable name/value pair for an XML element with an optional type string; the constructor sets
 * name and value, and Type stays empty until assigned.
 */
using System;

namespace CoreLibrary.Core.General
{
	public class CoreXMLElement
	{
		private string _ElementName = "";

		private string _ElementValue = "";

		private string _Type = "";
		
		public CoreXMLElement(string elementName, string elementValue)
		{
			_ElementName = elementName;
			_ElementValue = elementValue;
		}
		
		public string ElementName
		{
			get{ return this._ElementName;}
			set{ this._ElementName = value;}
		}
		
		public string ElementValue
		{
			get{ return _ElementValue;}
			set{ _ElementValue = value;}
		}

		public string Type
		{
			get{ return this._Type;}
			set{ this._Type = value;}
		}
		
	}
}
