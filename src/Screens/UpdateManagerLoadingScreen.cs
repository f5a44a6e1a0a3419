/*
 * Base screen that applies the language before each resume and then calls PopulateTable, an empty
 * virtual hook that subclasses override to fill their views.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZenveLin.Business.Managers;

namespace ZenveLin.Android.Screens
{
	public class UpdateManagerLoadingScreen : BaseScreen
	{
		private ProgressDialog _progress;
		
		
		
		protected override void OnStart ()
		{
			base.OnStart ();
			ZenveLinAndroid.LogDebug("UPDATELOADING OnStart");
		}
		

		
		protected override void OnResume ()
		{
			// SetLanguage runs before base.OnResume.
			SetLanguage();
			base.OnResume ();
			PopulateTable();
		}
		
		protected override void OnStop ()
		{
			if (_progress != null) {
				_progress.Hide();	
			}
			base.OnStop ();
		}
		
		private void HandleUpdateStarted (object sender, EventArgs e)
		{
			
		}

		/// <summary>
		/// The work is posted to the UI thread because the dialog and views are only changed there.
		/// </summary>
		private void HandleUpdateFinished (object sender, EventArgs e)
		{
			RunOnUiThread(delegate
			{
			  	if (_progress != null) {
					_progress.Hide();	
				}
				PopulateTable();
			});
			
		}
		
		protected virtual void PopulateTable(){
		}
	}
}
