/*
 * Lets the user submit an activation code, passed either as the first or as the second argument to
 * AccountManager.Activate depending on a toggle. The switch button flips isSim and relabels the
 * screen. The activate button checks that the input is not empty, shows progress and calls
 * RunThread, which makes the service call off the UI thread and hands the result back to Success
 * on the UI thread. Success moves on to TabBar when ErrorCode is 0 and otherwise shows the error,
 * hiding progress in both cases.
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
    public class ActivateScreen : BaseScreen
    {
        protected Button activateButton;
        protected Button switchButton;
        protected TextView activationCode;
        /// <summary>
        /// Starts false, so until the switch button is pressed the typed code goes in the second
        /// argument of Activate; each press inverts it.
        /// </summary>
        protected bool isSim;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ActivateScreen);

            activateButton = FindViewById<Button>(Resource.Id.Button_activationcode);
            activateButton.SetBackgroundResource(Resource.Drawable.buttongreen);
            activateButton.SetTextColor(Color.White);
            activationCode = FindViewById<TextView>(Resource.Id.Activationcode_input);
            switchButton = FindViewById<Button>(Resource.Id.Button_activatewith);
            switchButton.SetBackgroundResource(Resource.Drawable.buttonemtpy);

            switchButton.Click += (s,ev) =>
            {
                TextView label = FindViewById<TextView>(Resource.Id.Textview_Activationcode);
                // The texts set here describe the mode being entered: going from false to true
                // shows the phone-number texts, and going back restores the login_username label.
                if(!isSim)
                {
                    switchButton.Text = this.Resources.GetText(Resource.String.activate_phonenumber);
                    label.Text = this.Resources.GetText(Resource.String.activate_enterphonenumber);
                    isSim = true;
                }
                else
                {
                    switchButton.Text = this.Resources.GetText(Resource.String.activate_simstate);
                    label.Text = this.Resources.GetText(Resource.String.login_username);
                    isSim = false;
                }
            };

            activateButton.Click += (sender, e) =>
            {
                ValidationResult validateActivationCode = Validation.NotEmptyCheck(activationCode.Text, this);
                // Error is cleared to null on success because the next line reads Error back as
                // the pass/fail flag.
                activationCode.Error = validateActivationCode.Result ? null : validateActivationCode.ErrorMessage;
                 
                if (activationCode.Error == null)
                {
                    ShowProgressBar(this);
                    // isSim is passed by value here, so toggling the switch during the request
                    // does not change which argument this call fills.
                    RunThread(isSim);

                }
                    else
                    {
                        var error = this.Resources.GetText(Resource.String.required_emtpy);
                        ShowToast(error, true, this);
                    }
            };   
           
        }

        protected void RunThread(bool sim)
        {
            // The service call blocks, so it runs on a plain thread, and the views are touched
            // again only through RunOnUiThread.
            new Thread(new ThreadStart(delegate()
            {
                if (sim)
                {
                    ServiceResult result = AccountManager.Activate(activationCode.Text, "");
                    RunOnUiThread(() => Success(result));
                }
                else
                {
                    ServiceResult result = AccountManager.Activate("", activationCode.Text);
                    RunOnUiThread(() => Success(result));

                }
            })).Start();
                
            
        }

        protected void Success(ServiceResult result)
        {
            if (result.ErrorCode == 0)
            {
                var intent = new Intent(this, typeof(TabBar));
                this.StartActivity(intent);
            }
            else
            {
                ShowToast(result.ErrorMessage, true, this);
            }
            // Runs after either branch, so the progress shown at submit is closed whether or not
            // activation worked.
            progress.Hide();
        }
    }
}
