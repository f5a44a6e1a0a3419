/*
 * Shows the account's SIM code and PUK code as two label and value rows, using the same adapter as
 * the usage details screen.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Bundle = Android.OS.Bundle;
using Android.Views;
using Android.Widget;
using ZenveLin.Business.Managers;
using ZenveLin.Android.Adapters;
using ZenveLin.Business.BL;
using MWC.DAL;

namespace ZenveLin.Android.Screens.Setting
{
	[Activity(Theme="@style/Theme.Splash", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
	public class MySimPukScreen : BaseScreen
	{
		protected ListView detailListView;


		protected List<Contact> detaillist;

		protected UsageDetailAdapter usageDetailAdapter;
		
		
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			
			SetContentView (Resource.Layout.SimPukView);
		}

		protected override void PopulateTable ()
		{
			// The account is found by the cookie's user id. A missing account gives empty values
			// rather than a failure, and unlike the usage rows, empty values are not replaced by
			// "-".
			var account = DataManager.GetAccount(CookieManager.GetCookieValue("userId")); 
			
			// The list view is looked up here rather than in OnCreate, so the field stays null
			// until PopulateTable has run.
			detailListView = FindViewById<ListView>(Resource.Id.detailListView);
			detaillist = new List<Contact>();
			
			Contact c1 = new Contact();
			c1.Type = this.Resources.GetText(Resource.String.Sim);
			c1.Value = (account != null) ? account.SimCode : "";
			c1.Id = "1";
			
			Contact c2 = new Contact();
			c2.Type = this.Resources.GetText(Resource.String.pukTG);
			c2.Value = (account != null) ? account.PukCode : "";
			c2.Id = "2";


			detaillist.Add(c1);
			detaillist.Add(c2); 

			usageDetailAdapter = new UsageDetailAdapter(this, detaillist);
			detailListView.Adapter = usageDetailAdapter;
		}
	}
}
