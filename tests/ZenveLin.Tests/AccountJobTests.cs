using System;
using System.IO;
using MWC.DAL;
using Xunit;
using ZenveLin.Business.BL;

namespace ZenveLin.Tests
{
	/// <summary>The account jobs, each run on the phone as a user would.</summary>
	public class AccountJobTests : AppTest
	{
		/// <summary>
		/// Tabs is how the tab bar screen starts while its credit tab is open. Required is how an
		/// empty EditText prints once flagged as required, so "Username EditText " + Required
		/// matches an empty username field with that error.
		/// </summary>
		private const string Tabs = "== Screens.TabBar: credit", Required = "\"\" error \"This field is required.\"";

		/// <summary>
		/// Opens the settings tab and taps one row of its list, returning the screen that row
		/// opens: row 2 is SIM/PUK, 3 is language and 4 is help.
		/// </summary>
		private string Settings(int row)
		{
			return Do("tab settings", "item settings_listview " + row);
		}

		[Fact]
		public void LoginChecksItsFieldsAndOpensTheTabBarOrActivation()
		{
			// With both fields empty, the errors show on the fields and no toast appears.
			string s = Do("tap Button_Login");
			Assert.Contains("Username EditText " + Required, s);
			Assert.Contains("Password EditText " + Required, s);
			Assert.Contains("toast: [ErrorSign] | The username or password is not correct.", Login("ann", "wrong"));
			Assert.StartsWith(Tabs, Login());
			// Going back from the tab bar returns to the login screen, so the second login starts
			// from there; the test expects cy's login to open activation instead.
			Do("back");
			Assert.StartsWith("== Screens.ActivateScreen ==", Login("cy", "secret3"));
		}

		[Fact]
		public void RegisterChecksEachFieldThenOpensActivation()
		{
			string s = Do("tap Link_Register", "tap Button_Register");
			// Split gives one more piece than there are matches, so 6 pieces means exactly five
			// empty required fields.
			Assert.Equal(6, s.Split(Required).Length);
			// Every field breaks its own rule at once. The number is ten digits where 324 plus 8
			// digits makes eleven, the e-mail has no domain ending, the password equals the
			// username and the repeat differs.
			s = Do("type PhoneNumber 3247000000", "type Email bob@example", "type Username bob", "type Password bob", "type Password_Repeat bobx", "tap Button_Register");
			Assert.Contains("PhoneNumber EditText \"3247000000\" error \"Enter your mobile number as 324 followed by 8 digits.\"", s);
			Assert.Contains("error \"Please enter a valid e-mail address.\"", s);
			Assert.Contains("Password EditText \"bob\" error \"Your password cannot be the same as your username.\"", s);
			Assert.Contains("Password_Repeat EditText \"bobx\" error \"The passwords do not match.\"", s);
			// "abcde" has 5 characters, one short of the minimum; the error is expected on the
			// repeat field.
			s = Do("type Password abcde", "type Password_Repeat abcde", "tap Button_Register");
			Assert.Contains("Password_Repeat EditText \"abcde\" error \"Your password must be at least 6 characters long.\"", s);
			// 32470000002 has the right eleven digits and every other field is valid, so only the
			// taken username ann fails.
			s = Do("type PhoneNumber 32470000002", "type Email bob@example.com", "type Username ann", "type Password secret2", "type Password_Repeat secret2", "tap Button_Register");
			Assert.Contains("toast: [ErrorSign] | This username is already taken.", s);
			// Only the username changes; the other fields keep what was typed before.
			Assert.StartsWith("== Screens.ActivateScreen ==", Do("type Username bob", "tap Button_Register"));
			string code = Service.State.Accounts.Find(a => a.Username == "bob").ActivationCode;
			Assert.StartsWith(Tabs, Do("type Activationcode_input " + code, "tap Button_activationcode"));
		}

