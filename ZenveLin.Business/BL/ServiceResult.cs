namespace ZenveLin.Business.BL
{
	/// <summary>A manager's answer: ErrorCode 0 is success, else ErrorMessage says why.</summary>
	public class ServiceResult
	{
		public int ErrorCode { get; set; }
		public string ErrorMessage { get; set; }
	}
}
