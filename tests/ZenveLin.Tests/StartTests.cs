/*
 * Checks that the app starts on the login screen and that logging in opens the tab bar, with the
 * credit tab listing the account's bundle.
 */
using Xunit;

namespace ZenveLin.Tests
{
	public class StartTests : AppTest
	{
		[Fact]
		public void AppStartsOnTheLoginScreen()
		{
			Assert.StartsWith("== Screens.LoginScreen ==", Phone.Screen());
		}

		[Fact]
		public void LoginOpensTheTabBarOnTheAccountsBundles()
		{
			string screen = Login();
			Assert.StartsWith("== Screens.TabBar: credit (tabs: credit, bundles, usage, reload, settings) ==", screen);
			Assert.Contains("0: Call 60<br />60 minutes", screen);
		}
	}
}
