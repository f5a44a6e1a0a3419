/*
 * Base activity for the app's screens. It applies the language from the stored account, watches
 * connectivity, shows a banner on resume and wires the help button and logo. Subclasses fill in
 * PopulateTable, which runs on resume and when the progress dialog is hidden. The user comes from
 * the "userId" cookie, the language is stored in "userLcid" and the banner state in
 * "bannerClosed". OnCreate sets currentActivity, and the resume code and the help dialog later
 * read its class name.
 */
using System;
using Android.App;
using Android.OS;
using Bundle = Android.OS.Bundle;
using Android.Widget;
using Android.Content;
using Android.Util;
using ZenveLin.Android.Helpers;
using Android.Locations;
using ZenveLin.Business.BL;
using ZenveLin.Business;
using ZenveLin.Business.Util;
using MWC.DAL;
using MWC.DAL.XmlProvider;
using System.Xml.Serialization;
using Android.Views;
using Android.Views.InputMethods;
using Android.Text;
using Java.Util;
using Android.Content.Res;
using System.Globalization;
using ZenveLin.Business.Base;
using Android.Net;
using Android.Content.PM;
using ZenveLin.Business.Managers;

namespace ZenveLin.Android.Screens
{
	/// <summary>
	/// Orientation and screen size changes call OnConfigurationChanged instead of recreating the
	/// activity, and that method reapplies the locale.
	/// </summary>
	[Activity(ScreenOrientation = ScreenOrientation.User, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]			
	public class BaseScreen : Activity
	{
		/// <summary>
		/// Created by the first ShowProgressBar call and reused after that. HideProgressBar calls
		/// Hide on it directly, so ShowProgressBar must have run before it.
		/// </summary>
		public ProgressDialog progress;
		public Activity currentActivity;
		// The help button and logo that already have their click handler, so a resume adds none.
		private View helpButton, logo;
		
		/// <summary>
		/// Shows an Android ProgressDialog.
		/// </summary>
		/// <param name="context">the activity from where this ProgressDialog is Called</param>
		public void ShowProgressBar(Activity context)
		{
			// The dialog is built once with the Loading text. Later calls show the same instance
			// again.
			if (progress == null)
				progress = ProgressDialog.Show(context, "", Resources.GetText(Resource.String.Loading), true);

			progress.Hide();
			progress.Show();
		}
		
		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
			
			// Reapplies the account's language after the new configuration is taken on.
			SetLocale();
		}
		
		/// <summary>
		/// Unlike SetLanguage, this changes nothing when there is no account or its LCID is 0, so
		/// the current resources stay as they are. For example, LCID 1036 gives the culture's
		/// two-letter name "fr", which is written to the cookie and applied.
		/// </summary>
		public void SetLocale()
		{
			Configuration c = new Configuration();
			// A missing account leaves lcid at 0, which skips the whole update.
			AccountInformation account = DataManager.GetAccount(CookieManager.GetCookieValue("userId"));
			
			int lcid = 0;
			if(account != null)
				lcid = account.Lcid;
			
			string locale = Java.Util.Locale.Default.Language;    
			
			if(lcid != 0)
			{
				CultureInfo ci = new CultureInfo(lcid);
				CookieManager.SetCookie("userLcid",ci.TwoLetterISOLanguageName);
				
				
				Java.Util.Locale l = new Java.Util.Locale(ci.TwoLetterISOLanguageName);
				c.Locale = l;
				DisplayMetrics m = Resources.DisplayMetrics;
				this.Resources.UpdateConfiguration(c, m);
			}
		}
		
		// Intercepter to detect net connection
	    private ConnectionHandler handler = new ConnectionHandler();
		
		/// <summary>
		/// currentActivity is set first, then the connectivity receiver is registered and a
		/// ResourcesFile is built with this activity. SetLanguage runs after base.OnCreate.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			currentActivity = this;
			var filter = new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE");
			RegisterReceiver(handler, filter);
			
			new ResourcesFile(this);
			System.Console.WriteLine("OnCreate");
			DisplayMetrics metrics = new DisplayMetrics();
			WindowManager.DefaultDisplay.GetMetrics(metrics);
       		// For example, it logs "The Android Screen is: 320 en 720 x 1280".
       		string dpi = "The Android Screen is: " + metrics.DensityDpi + " en " + metrics.WidthPixels + " x " + metrics.HeightPixels;
			Log.Debug("DPI", dpi);
			base.OnCreate(bundle);
			SetLanguage();
		}
		
