using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.Base;
using ZenveLin.Business.BL;

namespace ZenveLin.Business.Managers
{
	public static class BannerManager
	{
		/// <summary>The banner for the logged-in account in ErrorMessage; "" when there is none.</summary>
		public static ServiceResult GetBannerMessage()
		{
			BannerResponse answer = ServiceClient.Call(s => s.GetBannerMessage(ServiceClient.UserId));
			return new ServiceResult { ErrorCode = answer.ErrorCode, ErrorMessage = answer.ErrorCode == 0 ? answer.Message ?? "" : "" };
		}
	}
}
