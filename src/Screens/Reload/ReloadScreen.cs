using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using ZenveLin.Android.Adapters;
using ZenveLin.Business.BL;
using MWC.DAL;

namespace ZenveLin.Android.Screens.Reload
{
    /// <summary>
    /// The reload tab: a menu of the top-up screens.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ReloadScreen : BaseScreen
    {
        protected ReloadListAdapter reloadListAdapter;
        protected ListView reloadListView;
        protected bool deviceAdded;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ReloadTab);
            reloadListView = FindViewById<ListView>(Resource.Id.reloadListView);
            reloadListView.ItemClick += (sender, e) =>
            {
                // The screens in the order of the rows built in PopulateTable.
                Type[] screens = { typeof(OnlinePaymentScreen), typeof(VoucherScreen), typeof(ReloadScheduledScreen), typeof(ReloadHistoryScreen),
                                   deviceAdded ? typeof(ReloadUnRegisterScreen) : typeof(ReloadRegisterScreen) };
                StartActivity(new Intent(this, screens[e.Position]));
            };
        }

        /// <summary>
        /// BaseScreen.OnResume calls this on every resume, so the last row follows the stored
        /// account after a card has been registered or removed.
        /// </summary>
        protected override void PopulateTable()
        {
            deviceAdded = DataManager.GetAccount(CookieManager.GetCookieValue("userId")).DeviceAdded;
            IList<string> items = new List<string>()
                                  {
                                      Resources.GetText(Resource.String.reload_oneshot),
                                      Resources.GetText(Resource.String.reload_voucher),
                                      Resources.GetText(Resource.String.reload_scheduled),
                                      Resources.GetText(Resource.String.reload_history),
                                      Resources.GetText(deviceAdded ? Resource.String.reload_unregister : Resource.String.reload_register)
                                  };
            reloadListAdapter = new ReloadListAdapter(this, items);
            reloadListView.Adapter = reloadListAdapter;
        }
    }
}