		protected override void OnResume()
		{
			base.OnResume();
			// The banner is checked only when a user id cookie is present.
			if(!string.IsNullOrEmpty(CookieManager.GetCookieValue("userId"))){CheckBanner();}
			// The help button gets its click handler once, so a tap opens one dialog however
			// often the screen was resumed.
			SetHelpText();
			System.Console.WriteLine("OnResume");
			// Intercepter to detect net connection
			var filter = new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE");
			RegisterReceiver(handler, filter);
			PopulateTable();
			
			// Keeps the last segment of the class name, so "Screens.LoginScreen" gives
			// "LoginScreen".
			string[] classname = currentActivity.LocalClassName.Split('.');
			string current = "";
			for(int i=0; i<classname.Length;i++)
			{
				if(i == classname.Length-1)
					current = classname[i];
			}
			// This lookup takes no user id, unlike the cookie-based lookups elsewhere in this
			// class.
			AccountInformation account = DataManager.GetAccount();
			if(account != null)
			{
				if(account.IsActivated)
				{
					ImageView button = FindViewById<ImageView>(Resource.Id.Logo);
			        if (button != null && button != logo)
			        {
			            // The logo only opens TabBar once the account is activated. Its handler
			            // is attached once, not again on each resume.
			            logo = button;
			            button.Click += delegate
			            {
			            	Intent s = new Intent(this, typeof(TabBar));
							this.StartActivity(s);
						};
			        }
				}
			}
		}
		
		/// <summary>
		/// Refreshes the subclass's data through PopulateTable before hiding the dialog.
		/// </summary>
		public void HideProgressBar()
		{
			PopulateTable();
			progress.Hide();
		}
		
		public override void OnContentChanged()
		{
			// Content changes after SetContentView, so the language is applied again each time a
			// layout is set.
			SetLanguage();
			System.Console.WriteLine("OnContentChanged");
			base.OnContentChanged();
		}
		
		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
	    {
			System.Console.WriteLine("OnRestoreInstanceState");
			base.OnRestoreInstanceState(savedInstanceState);
			// After state is restored, SplashScreen is started on top of this screen.
			Intent i = new Intent(this, typeof(SplashScreen));
			this.StartActivity(i);
	    }
		
		/// <summary>
		/// Hook for subclasses. It is empty here.
		/// </summary>
		protected virtual void PopulateTable()
		{
			
		}
		
		/// <summary>
		/// Shows a Toast
		/// </summary>
		/// <param name="message">Message to show</param>
		/// <param name="error">True for error or False for OK</param>
		public void ShowToast(string message, bool error, Activity activity)
		{
			Toast toast = new Toast(activity);
			LayoutInflater inflater = this.LayoutInflater;

			toast.View = inflater.Inflate(Resource.Layout.CustomToast, (ViewGroup)FindViewById(Resource.Id.toast_layout_root));
			toast.View.FindViewById<TextView>(Resource.Id.toast_text).SetText(message, TextView.BufferType.Normal);
			toast.View.FindViewById<ImageView>(Resource.Id.toast_Image).SetImageResource(error ? Resource.Drawable.ErrorSign : Resource.Drawable.OkSign);
			// Stretches the toast across the top of the screen with no offset.
			toast.SetGravity(GravityFlags.Top | GravityFlags.FillHorizontal, 0, 0);
			toast.Duration = ToastLength.Long;
			toast.Show();
		}

		/// <summary>
		/// With no account or LCID 0, this falls back to the device's default language. Unlike
		/// SetLocale, it always writes "userLcid" and updates the resources. For example, with no
		/// account and a default of "de", the cookie becomes "de".
		/// </summary>
		public void SetLanguage()
		{
			AccountInformation account = DataManager.GetAccount(CookieManager.GetCookieValue("userId"));
			
			int lcid = 0;
			if(account != null)
				lcid = account.Lcid;
			
			string locale = Java.Util.Locale.Default.Language;    
			
			if(lcid != 0)
			{
				CultureInfo ci = new CultureInfo(lcid);
				locale = ci.TwoLetterISOLanguageName;
				
			}
			CookieManager.SetCookie("userLcid",locale);
			Java.Util.Locale l = new Java.Util.Locale(locale);
			Configuration c = new Configuration();
			c.Locale = l;
			DisplayMetrics m = Resources.DisplayMetrics;
			this.Resources.UpdateConfiguration(c, m);
			System.Console.Write(lcid);
			
		}
		