		[Fact]
		public void ActivateTogglesToThePhoneNumberAndItsHelpFollows()
		{
			Login("cy", "secret3");
			// An empty code gives a toast rather than a field error.
			Assert.Contains("toast: [ErrorSign] | Please fill in the required field.", Do("tap Button_activationcode"));
			Assert.Contains("toast: [ErrorSign] | The activation code is not correct.", Do("type Activationcode_input 000000", "tap Button_activationcode"));
			Assert.Contains("Enter the activation code that we sent", Do("tap HelpButton"));
			// The toggle swaps the label and the button text, and the help text follows the
			// current mode.
			string s = Do("back", "tap Button_activatewith");
			Assert.Contains("Textview_Activationcode TextView \"Phone number\"", s);
			Assert.Contains("Button_activatewith Button \"Activate with a code\"", s);
			Assert.Contains("Enter the phone number of your SIM card", Do("tap HelpButton"));
			Assert.Contains("Textview_Activationcode TextView \"Activation code\"", Do("back", "tap Button_activatewith"));
			// The toggles so far are phone, then code; this tap goes back to phone mode, and cy's
			// number activates the account.
			Assert.StartsWith(Tabs, Do("tap Button_activatewith", "type Activationcode_input 32470000003", "tap Button_activationcode"));
		}

		[Fact]
		public void ForgotPasswordSendsTheReminderAndOpensLogin()
		{
			// Console output is captured, because the reminder mail is expected there; it is
			// restored before the asserts.
			TextWriter console = Console.Out;
			StringWriter mail = new StringWriter();
			Console.SetOut(mail);
			// The forgot-password screen takes the username in its field named Password.
			Assert.Contains("Password EditText " + Required, Do("tap Link_ForgotPassword", "tap Button_ForgotPassword"));
			Assert.Contains("toast: [ErrorSign] | No account has this username.", Do("type Password nobody", "tap Button_ForgotPassword"));
			string s = Do("type Password ann", "tap Button_ForgotPassword");
			Console.SetOut(console);
			Assert.StartsWith("== Screens.LoginScreen ==", s);
			Assert.Contains("toast: [OkSign] | A password reminder has been sent to your e-mail address.", s);
			Assert.Contains("Mail to ann@example.com: You asked for a reminder of your password. Your password is secret1", mail.ToString());
		}

		[Fact]
		public void UserDetailsAreCheckedSavedAndShown()
		{
			Login();
			// Tapping row 0 of the user list, the disabled username, leaves the user info screen
			// open.
			string s = Do("tab settings", "item settings_listview 0", "item userListView 0");
			Assert.StartsWith("== Screens.Setting.UserInfoScreen ==", s);
			foreach (string row in new[] { "0: Username | ann (disabled)", "1: Phone number | 32470000001 (disabled)", "2: E-mail | ann@example.com",
				"3: Name | Ann", "4: Street | Street 1", "5: Postcode | 1000", "6: City | Brussels" })
				Assert.Contains(row, s);
			// "type" with no text clears the field.
			Assert.Contains("editUserInfoValue EditText " + Required, Do("item userListView 2", "type editUserInfoValue", "tap okEditUserInfoBtn"));
			// 46 letters plus "@x.be" make 51 characters, one over the limit of 50.
			Assert.Contains("error \"E-mail can be at most 50 characters long.\"", Do("type editUserInfoValue " + new string('a', 46) + "@x.be", "tap okEditUserInfoBtn"));
			s = Do("type editUserInfoValue ann@example.org", "tap okEditUserInfoBtn");
			Assert.Contains("toast: [OkSign] | Your details have been updated.", s);
			Assert.Contains("2: E-mail | ann@example.org", s);
			// "Sint-Pieters-Leeuw" has 18 characters, two over the limit of 16.
			Assert.Contains("error \"City can be at most 16 characters long.\"", Do("item userListView 6", "type editUserInfoValue Sint-Pieters-Leeuw", "tap okEditUserInfoBtn"));
			Assert.Contains("6: City | Leuven", Do("type editUserInfoValue Leuven", "tap okEditUserInfoBtn"));
			// The saved city must reach the service's stored account; Accounts[0] is ann.
			Assert.Equal("Leuven", Service.State.Accounts[0].City);
		}

