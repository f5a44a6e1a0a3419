/*
 * Calls the managers directly against the in-process service, and checks through DataManager and
 * CookieManager what is stored locally. Stored() finds the account under the userId cookie, so it
 * only works after Login or Register has set that cookie. Several tests set
 * CookieManager.collection to null to show how cookie reads, and the history lookup, behave once
 * the cookies are gone. An ErrorCode of 0 marks a successful answer.
 */
using System;
using MWC.DAL;
using Xunit;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.BL;
using ZenveLin.Business.Managers;

namespace ZenveLin.Tests
{
	/// <summary>The business layer's own rules, against the service stand-in hosted in process with AppData.json.</summary>
	public class BusinessLayerTests : ServiceTest
	{
		/// <summary>
		/// Depends on a prior Login or Register having set the userId cookie.
		/// </summary>
		private static AccountInformation Stored()
		{
			return DataManager.GetAccount(CookieManager.GetCookieValue("userId"));
		}

		[Fact]
		public void LoginStoresTheAccountUnderTheCookiesUserId()
		{
			Assert.Equal(0, AccountManager.Login("ann", "secret1").ErrorCode);
			AccountInformation account = Stored();
			Assert.Equal("u1", account.UserId);
			Assert.True(account.IsActivated);
			Assert.Equal("ann@example.com", account.Email);
			Assert.Equal("11111111", account.PukCode);
			Assert.Equal(2057, account.Lcid);
		}

		[Fact]
		public void ErrorAnswerIsHandedOnWithItsMessage()
		{
			ServiceResult result = AccountManager.Login("ann", "wrong");
			Assert.NotEqual(0, result.ErrorCode);
			Assert.Equal("The username or password is not correct.", result.ErrorMessage);
			// A failed login stores no account, so GetAccount without an id returns null.
			Assert.Null(DataManager.GetAccount());
		}

		[Fact]
		public void RegisteredUserIsStoredUnactivatedUntilActivated()
		{
			Assert.Equal(0, AccountManager.Register("bob@example.com", "bob", "32470000002", "secret2").ErrorCode);
			Assert.False(Stored().IsActivated);
			// Activation by the phone number given at registration sets the stored flag; the
			// second argument is left empty.
			Assert.Equal(0, AccountManager.Activate("32470000002", "").ErrorCode);
			Assert.True(Stored().IsActivated);
			Assert.Equal("bob", Stored().Username);
		}

		[Fact]
		public void UserDetailsAndLanguageFollowInTheStoredAccount()
		{
			AccountManager.Login("ann", "secret1");
			Assert.Equal(0, AccountManager.SetUserDetails("new@example.com", "Ann", "Street 1", "1000", "Brussels").ErrorCode);
			Assert.Equal(0, SettingsManager.SetLanguages(3).ErrorCode);
			AccountInformation account = Stored();
			Assert.Equal("new@example.com", account.Email);
			Assert.Equal("Brussels", account.City);
			Assert.Equal(3, account.ArtaLanguageId);
			// Setting language 3 also changes the stored Lcid, from 2057 after login to 2067.
			Assert.Equal(2067, account.Lcid);
		}

		[Fact]
		public void CardRegistrationReachesTheStoredAccount()
		{
			AccountManager.Login("ann", "secret1");
			RegisterUserToLiquixWithPaymentDetailsResponse registration = ReloadManager.RegisterUserToLiquix("1", "12345");
			// The order id is the rest of the redirect URL after the 8-character "orderId=";
			// completing that registration in the service state lets UpdateRegisterOrder succeed,
			// and UpdateUserLiquixInfo then sets DeviceAdded.
			string orderId = registration.RedirectUrl.Substring(registration.RedirectUrl.IndexOf("orderId=") + 8);
			Service.State.CompleteRegistration(int.Parse(orderId));
			Assert.Equal(0, ReloadManager.UpdateRegisterOrder(orderId).ErrorCode);
			AccountManager.UpdateUserLiquixInfo();
			Assert.True(Stored().DeviceAdded);
		}

		[Fact]
		public void DeleteAccountDropsTheStoredAccount()
		{
			AccountManager.Login("ann", "secret1");
			DataManager.DeleteAccount("u1");
			// Deleting u1 removes it both by id and as the current account.
			Assert.Null(DataManager.GetAccount("u1"));
			Assert.Null(DataManager.GetAccount());
		}

		[Fact]
		public void CookiesReadEmptyAfterTheCollectionIsDropped()
		{
			CookieManager.SetCookie("userId", "u1");
			// With the collection dropped, a cookie set earlier reads as the empty string, and a
			// later SetCookie still works.
			CookieManager.collection = null;
			Assert.Equal("", CookieManager.GetCookieValue("userId"));
			CookieManager.SetCookie("userLcid", "en");
			Assert.Equal("en", CookieManager.GetCookieValue("userLcid"));
		}

		[Fact]
		public void HistoryRecordIsReadFromTheHistoryLastLoaded()
		{
			AccountManager.Login("ann", "secret1");
			WebUsage[] history = UsageManager.GetHistory().UsageHistory;
			Assert.Equal(2, history.Length);
			Assert.Equal(history[1].Date, UsageManager.GetHistoryRecord(1).Date);
			// Once the cookies are dropped, the next GetHistory replaces the history in use, and
			// that history has no record 1, so GetHistoryRecord throws.
			CookieManager.collection = null;
			UsageManager.GetHistory();
			Assert.Throws<IndexOutOfRangeException>(() => UsageManager.GetHistoryRecord(1));
		}
	}
}
