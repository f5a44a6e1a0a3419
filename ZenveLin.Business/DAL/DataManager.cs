using System.Collections.Generic;
using MWC.DAL.XmlProvider;
using ZenveLin.Business.BL;

namespace MWC.DAL
{
	/// <summary>
	/// The phone's store of the logged-in account. Storing an account replaces the one stored
	/// before, so the store holds one account at most.
	/// </summary>
	public static class DataManager
	{
		private static readonly XmlStore<AccountInformation> store = new XmlStore<AccountInformation>("accounts.xml");
		private static readonly object storeLock = new object();

		/// <summary>The stored account, null when none.</summary>
		public static AccountInformation GetAccount()
		{
			lock (storeLock)
			{
				List<AccountInformation> accounts = store.Load();
				return accounts.Count > 0 ? accounts[0] : null;
			}
		}

		/// <summary>The stored account if it has this id, else null.</summary>
		public static AccountInformation GetAccount(string userId)
		{
			lock (storeLock)
				return store.Load().Find(a => a.UserId == userId);
		}

		public static void SaveAccount(AccountInformation account)
		{
			lock (storeLock)
				store.Save(new List<AccountInformation> { account });
		}

		public static void DeleteAccount(string userId)
		{
			lock (storeLock)
			{
				List<AccountInformation> accounts = store.Load();
				accounts.RemoveAll(a => a.UserId == userId);
				store.Save(accounts);
			}
		}
	}
}