		[Fact]
		public void PasswordIsCheckedChangedAndTakenByTheNextLogin()
		{
			Login();
			string s = Do("tab settings", "item settings_listview 1", "type newPassword ann", "type retypeNewPassword anne", "tap okEditPasswordBtn");
			Assert.Contains("newPassword EditText \"ann\" error \"Your password cannot be the same as your username.\"", s);
			Assert.Contains("retypeNewPassword EditText \"anne\" error \"The passwords do not match.\"", s);
			s = Do("type newPassword abc", "type retypeNewPassword abc", "tap okEditPasswordBtn");
			Assert.Contains("retypeNewPassword EditText \"abc\" error \"Your password must be at least 6 characters long.\"", s);
			// The new passwords are now valid, so only the old password is wrong.
			s = Do("type oldPassword wrong", "type newPassword secret9", "type retypeNewPassword secret9", "tap okEditPasswordBtn");
			Assert.Contains("toast: [ErrorSign] | The old password is not correct.", s);
			// Only the old password is retyped; the new ones are kept from the previous step.
			Assert.Contains("toast: [OkSign] | Your password has been changed.", Do("type oldPassword secret1", "tap okEditPasswordBtn"));
			// Row 5 logs out, as the settings test below shows, so the next Login starts on the
			// login screen.
			Do("back", "item settings_listview 5");
			Assert.StartsWith(Tabs, Login("ann", "secret9"));
		}

		[Fact]
		public void SimAndPukCodesOfTheAccountsNumberAreShown()
		{
			Login();
			string s = Settings(2);
			Assert.Contains("0: SIM code | 111", s);
			Assert.Contains("1: PUK code | 11111111", s);
		}

		[Fact]
		public void ChosenLanguageIsSavedAndTheAppFollows()
		{
			Login();
			string s = Settings(3);
			Assert.Contains("0: English (selected)", s);
			Assert.Contains("3: German", s);
			// Spinner position 2 is expected to store LanguageId 3 and Lcid 2067, and the toast
			// and the tab labels switch to that language's text.
			s = Do("select language 2", "tap okLanguageBtn");
			Assert.Contains("toast: [OkSign] | Je taal is gewijzigd.", s);
			Assert.Contains("tabs TabWidget \"Tegoed | Bundels | Verbruik | Opladen | Instellingen\"", s);
			Assert.Equal(3, Service.State.Accounts[0].LanguageId);
			Assert.Equal(2067, DataManager.GetAccount().Lcid);
		}

		[Fact]
		public void HelpShowsTheContactsAndEachScreensText()
		{
			Assert.Contains("Log in with your username", Do("tap HelpButton"));
			Assert.Contains("Fill in your details to create an account", Do("back", "tap Link_Register", "tap HelpButton"));
			Assert.Contains("We send a password reminder", Do("back", "back", "tap Link_ForgotPassword", "tap HelpButton"));
			// Two pieces means the login screen's help shows exactly one dialog.
			Assert.Equal(2, Do("back", "back", "tap HelpButton").Split("dialog:").Length);
			Do("back");
			Login();
			Assert.Contains("Tap a bundle to see it", Do("tab bundles", "tap HelpButton"));
			Do("back", "tab reload");
			// Each row's screen has its own help text; row 3 is not checked. Two backs close the
			// help and the row's screen.
			foreach (var (row, text) in new[] { (0, "and pay online with your card"), (1, "Enter the code of your voucher"), (2, "Register a card to set up"), (4, "Choose a card and a PIN") })
			{
				Assert.Contains(text, Do("item reloadListView " + row, "tap HelpButton"));
				Do("back", "back");
			}
			string s = Settings(4);
			Assert.Contains("email TextView \"help@example.com\"", s);
			Assert.Contains("phoneNumber TextView \"+32 2 000 00 00\"", s);
			// The contact screen shows no website row.
			Assert.DoesNotContain("website", s);
			Assert.Contains("how to reach our customer service", Do("tap HelpButton"));
		}

