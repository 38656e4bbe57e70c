using System;

namespace CoreLibrary.Core.General
{
	/// <summary>
	/// Summary description for CoreClass.
	/// </summary>
	public class CoreClass
	{
		/// <summary>
		/// Cached class entry in Registry; Value holds the created instance once loaded.
		/// </summary>
		public String Key;

		public Object Value;

		public String Assembly;
		
		public String Class;
	}
}