		public void CheckBanner()
		{
			// On the first check the cookie starts as "false", so the banner can appear.
			if(String.IsNullOrEmpty(CookieManager.GetCookieValue("bannerClosed")))
				CookieManager.SetCookie("bannerClosed","false");
			if(CookieManager.GetCookieValue("bannerClosed") == "false")
			{
				RelativeLayout layout = FindViewById<RelativeLayout>(Resource.Id.BannerLayout);
				TextView layer = FindViewById<TextView>(Resource.Id.Banner);
				// A message is fetched only when the banner view exists, the user id cookie is not
				// "" and an account is found.
				if(layer != null && CookieManager.GetCookieValue("userId") != "" && DataManager.GetAccount() != null)
				{
					ServiceResult result = BannerManager.GetBannerMessage();
					// The banner text travels in ErrorMessage. An empty value means there is
					// nothing to show, so the layout is hidden.
					if(result.ErrorMessage == "")
					{
						layout.Visibility = ViewStates.Gone;
						return;
					}
					layer.Text = result.ErrorMessage;
					ImageView close = FindViewById<ImageView>(Resource.Id.Close);
					// Closing hides the layout and sets the cookie to "true", which keeps the
					// banner hidden on later screens.
					close.Touch += delegate(object sender, View.TouchEventArgs e) {
						layout.Visibility = ViewStates.Gone;
						CookieManager.SetCookie("bannerClosed","true");
					};
					
					return;
				}
				// Reached when the banner text view is missing or there is no user or account.
				if(layout != null)
				{
					layout.Visibility = ViewStates.Gone;
					return;
				}
			}
			else
			{
				// Any cookie value other than "false" hides the banner layout.
				RelativeLayout replace = FindViewById<RelativeLayout>(Resource.Id.BannerLayout);
				if(replace != null)
				{
					replace.Visibility = ViewStates.Gone;
				}
			}
		}
		
		/// <summary>
		/// A handler is added only to a button instance not seen before, so each newly set layout's
		/// help button gets one.
		/// </summary>
		public void SetHelpText()
		{
			Button button;
			
			button = FindViewById<Button>(Resource.Id.HelpButton);
	        if (button != null && button != helpButton)
	        {
	            helpButton = button;
	            button.Click += delegate
	            {
	                Dialog dialog = new Dialog(this, Resource.Style.FullHeightDialog);
					dialog.SetContentView(Resource.Layout.HelpDialog);
					dialog.SetCancelable(true);
					// Same last-segment extraction as in OnResume, read when the tap happens.
					string[] classname = currentActivity.LocalClassName.Split('.');
					string current = "";
					for(int i=0; i<classname.Length;i++)
					{
						if(i == classname.Length-1)
							current = classname[i];
					}
					
					// A screen not listed below leaves help empty, and the dialog opens with no
					// content.
					string help = "";
					if(current=="ForgotPasswordScreen"){
						help = this.Resources.GetText(Resource.String.ForgotPasswordText);}
					else if (current=="LoginScreen")
					{
						help = this.Resources.GetText(Resource.String.HomepageText);
					}
					else if (current=="OnlinePaymentScreen")
					{
						help = this.Resources.GetText(Resource.String.OneShotReloadText);
					}
					else if (current=="RegisterScreen")
					{
						help = this.Resources.GetText(Resource.String.RegisterText);
					}			
					else if (current=="BuyBundleScreen")
					{
						help = this.Resources.GetText(Resource.String.BundleIntroTextApp);
					}	
					else if (current=="ReloadScheduledScreen")
					{
						// With no device added, only the text before the first '<' is kept, so
						// "abc<b>x" gives "abc".
						if(DataManager.GetAccount(CookieManager.GetCookieValue("userId")).DeviceAdded)
							help = this.Resources.GetText(Resource.String.ScheduledTopupText);
						else
						{
							string[] text = this.Resources.GetText(Resource.String.ScheduledRegisterTextApp).Split('<');
							help = text[0];
						}
					}			
					else if (current=="VoucherScreen")
					{
						help = this.Resources.GetText(Resource.String.VoucherText);
					}
					else if (current=="ActivateScreen")
					{
						// The help text depends on whether the activation code label still shows
						// its default text.
						if(FindViewById<TextView>(Resource.Id.Textview_Activationcode).Text == this.Resources.GetText(Resource.String.ActivationCode))
							help = this.Resources.GetText(Resource.String.ActivateText);
						else
							help = this.Resources.GetText(Resource.String.ActivateTest2);
					}			
					else if (current=="ReloadRegisterScreen")
					{
						help = this.Resources.GetText(Resource.String.RegistrationMenuNotRegistered);
					}			
					else if (current=="HelpScreen")
					{
						help = this.Resources.GetText(Resource.String.HelpText);
					}
					
					
					TextView title = (TextView)dialog.FindViewById(Resource.Id.TitleTextView);
					title.SetText(this.Resources.GetText(Resource.String.Help), TextView.BufferType.Normal);

					TextView contentTextView = (TextView)dialog.FindViewById(Resource.Id.ContentTextView);
					// Html.FromHtml turns markup in the help strings into styled text.
					contentTextView.SetText(Html.FromHtml(help), TextView.BufferType.Spannable);

					Button closeButton = (Button)dialog.FindViewById(Resource.Id.CancelButton);
					closeButton.Click += delegate
					{
						// A new dialog is built on every tap, so the closed one is dismissed, not
						// kept hidden.
						dialog.Dismiss();
					};
					
					dialog.Show();
	            };
	        }
		}
	}
}
