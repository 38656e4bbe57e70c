/*
 * Appends one line of text per call to a log file in the application directory, named Log.txt, or
 * Log_<prefix>.txt when a prefix is given. The public overload packs its arguments into a beLog,
 * and the private one formats that entry and writes it. Every error is swallowed, so logging never
 * throws to the caller.
 */
using System;
using System.IO;
using CoreLibrary.Core.Log;
using CoreLibrary.Core.General;


namespace CoreLibrary.Core.Log
{
	/// <summary>
	/// Summary description for LogManager.
	/// </summary>
	public class LogManager
	{
		const string FILENAME = "Log";

		public static void Publish(string message, 
								string sourceAssembly, 
								string sourceClassName, 
								string sourceMethodName, 
								int userID, string prefix)
		{
			beLog log = new beLog(message, sourceAssembly, sourceClassName, sourceMethodName, userID, prefix);
			Publish(log);
		}
		

		private static void Publish(beLog log)
		{
			try
			{
				StreamWriter sw = null;

				try
				{
					string fileName = "";

					// For example, prefix "api" gives ApplicationPath\Log_api.txt. A null prefix
					// makes Equals throw; that is caught below, and no line is written.
					if(log.Prefix.Equals(""))
						fileName = Registry.GetInstance().ApplicationPath + "\\" + LogManager.FILENAME + ".txt";
					else
						fileName = Registry.GetInstance().ApplicationPath + "\\" + LogManager.FILENAME + "_" + log.Prefix + ".txt";

					// Append mode creates the file if it is missing and otherwise adds to its end.
					sw = new StreamWriter(fileName,true);
					sw.AutoFlush = true;

					string sep = ", ";
					// The date uses the local clock and the current culture's format.
					string strMessage = "Date: " + DateTime.Now.ToString() 
						+ sep + "Message: " + log.Message
						+ sep + "User ID: " + log.UserID.ToString()
						+ sep + "Assembly: " + log.SourceAssembly
						+ sep + "Source Method: " + log.SourceMethodName
						+ sep + "Class Name: " + log.SourceClassName;

					sw.WriteLine(strMessage);
				}
				catch(IOException){}
				catch{}
				finally
				{
					if(sw != null )
					{
						sw.Flush();
						sw.Close();
					}
				}
			}
			catch(IOException){}
			catch(Exception){}
		}
	}
}
