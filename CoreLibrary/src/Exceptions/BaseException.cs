using System;

namespace CoreLibrary.Core.Exceptions
{
	/// <summary>
	/// Base class for the library's exceptions.
	/// </summary>
	public class BaseException : System.Exception
	{
		/// <summary>
		/// Custom state kept beside Exception; the base Message is not set by these constructors,
		/// so read ExceptionMessage instead.
		/// </summary>
		private bool notify = false;

		private string source = "";
	
		private string sourceClassName = "";

		private string sourceMethodName = "";

		private string exceptionMessage = "";

		/// <summary>
		/// -1 when no user is known.
		/// </summary>
		private int userID = -1;

		private string errorCode = "";

		private  string additionalInfo = "";

		/// <summary>
		/// BaseException constructor, takes all properties..
		/// </summary>
		/// <param name="notifyException"></param>
		/// <param name="message"></param>
		/// <param name="sourceAssembly"></param>
		/// <param name="sourceClass"></param>
		/// <param name="sourceMethod"></param>
		/// <param name="userID"></param>
		public BaseException(bool notifyException, string message, string sourceAssembly, string sourceClass, string sourceMethod, int userID)
		{
			this.notify = notifyException;
			this.exceptionMessage = message;
			this.source = sourceAssembly;
			this.sourceClassName = sourceClass;
			this.sourceMethodName = sourceMethod;
			this.userID = userID;
		}

		/// <summary>
		/// BaseException constructor, takes all properties..
		/// </summary>
		/// <param name="notifyException"></param>
		/// <param name="message"></param>
		/// <param name="sourceAssembly"></param>
		/// <param name="sourceClass"></param>
		/// <param name="sourceMethod"></param>
		/// <param name="userID"></param>
		public BaseException(bool notifyException, string message, string sourceAssembly, string sourceClass, string sourceMethod, int userID, string additionalInfo, string errorCode)
		{
			this.notify = notifyException;
			this.exceptionMessage = message;
			this.source = sourceAssembly;
			this.sourceClassName = sourceClass;
			this.sourceMethodName = sourceMethod;
			this.userID = userID;
			this.additionalInfo = additionalInfo;
			this.errorCode = errorCode;
		}

		/// <summary>
		/// BaseException constructor, takes all properties..
		/// </summary>
		/// <param name="notifyException"></param>
		/// <param name="message"></param>
		/// <param name="sourceAssembly"></param>
		/// <param name="sourceClass"></param>
		/// <param name="sourceMethod"></param>
		/// <param name="userID"></param>
		public BaseException(bool notifyException, string message, string sourceAssembly, string sourceClass, string sourceMethod, int userid, string errorCode)
		{
			this.notify = notifyException;
			this.exceptionMessage = message;
			this.source = sourceAssembly;
			this.sourceClassName = sourceClass;
			this.sourceMethodName = sourceMethod;
			this.userID = userid;
			this.errorCode = errorCode;
		}


		/// <summary>
		/// Source assembly name.
		/// </summary>
		public override string Source
		{
			// Overrides Exception.Source with the assembly name given at construction.
			set{source = value;}
			get{return source;}
		}

		public string SourceClassName
		{
			get{return sourceClassName;}
			set{sourceClassName = value;}
		}

		public bool Notify
		{
			get{return notify;}
			set{notify = value;}
		}
		
		public string SourceMethodName
		{
			get{return sourceMethodName;}
			set{sourceMethodName = value;}
		}

	
		public string ExceptionMessage
		{
			get{return this.exceptionMessage;}
		}

		public int UserID
		{
			get{return this.userID;}
		}

		public string ErrorCode
		{
			get{	return this.errorCode;}
		}

		public string AdditionalInfo
		{
			get{return this.additionalInfo;}
			set{additionalInfo = value;}
		}
	}
}
