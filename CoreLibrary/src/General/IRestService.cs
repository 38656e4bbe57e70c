/*
 * Wraps the Result data contract, a numeric code plus an optional message, for serialized
 * responses.
 */
using System.Runtime.Serialization;

namespace CoreLibrary.Core.General
{
	/// <summary>
	/// Summary description for IRestService.
	/// </summary>
	public class IRestService
	{
		[DataContract]
			public class Result
		{
			/// <summary>
			/// IsRequired makes deserialization fail when code is absent.
			/// </summary>
			[DataMember(IsRequired = true)]
				public int code { get; set; }
		

			[DataMember(IsRequired = false)]
				public string message { get; set; }

			public Result(int code, string message)
			{
				this.code = code;
				this.message = message;
			}

			/// <summary>
			/// Default result: code 1, empty message.
			/// </summary>
			public Result()
			{
				this.code = 1;
				this.message = "";
			}
		}
	}
}
