/*
 * Shows the logged-in account's bundles in a list. Each resume shows the progress bar and loads
 * the bundles on a worker thread through BundleManager.GetBundles. Success then runs on the UI
 * thread: it keeps the list in the bundles field, binds a new adapter to it and hides the progress
 * bar. A row click reads the bundle at the clicked position from that field and passes its Id to
 * BundleDetailsScreen as the extra "Id".
 */
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using ZenveLin.Android.Adapters;
using ZenveLin.Business.Managers;
using Bundle = ZenveLin.Business.BL.Bundle;

namespace ZenveLin.Android.Screens.Credit
{
    /// <summary>
    /// The credit tab: the account's bundles. A row opens that bundle's details.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class CreditScreen : BaseScreen
    {
        protected BundleListAdapter bundleListAdapter;
        protected ListView bundleListView;
        protected IList<Bundle> bundles;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.CreditTab);
            bundleListView = FindViewById<ListView>(Resource.Id.bundleListView);
            bundleListView.ItemClick += (sender, e) =>
            {
                Intent intent = new Intent(this, typeof(BundleDetailsScreen));
                // Position indexes bundles because the adapter was built from that same list;
                // before the first load there is no adapter, so there is no row to click.
                intent.PutExtra("Id", bundles[e.Position].Id);
                StartActivity(intent);
            };
        }

        /// <summary>
        /// The bundles are loaded on every resume, so a bundle bought on the bundles tab shows when
        /// this tab comes back.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            ShowProgressBar(this);
            RunThread();
        }

        protected void RunThread()
        {
            new Thread(new ThreadStart(delegate
            {
                IList<Bundle> result = BundleManager.GetBundles();
                RunOnUiThread(() => Success(result));
            })).Start();
        }

        protected void Success(IList<Bundle> result)
        {
            bundles = result;
            bundleListAdapter = new BundleListAdapter(this, bundles);
            bundleListView.Adapter = bundleListAdapter;
            progress.Hide();
        }
    }
}
