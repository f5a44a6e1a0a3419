/*
 * Lets the user pick the account's language from a spinner and saves the choice to the server.
 * OnCreate loads the server's language list on a worker thread and fills the spinner back on the
 * UI thread. The OK button turns the selected display text back into a two-letter code, and
 * RunThread finds the matching LanguageData and sends its Id off the UI thread. On success the
 * app's resource locale is switched to the account's culture and TabBar is brought back.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Bundle = Android.OS.Bundle;
using Android.Views;
using Android.Widget;
using Android.Content;
using ZenveLin.Business.Managers;
using System.Threading;
using ZenveLin.Business.AdministrationService;
using MWC.DAL;
using Android.Graphics;
using ZenveLin.Business.BL;
using System.Globalization;

namespace ZenveLin.Android.Screens.Setting
{
	[Activity(Theme="@style/Theme.Splash", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
	public class EditLanguageScreen : BaseScreen
	{
		protected Spinner language;

		/// <summary>
		/// The server's language list; the loader thread in OnCreate writes it, and
		/// AddItemsToSpinner and RunThread read it.
		/// </summary>
		private LanguageData[] languages;
		
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView (Resource.Layout.EditLanguageView);
			
			//Spinner
			language = FindViewById<Spinner>(Resource.Id.language);
			
			//Button
			Button OkBtn = FindViewById<Button>(Resource.Id.okLanguageBtn);
			OkBtn.SetBackgroundResource(Resource.Drawable.button_login);
			OkBtn.SetTextColor(Color.White);

			//AddItemsToSpinner, once the languages are loaded off the UI thread
			ShowProgressBar(this);
			(new Thread(new ThreadStart(delegate
			{
				languages = SettingsManager.GetLanguages().LanguageList;
				RunOnUiThread(delegate
				{
					AddItemsToSpinner();
					progress.Hide();
				});
			}))).Start();
			
			//Button click events
			OkBtn.Click += (object sender, EventArgs e) => {
				
					// Maps the label back to a code by comparing it with the same localized
					// strings AddItemsToSpinner used; a label that matches none of NL, FR or DE
					// yields "EN".
					string currentCulture = "EN";
					if(language.SelectedItem.ToString() == Resources.GetText(Resource.String.languageNL))
						currentCulture = "NL";
					else if (language.SelectedItem.ToString() == Resources.GetText(Resource.String.languageFR))
						currentCulture = "FR";
					else if (language.SelectedItem.ToString() == Resources.GetText(Resource.String.languageDE))
						currentCulture = "DE";
				
					ShowProgressBar(this);
					RunThread(currentCulture);
				};
			
		}
		
		/// <summary>
		/// Builds the spinner from the server's language list, which OnCreate loads on a worker
		/// thread (fetched here only if that list is empty), and preselects the account's current
		/// language.
		/// </summary>
		public void AddItemsToSpinner(){

			if (languages == null || languages.Length == 0) {
				languages = SettingsManager.GetLanguages().LanguageList;	
			}
			
			List<string> list = new List<string>();
			foreach (LanguageData d in languages) {
				// Any code other than NL, FR or DE is listed under the English label.
				string language = Resources.GetText(Resource.String.languageEN);
				switch (d.Language) {
				case "NL":
					language = Resources.GetText(Resource.String.languageNL);
					break;
				case "FR":
					language = Resources.GetText(Resource.String.languageFR);
					break;
				case "DE":
					language = Resources.GetText(Resource.String.languageDE);
					break;
				}
				list.Add(language);
			}
			
			var dataAdapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleSpinnerItem, list.ToArray()); 
			dataAdapter.SetDropDownViewResource (global::Android.Resource.Layout.SimpleSpinnerDropDownItem); 
			language.Adapter = dataAdapter; 

			var currentLanguage = "";
			// ArtaLanguageId 1 to 4 map to EN, FR, NL and DE; any other value leaves
			// currentLanguage empty, and GetPosition then returns -1.
			switch(DataManager.GetAccount(CookieManager.GetCookieValue("userId")).ArtaLanguageId){
				case 1: currentLanguage = Resources.GetText(Resource.String.languageEN); break;
				case 2: currentLanguage = Resources.GetText(Resource.String.languageFR); break;
				case 3: currentLanguage = Resources.GetText(Resource.String.languageNL); break;
				case 4: currentLanguage = Resources.GetText(Resource.String.languageDE); break;
			}
			int spinnerPosition = dataAdapter.GetPosition(currentLanguage);

        	language.SetSelection(spinnerPosition);
		}

		
		protected void RunThread(string selected)
		{
	    	(new Thread(new ThreadStart(delegate 
	    	{
					// If no entry carries the selected code, the freshly constructed LanguageData
					// is sent with its default Id; if several match, the last one wins.
					LanguageData language = new LanguageData();
					foreach(LanguageData d in languages){
						if(d.Language == selected){
							language = d;
						}
					}
		        Response result = SettingsManager.SetLanguages(language.Id);
					
			    RunOnUiThread(delegate
		        {
		            Success(result);
		        });
	    	}))).Start();
	    }
		
		protected void Success(Response result)
        {
			string message = "";
			
			
			
			if (result.ErrorCode == 0) {
				// The locale comes from the account's Lcid as read from DataManager, not from the
				// chosen code. It is applied before GetText so that the success text is looked up
				// under the new configuration.
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(DataManager.GetAccount().Lcid);
				Java.Util.Locale currentLocale = new Java.Util.Locale(ci.TwoLetterISOLanguageName);
				global::Android.Content.Res.Configuration conf = new global::Android.Content.Res.Configuration();
				conf.Locale = currentLocale;
				global::Android.Util.DisplayMetrics metrics = Resources.DisplayMetrics;
				Resources.UpdateConfiguration(conf, metrics);
				
				message = Resources.GetText(Resource.String.languageSuccess);
				Intent settingsIntent = new Intent(this, typeof(TabBar));
				// ClearTop brings an existing TabBar in the task to the front and finishes the
				// activities above it, this one included.
				settingsIntent.AddFlags(global::Android.Content.ActivityFlags.ClearTop);
				ShowToast(message, false, this);
				base.StartActivity(settingsIntent);
			}else{
				ShowToast(result.ErrorMessage, true, this);	
			}
			
			// Runs on both outcomes, so the progress shown before RunThread is dismissed either
			// way.
			progress.Hide();
		}

	}
}
