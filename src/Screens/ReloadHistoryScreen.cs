/*
 * Shows the user's reload history in a list. Each time the screen resumes, it shows the progress
 * indicator and a worker thread loads the history from ReloadManager. The worker then posts to the
 * UI thread, where a new adapter is bound to the list and the progress dialog is hidden.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using Android.Views;
using ZenveLin.Android.Adapters;
using ZenveLin.Business.Exceptions;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.Managers;

namespace ZenveLin.Android.Screens
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@style/Theme.Splash")]
    public class ReloadHistoryScreen : BaseScreen
    {
        protected ReloadHistoryListAdapter historyListAdapter;
        protected ListView historyListView;
        protected TopupHistoryResponse history;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ReloadHistoryTab);
            historyListView = FindViewById<ListView>(Resource.Id.historyListView);
            //Listview disable light gray bg & make scrollview smoother
            historyListView.Focusable = false;
        }

        protected override void OnResume()
        {
            // Unlike the bundle screen, this screen fetches the history again on every resume, not
            // only when the list is empty.
            base.OnResume();    
            ShowProgressBar(this);
            RunThread();
        }

        protected void RunThread()
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate
            {

                // The field is written on the worker thread before the UI callback is queued, so
                // Success reads the loaded value.
                history = ReloadManager.LoadHistory();
                    RunOnUiThread(() => Success(history));               
            })).Start();
        }

        protected void Success(TopupHistoryResponse result)
        {
            // The adapter is built from the history field, and the result parameter refers to that
            // same object.
            historyListAdapter = new ReloadHistoryListAdapter(this, history);
            historyListView.Adapter = historyListAdapter;
            progress.Hide();
        }
    }
}