		[Fact]
		public void BannerShowsTheServicesTextUntilClosed()
		{
			// An empty banner text shows no banner layout. The text is set after login, so the
			// next screen picks it up, and Close keeps it hidden on the screens after.
			Service.State.Banner = "";
			Assert.DoesNotContain("BannerLayout", Login());
			Service.State.Banner = "Banner text";
			Assert.Contains("Banner TextView \"Banner text\"", Do("tab settings"));
			Assert.DoesNotContain("BannerLayout", Do("tap Close"));
			Assert.DoesNotContain("BannerLayout", Do("item settings_listview 0"));
		}

		[Fact]
		public void LogoOpensTheTabBar()
		{
			Login();
			// The logo opens the tab bar on top of the current screen, so back returns to the user
			// info screen.
			Assert.StartsWith(Tabs, Do("tab settings", "item settings_listview 0", "item userListView 2", "back", "tap Logo"));
			Assert.StartsWith("== Screens.Setting.UserInfoScreen ==", Do("back"));
		}

		[Fact]
		public void NoNetworkDialogComesAndGoesAndHandsOnTheSettings()
		{
			// Turning the network off shows the dialog and turning it on removes it. Its Settings
			// button hands over to the wireless settings and Close goes to the home screen.
			Assert.Contains("dialog: \"There is no internet connection. Turn on Wi-Fi or mobile data.\" [Settings] [Close]", Do("network off"));
			Assert.DoesNotContain("dialog:", Do("network on"));
			Assert.Contains("another app: android.settings.WIRELESS_SETTINGS", Do("network off", "press Settings"));
			Assert.Contains("another app: android.intent.category.HOME", Do("network on", "network off", "press Close"));
		}

		[Fact]
		public void TurnKeepsTheLanguageAndRestoreGoesToLogin()
		{
			// The stored language is set before login so that the app opens in it.
			Service.State.Accounts[0].LanguageId = 3;
			Assert.Contains("tabs TabWidget \"Tegoed | Bundels | Verbruik | Opladen | Instellingen\"", Login());
			// After rotating, the help text is still in the stored language.
			Assert.Contains("Hier vind je hoe je onze klantendienst bereikt", Do("tab settings", "item settings_listview 4", "rotate", "tap HelpButton"));
			// The restore command brings back the login screen, while back still reaches the help
			// screen underneath.
			Assert.StartsWith("== Screens.LoginScreen ==", Do("back", "restore"));
			Assert.StartsWith("== Screens.Setting.HelpScreen ==", Do("back"));
		}

		[Fact]
		public void SettingsRowsOpenTheirScreensAndLogoutForgetsTheAccount()
		{
			Login();
			Do("tab settings");
			// Settings rows 0 to 4 open these screens in order; row 5 logs out.
			string[] screens = { "UserInfoScreen", "EditPasswordScreen", "MySimPukScreen", "EditLanguageScreen", "HelpScreen" };
			for (int i = 0; i < screens.Length; i++)
			{
				Assert.StartsWith("== Screens.Setting." + screens[i] + " ==", Do("item settings_listview " + i));
				Do("back");
			}
			Assert.StartsWith("== Screens.LoginScreen ==", Do("item settings_listview 5"));
			// Logout clears the stored account and both cookies, and the login screen becomes the
			// last one, so back closes the app.
			Assert.Null(DataManager.GetAccount());
			Assert.Equal("", CookieManager.GetCookieValue("userId"));
			Assert.Equal("", CookieManager.GetCookieValue("bannerClosed"));
			Assert.Equal("== the app is closed ==", Do("back"));
		}
	}
}
