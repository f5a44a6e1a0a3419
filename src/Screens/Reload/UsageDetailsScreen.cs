/*
 * Shows the details of one usage history record as a list of label and value rows. OnCreate reads
 * the "Id" extra, which UsageScreen fills with the tapped list position. It uses that extra to
 * title the screen with the record's date and then finds the list view. PopulateTable looks the
 * same record up again by that position, builds seven rows and binds them through
 * UsageDetailAdapter.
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
using ZenveLin.Business.AdministrationService;

namespace ZenveLin.Android.Screens.Reload
{
	[Activity(Theme="@style/Theme.Splash", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
	public class UsageDetailsScreen : BaseScreen
	{
		protected ProgressBar progress;
		
		protected ListView detailListView;
		
		private List<Contact> detaillist;

		protected UsageDetailAdapter usageDetailAdapter;
		
		
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// A missing extra falls back to 0, the first record.
			int position = Intent.GetIntExtra("Id", 0);
			WebUsage history = UsageManager.GetHistoryRecord(position);
			
			
			
			this.Title = history.Date.ToString("dd-MM-yyyy HH:mm");

			SetContentView (Resource.Layout.UsageDetailView);
			// Kept in a field because PopulateTable binds its adapter to it, so this lookup has to
			// happen before PopulateTable runs.
			detailListView = FindViewById<ListView>(Resource.Id.detailListView);
		}

		protected override void PopulateTable ()
		{
			int position = Intent.GetIntExtra("Id", 0);
			WebUsage history = UsageManager.GetHistoryRecord(position);
			
			string trafficType = history.TrafficType.ToString();
			// tData traffic is shown with the label "Data". Every other type uses its enum name in
			// upper case.
			if(history.TrafficType == TrafficType.tData) trafficType = "Data";
			
			detaillist = new List<Contact>();
			
			// Each row's Type is the localized label, Value is the text shown and Id is its
			// one-based place in the list; empty string fields show "-".
			Contact c1 = new Contact();
			c1.Type = this.Resources.GetText(Resource.String.date);
			c1.Value = history.Date.ToString("dd-MM-yyyy HH:mm");
			c1.Id = "1";
			
			Contact c2 = new Contact();
			c2.Type = this.Resources.GetText(Resource.String.type);
			// The override above is upper-cased as well, so tData ends up shown as "DATA".
			c2.Value = string.IsNullOrEmpty(trafficType) ?  "-" : trafficType.ToUpper();
			c2.Id = "2";
			
			Contact c3 = new Contact();
			c3.Type = this.Resources.GetText(Resource.String.to);
			c3.Value = string.IsNullOrEmpty(history.Direction) ?  "-" : history.Direction;
			c3.Id = "3";
			
			Contact c4 = new Contact();
			c4.Type = this.Resources.GetText(Resource.String.mobile);
			c4.Value = string.IsNullOrEmpty(history.Number) ? "-" : history.Number;
			c4.Id = "4";
			
			Contact c5 = new Contact();
			c5.Type = this.Resources.GetText(Resource.String.country);
			c5.Value = string.IsNullOrEmpty(history.Country) ? "-" : history.Country;
			c5.Id = "5";
			
			Contact c6 = new Contact();
			c6.Type = this.Resources.GetText(Resource.String.duration);
			c6.Value = string.IsNullOrEmpty(history.Duration) ?  "-" : history.Duration;
			c6.Id = "6";
			
			Contact c7 = new Contact();
			c7.Type = this.Resources.GetText(Resource.String.costs);
			// Costs gets no blank check; "F" uses the current culture's default decimal count, so
			// 1.5 typically becomes "€ 1.50".
			c7.Value = "€ " + history.Costs.ToString("F") ;
			c7.Id = "7";

			// The order of the Add calls sets the display order: date, type, direction, number,
			// country, duration, costs.
			detaillist.Add(c1);
			detaillist.Add(c2);
			detaillist.Add(c3);
			detaillist.Add(c4);
			detaillist.Add(c5);
			detaillist.Add(c6); 
			detaillist.Add(c7); 

			usageDetailAdapter = new UsageDetailAdapter(this, detaillist);
			detailListView.Adapter = usageDetailAdapter;
		}
	}
}
