/*
 * Drives the reload screens: one-shot payment by card or PIN, vouchers, scheduled top-ups, top-up
 * history, and card registration and removal. The service state decides each outcome in advance:
 * PayOrder and CompleteRegistration mark an order number as paid or completed before the app
 * reaches it. The test then returns from the provider by opening the UpdateOrder or
 * UpdateRegisterOrder page for that number through Back. Orders and registrations draw from one
 * sequence, so after Card has used 1, the next payment is order 2. Ann's fields in the service
 * state are read after the steps to see what the service stored.
 */
using Xunit;
using ZenveLin.Stubs;

namespace ZenveLin.Tests
{
	/// <summary>The reload jobs on the phone; orders and card registrations are numbered from 1 a stand-in start.</summary>
	public class ReloadJobTests : AppTest
	{
		/// <summary>
		/// Assertions read this account to see what the service received from the logged-in user.
		/// </summary>
		private Account Ann { get { return Service.State.Accounts[0]; } }

		private string Back(string page, int orderId)
		{
			// Builds the command that opens the provider's return page for an order, as the
			// payment page would on finishing.
			return "open " + Service.BaseUrl + "/Liquix/" + page + "?orderId=" + orderId;
		}

		/// <summary>From the reload tab, registers the card of method 1 with PIN 12345 as order 1, which the test completes.</summary>
		private void Card()
		{
			// Registration 1 is completed before the steps run, so the return page finds it done;
			// the flow ends on the reload tab, so callers continue with a reload menu item.
			Service.State.CompleteRegistration(1);
			Do("tab reload", "item reloadListView 4", "tap 1", "type PinCodeResult 12345", "tap checkBox", "tap registerOrderButton", Back("UpdateRegisterOrder", 1));
		}

		private static void Has(string screen, params string[] parts)
		{
			foreach (string part in parts)
				Assert.Contains(part, screen);
		}

		[Fact]
		public void ReloadMenuRowsOpenTheirScreens()
		{
			Login();
			Do("tab reload");
			string[] screens = { "OnlinePaymentScreen", "VoucherScreen", "ReloadScheduledScreen", "ReloadHistoryScreen", "ReloadRegisterScreen" };
			// Menu rows 0 to 4 open the payment, voucher, scheduled, history and registration
			// screens, and back returns to the menu before the next row.
			for (int row = 0; row < 5; row++)
			{
				Assert.StartsWith("== Screens." + screens[row] + " ==", Do("item reloadListView " + row));
				Do("back");
			}
		}

		[Fact]
		public void OneShotReloadByCardPaidTopsUpAndShowsInHistory()
		{
			// Order 1 is paid in advance, so the return page reports the payment as received.
			Service.State.PayOrder(1);
			Login();
			// A second payment screen, opened over this one and closed again, leaves it its own page.
			Do("tab reload", "item reloadListView 0", "tap Logo", "tab reload", "item reloadListView 0", "back", "back");
			// The amount list starts on a placeholder row, so row 1 is 10 and row 3 lets the user
			// type an amount.
			Has(Do("tap 2"), "0: Choose an amount (selected)\n  1: 10\n  2: 25\n  3: Other amount\n",
				"1 ImageView [visa_button_selector]", "2 ImageView [mastercard_button_selection]");
			// The valid order opens the provider page for order 1 in the web view.
			Has(Do("select reloadValue 1", "tap submitOrder"), "web: " + Service.BaseUrl + "/Liquix/Pay?orderId=1");
			string screen = Do(Back("UpdateOrder", 1));
			Assert.StartsWith("== Screens.TabBar: credit", screen);
			Has(screen, "toast: [okay] | Your top-up of € 10.00 is received.");
			Has(Do("tab reload", "item reloadListView 3"), "| Online top-up | € 10.00");
		}

