/*
 * One settings row as read by Settings.GetSetting: four value strings plus owner and group
 * identifiers.
 */
using System;

namespace CoreLibrary.Core.Utilities
{
	/// <summary>
	/// Summary description for beSetting.
	/// </summary>
	public class beSetting
	{
		public String SettingID;
		public int UserID;
		public int CompanyID;
		public String GroupName;
		public String Value;
		public String Value1;
		public String Value2;
		public String Value3;
		public int DealerID;
	}
}
