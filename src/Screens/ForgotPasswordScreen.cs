/*
 * Requests a password reminder. The button rejects an empty input field, shows progress and calls
 * RunThread. RunThread sends the entered text and the fp_remindme resource text to
 * AccountManager.ForgotPassword on a background thread. Success runs back on the UI thread: when
 * ErrorCode is 0 it confirms and opens LoginScreen, otherwise it shows the service error, and it
 * hides progress either way.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Net;
using Android.Provider;
using Android.Widget;
using Android.Util;
using Android.Views;
using System;
using System.Threading;
using ZenveLin.Business.BL;
using ZenveLin.Business.Managers;
using ZenveLin.Android.Helpers;
using Android.Graphics;

namespace ZenveLin.Android.Screens
{
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ForgotPasswordScreen : BaseScreen
    {
        protected Button button;
        protected TextView username;
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ForgotpasswordScreen);

            button = FindViewById<Button>(Resource.Id.Button_ForgotPassword);
            button.SetBackgroundResource(Resource.Drawable.buttongreen);
            button.SetTextColor(Color.White);
            username = FindViewById<TextView>(Resource.Id.Password);

            button.Click += (s,ev) =>
            {
                ValidationResult validateUsername = Validation.NotEmptyCheck(username.Text, this);
                // Error doubles as the validation flag for the check that follows, so it has to be
                // cleared to null on success.
                username.Error = validateUsername.Result ? null : validateUsername.ErrorMessage;
                 
                if (username.Error == null)
                {
                    ShowProgressBar(this);
                    RunThread();

                }
                    else
                    {
                        // Repeats the message just placed on the field as a toast, so the user
                        // sees it even without focusing the field.
                        ShowToast(username.Error, true, this);
                    }
            };   
           
        }

        protected void RunThread()
        {
            new Thread(new ThreadStart(delegate()
            {
                ServiceResult result = AccountManager.ForgotPassword(username.Text, this.Resources.GetText(Resource.String.fp_remindme));
                    // Success touches views and the progress indicator, so it has to run on the UI
                    // thread rather than on this worker.
                    RunOnUiThread(() => Success(result));
                
            })).Start();
        }

        protected void Success(ServiceResult result)
        {
            if (result.ErrorCode == 0)
            {
                ShowToast(this.Resources.GetText(Resource.String.fp_sent), false, this);
                var intent = new Intent(this, typeof(LoginScreen));
                this.StartActivity(intent);
            }
            else
            {
                ShowToast(result.ErrorMessage, true, this);
            }
            // Reached on both branches, closing the progress opened by the click handler.
            progress.Hide();
        }
    }
}
