using System;

namespace ZenveLin.Business.Exceptions
{
	/// <summary>
	/// Raised when the service can't be reached, and when it answers an error to a call whose
	/// result can't carry one (lists, bundles).
	/// </summary>
	public class ServiceException : Exception
	{
		public int ErrorCode { get; private set; }

		public ServiceException(int errorCode, string message, Exception inner = null) : base(message, inner)
		{
			ErrorCode = errorCode;
		}
	}
}
