using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.Base;

namespace ZenveLin.Business.Managers
{
	/// <summary>The logged-in account's call history.</summary>
	public static class UsageManager
	{
		private static WebUsage[] history = new WebUsage[0];

		/// <summary>Loads the history; GetHistoryRecord reads the one loaded last.</summary>
		public static UsageHistoryResponse GetHistory()
		{
			UsageHistoryResponse answer = ServiceClient.Call(s => s.GetUsageHistory(ServiceClient.UserId));
			history = answer.UsageHistory;
			return answer;
		}

		/// <summary>The record at this position of the history loaded last.</summary>
		public static WebUsage GetHistoryRecord(int index)
		{
			return history[index];
		}
	}
}