		[Theory]
		[InlineData(0, null, "toast: [ErrorSign] | Please choose an amount.")]
		[InlineData(1, null, "toast: [ErrorSign] | Please choose a payment method.")]
		[InlineData(3, "abc", "customValue EditText \"abc\" error \"Enter digits only. Not a number: abc\"")]
		[InlineData(3, "2.5", "customValue EditText \"2.5\" error \"Enter digits only. Not a number: 2.5\"")]
		[InlineData(3, "201", "customValue EditText \"201\" error \"This amount is not allowed.\"")]
		public void OneShotReloadChecksAmountAndMethod(int amount, string custom, string shown)
		{
			Login();
			Do("tab reload", "item reloadListView 0", "select reloadValue " + amount);
			if (custom != null)
				Do("type customValue " + custom, "tap 1");
			string screen = Do("tap submitOrder");
			Has(screen, shown);
			// No provider page opens when a check fails.
			Assert.DoesNotContain("web:", screen);
		}

		[Fact]
		public void ProviderReturnWithoutPaymentOrRegistrationShowsTheServicesMessage()
		{
			Login();
			// Order 1 is not paid here, so the payment screen stays with its button and shows the
			// service's message; the registration that follows gets number 2, is never completed
			// and leaves DeviceAdded false.
			string screen = Do("tab reload", "item reloadListView 0", "select reloadValue 1", "tap 1", "tap submitOrder", Back("UpdateOrder", 1));
			Assert.StartsWith("== Screens.OnlinePaymentScreen", screen);
			Has(screen, "submitOrder Button", "toast: [fail] | The payment has not been received.");
			screen = Do("back", "item reloadListView 4", "tap 1", "type PinCodeResult 12345", "tap checkBox", "tap registerOrderButton", Back("UpdateRegisterOrder", 2));
			Assert.StartsWith("== Screens.ReloadRegisterScreen", screen);
			Has(screen, "toast: [Alert] | The card registration is not finished.");
			Assert.False(Ann.DeviceAdded);
		}

		[Fact]
		public void ReloadWithRegisteredCardAndPin()
		{
			Login();
			// Choosing PIN payment without a registered card offers a register link instead of a
			// PIN field.
			string screen = Do("tab reload", "item reloadListView 0", "select reloadType 1");
			Has(screen, "register TextView \"Register a card\"");
			Assert.DoesNotContain("pinTextBox", screen);
			Do("back");
			Card();
			// Card used number 1, so this PIN payment is order 2.
			Service.State.PayOrder(2);
			// With a card registered, PIN payment is preselected; an empty PIN is refused at the
			// field, and a wrong PIN is refused by the service.
			Has(Do("item reloadListView 0", "select reloadValue 1", "tap submitOrder"), "1: Pay with your PIN (selected)", "pinTextBox EditText \"\" error \"This field is required.\"");
			Has(Do("type pinTextBox 11111", "tap submitOrder"), "toast: [ErrorSign] | The PIN is not correct.");
			// The order is checked after the progress dialog has gone: its answer may come with the tap or later.
			screen = Do("type pinTextBox 12345", "tap submitOrder");
			if (!screen.Contains("toast:"))
				screen = Do("wait");
			Assert.StartsWith("== Screens.TabBar", screen);
			Has(screen, "toast: [OkSign] | Your credit has been topped up.");
		}

		[Fact]
		public void VoucherIssuedByTestTopsUpOnce()
		{
			// Only the issued code is accepted, and only once: a second redemption gets the same
			// toast as an unknown code.
			Service.State.IssueVoucher("5551234", 1000);
			Login();
			Has(Do("tab reload", "item reloadListView 1", "type code 999", "tap submitOrder"), "toast: [ErrorSign] | This voucher code is not valid.");
			string screen = Do("type code 5551234", "tap submitOrder");
			Assert.StartsWith("== Screens.TabBar", screen);
			Has(screen, "toast: [OkSign] | Your voucher has been redeemed.");
			Has(Do("tab reload", "item reloadListView 1", "type code 5551234", "tap submitOrder"), "toast: [ErrorSign] | This voucher code is not valid.");
		}

		[Fact]
		public void ReloadHistoryListsTheTopUpsAndNoneGivesAnEmptyList()
		{
			Login();
			// Ann's one voucher top-up is listed and disabled; after her top-ups are cleared in
			// the service state, reopening the screen shows no rows.
			Has(Do("tab reload", "item reloadListView 3"), "historyListView ListView\n  0: 01-12-2026 09:30 | Voucher | € 15.00 (disabled)");
			Ann.Topups.Clear();
			Assert.DoesNotContain("0: ", Do("back", "item reloadListView 3"));
		}

