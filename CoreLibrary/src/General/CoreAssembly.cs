using System;
using System.Reflection;

namespace CoreLibrary.Core.General
{
	/// <summary>
	/// Summary description for CoreAssembly.
	/// </summary>
	public class CoreAssembly
	{
		/// <summary>
		/// Cached assembly entry held in Registry, keyed by its path string.
		/// </summary>
		public Assembly Assembly;
		public String Path;


	}
}
