/*
 * Redeems a voucher code typed by the user. The submit button shows the progress indicator and
 * starts a worker that passes the field's text to ReloadManager.Redeem and returns the Response to
 * the UI thread. An error code of zero shows the reload message and opens the TabBar activity, and
 * any other code shows the service's error message.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using Android.Views;
using ZenveLin.Business.Exceptions;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.Managers;

namespace ZenveLin.Android.Screens
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@style/Theme.Splash")]
    public class VoucherScreen : BaseScreen
    {
        protected Button submitOrder;
        protected EditText code;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Voucher);
            submitOrder = FindViewById<Button>(Resource.Id.submitOrder);
            code = FindViewById<EditText>(Resource.Id.code);

            //Set bg gray for the button 
            submitOrder.SetBackgroundResource(Resource.Drawable.selector_button);
            submitOrder.SetTextColor(Color.White);

            submitOrder.Click += (sender, e) =>
            {
                ShowProgressBar(this);
                RunThread();
            };
        }

        protected void RunThread()
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate
            {
                // code.Text is read inside the worker, so the value sent is whatever the field
                // holds when the thread runs.
                Response result = ReloadManager.Redeem(code.Text);
                RunOnUiThread(() => Success(result));
            })).Start();
        }

        protected void Success(Response result)
        {
            if (result.ErrorCode == 0)
            {
                ShowToast(Resources.GetText(Resource.String.ReloadMsg), false, this);
                // After a successful redemption, the app moves on to the TabBar screen.
                Intent intent = new Intent(this, typeof(TabBar));
                this.StartActivity(intent);
            }
            else
            {
                // The boolean passed to ShowToast is true on the error branch and false on the
                // success branch.
                ShowToast(result.ErrorMessage, true, this); 
            }
            // The progress dialog is hidden on both branches, after the toast and any navigation.
            progress.Hide();
        }

    }
}
