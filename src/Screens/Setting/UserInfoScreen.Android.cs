/*
 * Lists the details of the account stored under the userId cookie as seven type-and-value rows.
 * OnCreate reads the account and sends row taps to EditUserInfoScreen. PopulateTable reads the
 * account again and rebuilds the rows with Ids "1" to "7" in display order. A tap sends Position +
 * 1, so the number matches the tapped row's Id.
 */
using System;
using ZenveLin.Android.Adapters;
using ZenveLin.Business.BL;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Bundle = Android.OS.Bundle;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using MWC.DAL;


namespace ZenveLin.Android.Screens.Setting
{
    /// <summary>
    /// Rotation and screen-size changes keep the activity, so OnCreate does not run again.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class UserInfoScreen : BaseScreen
    {
        protected ListView userListView;
        protected AccountInformation account;
        protected ContactListAdapter contactAdapter;
        protected List<Contact> contactlist;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.UserInfo);
            account = DataManager.GetAccount(CookieManager.GetCookieValue("userId"));

            userListView = FindViewById<ListView>(Resource.Id.userListView);
            if (userListView != null)
            {
                // Position is zero-based. Tapping the email row, at position 2, sends 3, the Id
                // given to email in PopulateTable. The extra is an int, while the Ids are strings.
                userListView.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e)
                {
                    Intent intent = new Intent(this, typeof(EditUserInfoScreen));
                    intent.PutExtra("Id", e.Position+1);
                    this.StartActivity(intent);
                };
            }
        }

        /// <summary>
        /// Uses the userListView found in OnCreate. It reads the account again rather than reusing
        /// the field, so each call shows the values stored at that moment.
        /// </summary>
        protected override void PopulateTable()
        {
            account = DataManager.GetAccount(CookieManager.GetCookieValue("userId"));
            contactlist = new List<Contact>();
            Contact username = new Contact();
            username.Type = Resources.GetText(Resource.String.infoUsernameLabel);
            username.Value = account.Username;
            username.Id = "1";

            Contact phoneNumber = new Contact();
            phoneNumber.Type = Resources.GetText(Resource.String.infoPhoneLabel);
            phoneNumber.Value = account.PhoneNumber;
            phoneNumber.Id = "2";

            Contact email = new Contact();
            email.Type = Resources.GetText(Resource.String.infoEmailLabel);
            email.Value = account.Email;
            email.Id = "3";

            Contact name = new Contact();
            name.Type = Resources.GetText(Resource.String.infoNameLabel);
            name.Value = account.Name;
            name.Id = "4";

            Contact street = new Contact();
            street.Type = Resources.GetText(Resource.String.infoStreetLabel);
            street.Value = account.Street;
            street.Id = "5";

            Contact zipCode = new Contact();
            zipCode.Type = Resources.GetText(Resource.String.infoZipLabel);
            zipCode.Value = account.ZipCode;
            zipCode.Id = "6";

            Contact city = new Contact();
            city.Type = Resources.GetText(Resource.String.infoCityLabel);
            city.Value = account.City;
            city.Id = "7";

            // The adding order sets the row positions and must stay in step with the Ids, because
            // the tap handler turns a position into an Id.
            contactlist.Add(username);
            contactlist.Add(phoneNumber);
            contactlist.Add(email);
            contactlist.Add(name);
            contactlist.Add(street);
            contactlist.Add(zipCode);
            contactlist.Add(city);

            // Each call makes a new adapter that replaces the one already on the list.
            contactAdapter = new ContactListAdapter(this, contactlist);
            userListView.Adapter = contactAdapter;
        }
    }
}
