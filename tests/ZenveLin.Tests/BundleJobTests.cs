/*
 * Drives the app through scripted Do commands to check the credit, bundle and usage tabs, then
 * builds the list adapters directly to check section indexing, row text and enabled rows. The
 * assertions match against the screen text returned by each Do call. Some tests change the
 * inherited service state before Login, or between steps, so that later screens reflect the
 * change. The adapter tests need only Phone.Top as a context and the shared sample rows declared
 * below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Xunit;
using ZenveLin.Android.Adapters;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.BL;

namespace ZenveLin.Tests
{
	public class BundleJobTests : AppTest
	{
		/// <summary>
		/// Command strings reused across steps, so buying or ending a bundle reads as Tab, a list
		/// item, then Buy or End, then Ok.
		/// </summary>
		const string Tab = "tab bundles", Buy = "press Buy", End = "press End", Ok = "press OK";

		[Fact]
		public void CreditTabOpensTheDetailsOfABundle()
		{
			Login();
			// Row 0 of the credit tab is the account's Call 60 bundle, and its details show usage
			// as a bar: 24 of 60 minutes gives 40/100.
			string screen = Do("item bundleListView 0");
			Assert.Contains("BundleDetailsScreen \"Call 60<br />60 minutes\"", screen);
			Assert.Contains("Textview_bundlename TextView \"Call 60<br />60 minutes\"", screen);
			Assert.Contains("- TextView \"VOICE\"\n- ProgressBar 40/100\n- TextView \"24 of 60 minutes used valid until 31/01/2027\"", screen);
		}

		[Fact]
		public void BundlesTabBuysAndEndsABundle()
		{
			Login();
			// On the bundles tab, row 1 is Combi, not yet bought, so its dialog offers Buy and
			// disables End.
			string screen = Do(Tab, "item bundleListView 1");
			// The bundle list shows a line break as a literal backslash-n, while the credit tab
			// shows the same name with <br />.
			Assert.Contains("0: [bundleIcon] | Call 60\\n60 minutes\n  1: [bundleIcon3] | Combi\\n100 minutes\n", screen);
			Assert.EndsWith("dialog: \"Combi: 100 minutes\" [Buy] [End (disabled)] [Close]", screen);
			Assert.EndsWith("toast: [success] | You bought Combi\\n100 minutes.", Do(Buy, Ok));
			Assert.Contains("1: Combi<br />100 minutes", Do("tab credit"));
			// Ending row 0 of the bundles tab removes Call 60, so the credit tab then ends with
			// Combi as row 0, and a second End on that row gets the service's error.
			Assert.EndsWith("toast: [success] | Your bundle has been ended.", Do(Tab, "item bundleListView 0", End, Ok));
			Assert.EndsWith("0: Combi<br />100 minutes", Do("tab credit"));
			Assert.EndsWith("toast: [error] | You have no recurring bundle of this kind.", Do(Tab, "item bundleListView 0", End, Ok));
		}

		[Fact]
		public void BookingOrEndingFailsWithAnErrorWhenTheListShrankOrTheServiceIsGone()
		{
			Login();
			Do(Tab);
			// The catalogue loses its second entry after the list is on screen, so tapping row 1
			// books a bundle the service no longer offers; this must end in an error toast with no
			// progress dialog left open.
			Service.State.Catalogue.RemoveAt(1);
			string screen = Do("item bundleListView 1", Buy, Ok);
			Assert.Contains("toast: [error] | ", screen);
			Assert.DoesNotContain("progress:", screen);
			// Changing the variable after login is enough to make the next End fail with the
			// connection message.
			Environment.SetEnvironmentVariable("ZENVELIN_SERVICE_URL", Service.ServiceUrl + "x");
			Assert.EndsWith("toast: [error] | The service could not be reached.", Do("item bundleListView 0", End, Ok));
		}

		[Fact]
		public void BothBundleListsSortByRecurrenceKeepingTheServiceOrder()
		{
			WebBundle W(int id, string name, BundleRecurrence r) => new WebBundle { Id = id, Name = name, BundleRecurrence = r };
			// In service order E, D, C, B, the Recurring bundles D and B come first, then the
			// nextMonth bundles E and C, so row 3 is C and buying it shows the tap maps to the
			// sorted entry.
			Service.State.Catalogue = new List<WebBundle> { W(5, "E", BundleRecurrence.nextMonth), W(4, "D", BundleRecurrence.Recurring),
				W(3, "C", BundleRecurrence.nextMonth), W(2, "B", BundleRecurrence.Recurring) };
			Login();
			Assert.Contains("0: [bundleIcon] | D\n  1: [bundleIcon] | B\n  2: [bundleIcon3] | E\n  3: [bundleIcon3] | C", Do(Tab));
			Assert.EndsWith("You bought C.", Do("item bundleListView 3", Buy, Ok));
		}

		[Fact]
		public void UsageTabOpensTheDetailsOfARecord()
		{
			Login();
			string screen = Do("tab usage");
			// The record without a number shows an empty number in the list but a dash in its
			// details.
			Assert.Contains("0: 11-12-2026 08:40 | DATA: out  | € 0.20\n  1: 10-12-2026 18:05 | VOICE: out 32470000002 | € 0.45", screen);
			Assert.DoesNotContain("overlay", screen);
			// Every detail row is disabled, so the record is read-only.
			Assert.Contains("0: Date | 11-12-2026 08:40 (disabled)\n  1: Type | DATA (disabled)\n  2: Direction | out (disabled)\n"
				+ "  3: Number | - (disabled)\n  4: Country | Belgium (disabled)\n  5: Duration | - (disabled)\n  6: Costs | € 0.20 (disabled)",
				Do("item historyListView 0"));
			// After going back, row 1 opens the VOICE record, so the details follow the tapped
			// row.
			Assert.Contains("1: Type | VOICE (disabled)", Do("back", "item historyListView 1"));
		}

		[Fact]
		public void AnAccountWithNoUsageRecordsSeesTheOverlay()
		{
			// Account cy is activated in the service state so it can log in; having no usage
			// records, its usage tab shows the overlay layout just before the list view.
			Service.State.Accounts.Find(a => a.Username == "cy").IsActivated = true;
			Login("cy", "secret3");
			Assert.EndsWith("overlay AbsoluteLayout\nhistoryListView ListView", Do("tab usage"));
		}

		/// <summary>
		/// Index holds the recurrence's name.
		/// </summary>
		static Bundle B(BundleRecurrence r) => new Bundle { Name = "x", Index = r.ToString(), BundleRecurrence = r };
		static DateTime D(int day) => new DateTime(2026, 12, day);
		/// <summary>
		/// Rows and Items both hold a, a, b, so each adapter built from them has sections a and b,
		/// with section 1 starting at position 2.
		/// </summary>
		static readonly List<Contact> Rows = new List<Contact> { new Contact { Type = "a" }, new Contact { Type = "a" }, new Contact { Type = "b" } };
		static readonly string[] Items = { "a", "a", "b" };
		/// <summary>
		/// Top-ups on days 3, 3 and 25 of one month; a new response is built on each read.
		/// </summary>
		static TopupHistoryResponse Topups => new TopupHistoryResponse { WebTopupHistories = new[] { D(3), D(3), D(25) }.Select(d => new WebTopupHistory { Date = d }).ToArray() };

		[Fact]
		public void AdaptersKeepTheFirstRowOfEachSection()
		{
			// Every adapter gets three rows whose first two share a section, so each must report
			// two sections and put section 1 at position 2.
			var bundles = new List<Bundle> { B(BundleRecurrence.Recurring), B(BundleRecurrence.Recurring), B(BundleRecurrence.nextMonth) };
			var adapters = new ISectionIndexer[] { new BundleListAdapter(Phone.Top, bundles), new BuyBundleListAdapter(Phone.Top, bundles),
				new UsageListAdapter(Phone.Top, new UsageHistoryResponse { UsageHistory = new[] { D(23), D(25), D(3) }.Select(d => new WebUsage { Date = d }).ToArray() }),
				new ReloadHistoryListAdapter(Phone.Top, Topups),
				new ContactListAdapter(Phone.Top, Rows), new UsageDetailAdapter(Phone.Top, Rows), new SettingsListAdapter(Phone.Top, Items), new ReloadListAdapter(Phone.Top, Items) };
			// Usage on days 23, 25 and 3 yields the labels 2 and 0, and the top-ups yield the
			// zero-padded days 03 and 25.
			var sections = new[] { "Recurring nextMonth", "Recurring nextMonth", "2 0", "03 25", "a b", "a b", "a b", "a b" };
			for (int i = 0; i < adapters.Length; i++)
			{
				Assert.Equal(sections[i], string.Join(" ", adapters[i].GetSections().Select(s => s.ToString())));
				Assert.Equal(2, adapters[i].GetPositionForSection(1));
			}
		}

		[Fact]
		public void BuyBundleRowTakesItsNameFromTheSortedBundleLikeItsIcon()
		{
			// Sorting puts the Recurring bundle, renamed here, before the nextMonth one, so row 0
			// must carry its name as it carries its icon.
			var bundles = new List<Bundle> { B(BundleRecurrence.nextMonth), B(BundleRecurrence.Recurring) };
			bundles[1].Name = "recurring";
			var row = new BuyBundleListAdapter(Phone.Top, bundles).GetView(0, null, null);
			Assert.Equal("recurring", row.FindViewById<TextView>(ZenveLin.Android.Resource.Id.text).Text);
		}

		[Fact]
		public void OnlyTheContactListEnablesRowsBelowItsHeader()
		{
			// For the contact list, rows 0 and 1 are disabled and row 2 is enabled, while the
			// top-up history disables all three rows.
			var adapters = new BaseAdapter[] { new ContactListAdapter(Phone.Top, Rows), new ReloadHistoryListAdapter(Phone.Top, Topups) };
			Assert.Equal(new[] { "False False True", "False False False" },
				adapters.Select(a => string.Join(" ", Enumerable.Range(0, 3).Select(a.IsEnabled))));
		}
	}
}