		[Fact]
		public void RegisterCardCompletedByTestSetsDeviceAdded()
		{
			Service.State.CompleteRegistration(1);
			Login();
			// The same open, leave and back sequence as in the payment test, here for the
			// registration screen.
			Do("tab reload", "item reloadListView 4", "tap Logo", "tab reload", "item reloadListView 4", "back", "back");
			// The terms button opens the terms link in another app rather than in the web view.
			Has(Do("tap agbButton"), "1 ImageView [paypal]", "another app: android.intent.action.VIEW https://www.example.com/terms");
			Has(Do("tap 1", "type PinCodeResult 12345", "tap checkBox", "tap registerOrderButton"), "web: " + Service.BaseUrl + "/Liquix/Register?orderId=1");
			string screen = Do(Back("UpdateRegisterOrder", 1));
			Assert.StartsWith("== Screens.TabBar: reload", screen);
			// After registering, menu row 4 turns into removing the card.
			Has(screen, "4: Remove your card", "toast: [CheckMark] | Your card has been registered.");
			Assert.True(Ann.DeviceAdded);
		}

		[Theory]
		[InlineData(false, "12345", "Please choose a payment method.")]
		[InlineData(true, "", "Please enter your PIN.")]
		[InlineData(true, "123", "Your PIN must be 5 digits long.")]
		[InlineData(true, "12a45", "The PIN may only contain digits.")]
		public void RegisterCardChecksMethodAndPin(bool method, string pin, string toast)
		{
			Login();
			Do("tab reload", "item reloadListView 4", method ? "tap 1" : "screen", "type PinCodeResult " + pin, "tap checkBox");
			Has(Do("tap registerOrderButton"), "toast: [ErrorSign] | " + toast);
		}

		[Fact]
		public void RegisterCardWithTermsUncheckedShowsTheirError()
		{
			Login();
			// Without the checkbox, the error sits on the checkbox itself and no provider page
			// opens.
			string screen = Do("tab reload", "item reloadListView 4", "tap 1", "type PinCodeResult 12345", "tap registerOrderButton");
			Has(screen, "checkBox CheckBox \"I accept the terms of use\" error \"Please accept the terms of use.\"");
			Assert.DoesNotContain("web:", screen);
		}

		[Fact]
		public void ScheduledReloadSavesAtServiceAndNextVisitShowsIt()
		{
			Login();
			// Without a card, the scheduled screen explains that one is needed, and its back
			// button leads to the registration screen; two backs then return to the menu.
			Has(Do("tab reload", "item reloadListView 2"), "scheduledNotAvailableText2 TextView \"Scheduled top-ups need a registered card.\"");
			Assert.StartsWith("== Screens.ReloadRegisterScreen", Do("tap backButton"));
			Do("back", "back");
			Card();
			// Frequency row 1 lists the weekdays from Sunday; row 2 lists days of the month, where
			// row n is day n+1, so row 27 is 28.
			Has(Do("item reloadListView 2", "select reloadFrequentieScheduled 1"), "0: Sunday (selected)", "6: Saturday");
			Has(Do("select reloadFrequentieScheduled 2"), "27: 28");
			// Other amount with non-digit text is refused as incorrect input.
			Has(Do("select reloadValueScheduled 3", "type customValue abc", "type pinScheduled 12345", "tap saveScheduled"), "error \"Incorrect input.\"");
			// Amount row 2 (25), monthly and day row 14 store 2500 cents, MONTHLY and 15 for Ann.
			Has(Do("select reloadValueScheduled 2", "select reloadDayScheduled 14", "tap saveScheduled"), "toast: [OkSign] | Your scheduled top-up has been saved.");
			Assert.Equal(new object[] { 2500, "MONTHLY", 15 }, new object[] { Ann.ReloadAmountInCents, Ann.ReloadFrequency, Ann.ReloadDay });
			// Leaving by the logo and reopening from the menu both show the saved choices again.
			Has(Do("tap Logo", "back"), "2: 25 (selected)", "2: Monthly (selected)", "14: 15 (selected)");
			Has(Do("back", "item reloadListView 2"), "2: 25 (selected)", "2: Monthly (selected)", "14: 15 (selected)");
		}

