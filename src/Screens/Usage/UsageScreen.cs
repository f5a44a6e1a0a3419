/*
 * Lists the user's usage history. Each OnResume shows progress and starts RunThread, which fetches
 * the history on a worker thread and hands it to Success on the UI thread. Success binds the list,
 * or shows an overlay instead when the history is empty. Tapping a row opens UsageDetailsScreen
 * with the row position as "Id", which that screen uses to look up the same record.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZenveLin.Android.Screens.Reload;
using ZenveLin.Android.Adapters;
using ZenveLin.Business.Managers;
using ZenveLin.Business.AdministrationService;
using System.Threading;

namespace ZenveLin.Android.Screens.Usage
{
	[Activity(Theme="@style/Theme.Splash", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
	public class UsageScreen : BaseScreen
	{
		protected UsageListAdapter historyListAdapter;
		
		protected ListView historyListView;
		
		protected UsageHistoryResponse history;
		
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView (Resource.Layout.UsageView);


			AbsoluteLayout overlay = FindViewById<AbsoluteLayout>(Resource.Id.overlay);
			// Invisible hides the overlay but keeps its space until Success sets it to Gone or
			// Visible.
			overlay.Visibility = ViewStates.Invisible;

			historyListView = FindViewById<ListView>(Resource.Id.historyListView);
			if (historyListView != null)
	        	historyListView.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e) {
		                    Intent 
		                        usageIntent=new Intent(this,typeof(UsageDetailsScreen));
                    		usageIntent.PutExtra("Id",e.Position );
		                    StartActivity(usageIntent);
			};
			
			 
		}
		
		protected void RunThread()
		{
	    	(new Thread(new ThreadStart(delegate 
	    	{
	        	 // Also kept in the field; Success receives the same object as its parameter.
	        	 history = UsageManager.GetHistory();
				
		        RunOnUiThread(delegate
		        {
		            Success(history);
		        });
	    	}))).Start();
	    }
	    
		protected void Success(UsageHistoryResponse history){

			// Gone takes the overlay out of the layout when there are entries. An empty array
			// makes it Visible and leaves any earlier adapter in place.
			if (history.UsageHistory.Length > 0) {
				AbsoluteLayout overlay = FindViewById<AbsoluteLayout>(Resource.Id.overlay);
				overlay.Visibility = ViewStates.Gone;


				historyListAdapter = new UsageListAdapter(this, history);
				historyListView.Adapter = historyListAdapter;
			}else{
				AbsoluteLayout overlay = FindViewById<AbsoluteLayout>(Resource.Id.overlay);
				overlay.Visibility = ViewStates.Visible;
			}
			
			progress.Hide();
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			
			// Runs on every resume, not only on create, so coming back from the details screen
			// fetches the history again.
			ShowProgressBar(this);
			RunThread();
		}
	}
}
