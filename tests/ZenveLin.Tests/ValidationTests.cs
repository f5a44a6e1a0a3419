/*
 * Checks each Validation helper with passing and failing inputs, passing the top screen as the
 * Context. It then checks that the managers' error answers carry the service's message and leave
 * the stored account as login left it. Check ties the two halves of a ValidationResult together,
 * so each case states only its expected error text.
 */
using Android.Content;
using MWC.DAL;
using Xunit;
using ZenveLin.Android.Helpers;
using ZenveLin.Business.BL;
using ZenveLin.Business.Managers;

namespace ZenveLin.Tests
{
	/// <summary>The rules the account jobs rest on: Validation's checks and the managers' error answers.</summary>
	public class ValidationTests : AppTest
	{
		private Context App
		{
			get { return Phone.Top; }
		}

		/// <summary>
		/// A null error means the check must pass with no message; any other text means it must
		/// fail with exactly that message.
		/// </summary>
		private static void Check(ValidationResult result, string error)
		{
			Assert.Equal(error == null, result.Result);
			Assert.Equal(error, result.ErrorMessage);
		}

		[Theory]
		[InlineData("", "This field is required.")]
		[InlineData(" ", null)]
		public void NotEmptyCheckFailsOnlyOnTheEmptyText(string value, string error)
		{
			Check(Validation.NotEmptyCheck(value, App), error);
		}

		[Theory]
		[InlineData("Secret1", "The passwords do not match.")]
		[InlineData("secret1", null)]
		public void PasswordCheckWantsTheSameRepeat(string repeat, string error)
		{
			Check(Validation.PasswordCheck("secret1", repeat, App), error);
		}

		[Theory]
		[InlineData("0470", null)]
		[InlineData("047 0", "Enter digits only. Not a number: 047 0")]
		public void IsNumericCheckWantsDigitsOnly(string value, string error)
		{
			Check(Validation.IsNumericCheck(value, App), error);
		}

		[Theory]
		[InlineData("ann.b@example.com", null)]
		[InlineData("ann@example", "Please enter a valid e-mail address.")]
		public void IsValidEmailCheckWantsADomainWithADot(string value, string error)
		{
			Check(Validation.IsValidEmailCheck(value, App), error);
		}

		[Theory]
		[InlineData("secret", null)]
		[InlineData("secre", "Your password must be at least 6 characters long.")]
		public void PasswordTooShortWantsTheMinimumLength(string value, string error)
		{
			Check(Validation.PasswordTooShort(value, 6, App), error);
		}

		[Theory]
		[InlineData("Sint-Truiden 123", null)]
		[InlineData("Sint-Truiden 1234", "City can be at most 16 characters long.")]
		public void MaxLengthCheckNamesTheFieldAndTheLimit(string value, string error)
		{
			Check(Validation.MaxLengthCheck("City", value, 16, App), error);
		}

		[Theory]
		[InlineData("ann", "Your password cannot be the same as your username.")]
		[InlineData("Ann", null)]
		public void UsernameEqualsPasswordComparesExactly(string password, string error)
		{
			Check(Validation.UsernameEqualsPassword("ann", password, App), error);
		}

		[Theory]
		[InlineData("1234", "Your PIN must be 5 digits long.")]
		[InlineData("12345", null)]
		[InlineData("123456", "Your PIN must be 5 digits long.")]
		public void CheckPinLengthWantsFiveCharacters(string value, string error)
		{
			Check(Validation.CheckPinLength(value, App), error);
		}

		[Theory]
		[InlineData("9.99", "This amount is not allowed.")]
		[InlineData("50.0", null)]
		[InlineData("50.01", "This amount is not allowed.")]
		public void MinMaxNumberCheckKeepsBothBounds(string value, string error)
		{
			Check(Validation.MinMaxNumberCheck(decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture), 10, 50, App), error);
		}

		[Theory]
		[InlineData("20.00", null)]
		[InlineData("20.5", "This amount is not allowed.")]
		public void RoundedNumberCheckWantsAWholeNumber(string value, string error)
		{
			Check(Validation.RoundedNumberCheck("Amount", decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture), App), error);
		}

		[Fact]
		public void ErrorAnswersHandOnTheMessageAndLeaveTheStoredAccount()
		{
			AccountManager.Login("ann", "secret1");
			// Three refused changes return the service's messages, and the stored name and Lcid
			// 2057 stay as login left them.
			Assert.Equal("Please fill in your e-mail address.", AccountManager.SetUserDetails("", "Bo", "", "", "").ErrorMessage);
			Assert.Equal("This language is not offered.", SettingsManager.SetLanguages(9).ErrorMessage);
			Assert.Equal("This account is already activated.", AccountManager.Activate("32470000001", "").ErrorMessage);
			AccountInformation account = DataManager.GetAccount();
			Assert.Equal("Ann", account.Name);
			Assert.Equal(2057, account.Lcid);
			// With the cookie collection dropped, the banner answer's ErrorMessage is empty.
			CookieManager.collection = null;
			Assert.Equal("", BannerManager.GetBannerMessage().ErrorMessage);
		}
	}
}