		[Fact]
		public void ListedAmountsWithCentsAreScheduledAndPaidInCents()
		{
			// These amounts replace the list, so row 2 is 12.50, saved as 1250 cents and later
			// paid as order 2 showing € 12.50.
			Service.State.TopUpAmounts = new[] { 10.00m, 12.50m };
			Login();
			Card();
			Do("item reloadListView 2", "select reloadValueScheduled 2", "select reloadFrequentieScheduled 1", "type pinScheduled 12345", "tap saveScheduled");
			Assert.Equal(1250, Ann.ReloadAmountInCents);
			Has(Do("back", "item reloadListView 2"), "2: 12.50 (selected)");
			Service.State.PayOrder(2);
			Do("back", "item reloadListView 0", "select reloadType 0", "select reloadValue 2", "tap 1", "tap submitOrder");
			Has(Do(Back("UpdateOrder", 2)), "toast: [okay] | Your top-up of € 12.50 is received.");
		}

		[Theory]
		[InlineData(0, "1")]
		[InlineData(1, "2")]
		[InlineData(2, "3")]
		[InlineData(3, "4")]
		[InlineData(4, "5")]
		[InlineData(5, "6")]
		[InlineData(6, "7")]
		public void ScheduledReloadSendsWeekdaysFromSundayAsOne(int position, string day)
		{
			Login();
			Card();
			Do("item reloadListView 2", "select reloadValueScheduled 1", "select reloadFrequentieScheduled 1", "select reloadDayScheduled " + position, "type pinScheduled 12345", "tap saveScheduled");
			Assert.Equal("WEEKLY " + day, Ann.ReloadFrequency + " " + Ann.ReloadDay);
		}

		[Theory]
		[InlineData(2, null, 2, "", "pinScheduled EditText \"\" error \"This field is required.\"")]
		[InlineData(2, null, 2, "1234a", "error \"Enter digits only. Not a number: 1234a\"")]
		[InlineData(2, null, 2, "1234", "error \"Your PIN must be 5 digits long.\"")]
		[InlineData(3, "2.5", 2, "12345", "customValue EditText \"2.5\" error \"Incorrect input.\"")]
		[InlineData(3, "101", 2, "12345", "customValue EditText \"101\" error \"This amount is not allowed.\"")]
		[InlineData(2, null, 2, "54321", "toast: [ErrorSign] | The PIN is not correct.")]
		[InlineData(0, null, 2, "12345", "toast: [ErrorSign] | This amount can't be topped up.")]
		[InlineData(2, null, 0, "12345", "toast: [ErrorSign] | Daily")]
		public void ScheduledReloadChecksSaveNothing(int amount, string custom, int frequency, string pin, string shown)
		{
			Login();
			Card();
			Do("item reloadListView 2", "select reloadValueScheduled " + amount, "select reloadFrequentieScheduled " + frequency, "type pinScheduled " + pin);
			if (custom != null)
				Do("type customValue " + custom);
			Has(Do("tap saveScheduled"), shown);
			Assert.Null(Ann.ReloadFrequency);
		}

		[Fact]
		public void UnregisterEndsTheRegistrationAndTheMenuOffersRegistering()
		{
			Login();
			Card();
			// The conditions button opens its link in another app, and Button_delete removes the
			// card, returning to the reload tab where row 4 offers registering again.
			Has(Do("item reloadListView 4", "tap Button_conditions"), "TextView_unregister TextView \"Do you want to remove your registered card?",
				"another app: android.intent.action.VIEW https://www.example.com/conditions");
			string screen = Do("tap Button_delete");
			Assert.StartsWith("== Screens.TabBar: reload", screen);
			Has(screen, "toast: [OkSign] | Your card has been removed.", "4: Register a card");
			Assert.False(Ann.DeviceAdded);
		}
	}
}
