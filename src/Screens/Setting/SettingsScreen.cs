/*
 * Shows a settings list of six localized labels and opens a screen for the tapped entry. The last
 * entry deletes the stored account instead and returns to the login screen. The labels are rebuilt
 * from resources in OnPause, OnResume and, when empty, PopulateTable. OnResume and PopulateTable
 * bind each new list to a fresh SettingsListAdapter. Click handling uses row positions, so the
 * label order and the branch numbers must match.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Locations;
using Android.OS;
using Bundle = Android.OS.Bundle;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZenveLin.Android.Adapters;
using MWC.DAL;
using ZenveLin.Business.BL;

namespace ZenveLin.Android.Screens.Setting
{
    /// <summary>
    /// Listing orientation and screen size changes keeps the activity alive on rotation, so
    /// OnCreate does not run again and the click handler is not attached twice.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SettingsScreen : BaseScreen
    {
        protected SettingsListAdapter settingsListAdapter;
        protected ListView settingsListView;

        /// <summary>
        /// Labels in display order. Position k in this list is handled by branch k + 1 of the click
        /// handler.
        /// </summary>
        protected IList<string> items;
		
		protected override void OnCreate (Bundle bundle)
		{
            global::Android.Util.Log.Debug("Dralatec", "OnCreate");

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SettingsLayout);

            settingsListView = FindViewById<ListView>(Resource.Id.settings_listview);

            if (settingsListView != null)
            {
                // The handler is attached only when the layout holds the list view.
                settingsListView.ItemClick +=
                    (sender, e) =>
                    {
                        // Shifts the zero-based row to the one-based branch numbers. For example,
                        // tapping the fourth row gives Position 3, then index 4, which opens
                        // EditLanguageScreen.
                        int index = e.Position + 1;
                        
                        if (index == 1)
                        {
                            Intent intent = new Intent(this, typeof (UserInfoScreen));
                            StartActivity(intent);
                        }
                        else if (index == 2)
                        {
                            Intent intent = new Intent(this, typeof(EditPasswordScreen));
                            StartActivity(intent);
                        }
                        else if (index == 3)
                        {
                            Intent intent = new Intent(this, typeof(MySimPukScreen));
                            StartActivity(intent);
                        }
                        else if (index == 4)
                        {
                            Intent intent = new Intent(this, typeof(EditLanguageScreen));
                            StartActivity(intent);
                        }
                        else if (index == 5)
                        {
                            Intent intent = new Intent(this, typeof(HelpScreen));
                            StartActivity(intent);
                        }
                        else if(index == 6)
                        {
                            // Logout branch, reached only from the sixth row, which shows the
                            // lbl_logout label.
                            Intent intent = new Intent(this, typeof(LoginScreen));
                            // ClearTop closes the screens above the login screen, so back can't
                            // reach a screen that reads the deleted account.
                            intent.AddFlags(ActivityFlags.ClearTop);
                            // The user id is looked up here, before the cookie collection is
                            // cleared on the next line, so the lookup runs while the collection is
                            // still set.
                            DataManager.DeleteAccount(CookieManager.GetCookieValue("userId"));
                            CookieManager.collection = null;
                            // The login screen starts only after the account deletion call has
                            // returned.
                            StartActivity(intent);
                        }
                    };
            }
          
		}
        /// <summary>
        /// The list built here is not bound to an adapter. While it exists, PopulateTable sees a
        /// non-empty list and skips its own rebuild.
        /// </summary>
        protected override void OnPause()
        {
            global::Android.Util.Log.Debug("Dralatec", "OnPause");
            base.OnPause();

            // The list is rebuilt from resources here and in OnResume so the labels follow the
            // current language, for example after it is changed in the language screen. OnResume
            // hands its list to a new adapter, since rebuilding it does not refresh the old one.
            items = new List<string>()
                                     {
                                         Resources.GetText(Resource.String.informationProfile_Text),
                                         Resources.GetText(Resource.String.censoredParts_lbl_EditPassword),
                                         Resources.GetText(Resource.String.myPUKReminder_Label),
                                         this.Resources.GetText(Resource.String.lbl_pickLanguage),
                                         this.Resources.GetText(Resource.String.helpSupport_Name),
                                         this.Resources.GetText(Resource.String.lbl_logout)
                                     };
        }

        protected override void OnResume()
        {
            global::Android.Util.Log.Debug("Dralatec", "OnResume");
            base.OnResume();
            // Must keep the same order as the other two label lists, since the click handler maps
            // rows by position.
            items = new List<string>()
                                     {
                                         Resources.GetText(Resource.String.informationProfile_Text),
                                         Resources.GetText(Resource.String.censoredParts_lbl_EditPassword),
                                         Resources.GetText(Resource.String.myPUKReminder_Label),
                                         this.Resources.GetText(Resource.String.lbl_pickLanguage),
                                         this.Resources.GetText(Resource.String.helpSupport_Name),
                                         this.Resources.GetText(Resource.String.lbl_logout)
                                     };
            // Binding a new adapter here makes the list show the rebuilt labels each time the
            // screen returns to the foreground.
            settingsListAdapter = new SettingsListAdapter(this, items);
            settingsListView.Adapter = settingsListAdapter;
        }

        /// <summary>
        /// Builds and binds only when no labels exist yet. After OnPause or OnResume has run, the
        /// list is non-empty and the call does nothing.
        /// </summary>
        protected override void PopulateTable()
        {
            if (items == null || items.Count == 0)
            {
                items = new List<string>()
                                         {
                                             Resources.GetText(Resource.String.informationProfile_Text),
                                             Resources.GetText(Resource.String.censoredParts_lbl_EditPassword),
                                             Resources.GetText(Resource.String.myPUKReminder_Label),
                                             this.Resources.GetText(Resource.String.lbl_pickLanguage),
                                             this.Resources.GetText(Resource.String.helpSupport_Name),
                                             this.Resources.GetText(Resource.String.lbl_logout)
                                         };
                settingsListAdapter = new SettingsListAdapter(this, items);
                settingsListView.Adapter = settingsListAdapter;
            }
        }
      
        /// <summary>
        /// Only the base state is saved. The labels and adapter are rebuilt in OnResume, so they do
        /// not need to be stored.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

        }
		

    }     
}
