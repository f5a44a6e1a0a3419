/*
 * Offers account unregistration. The screen shows the unregister text rendered from HTML, a
 * conditions button that opens the conditions_url resource through ACTION_VIEW, and a delete
 * button. Delete shows progress and starts RunDeleteThread. That thread calls
 * ReloadManager.UnregisterAccount and then AccountManager.UpdateUserLiquixInfo, and passes the
 * response to SuccessDeleted on the UI thread.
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
using Android.Text;
using Android.Graphics;

namespace ZenveLin.Android.Screens
{
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ReloadUnRegisterScreen : BaseScreen
    {
        protected Button deleteButton;
        protected Button conditionsButton;
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ReloadUnRegisterScreen);
            string unregistred = this.Resources.GetText(Resource.String.unregister);
            TextView textViewUnregister = FindViewById<TextView>(Resource.Id.TextView_unregister);
            conditionsButton = FindViewById<Button>(Resource.Id.Button_conditions);
            conditionsButton.SetBackgroundResource(Resource.Drawable.buttonemtpy);
            // Html.FromHtml turns markup in the unregister string into styled text instead of
            // showing the tags literally.
            textViewUnregister.SetText(Html.FromHtml(unregistred), TextView.BufferType.Normal);
            deleteButton = FindViewById<Button>(Resource.Id.Button_delete);
            deleteButton.SetBackgroundResource(Resource.Drawable.buttongreen);
            deleteButton.SetTextColor(Color.White);
            deleteButton.Click += (s, ev) =>
            {
                ShowProgressBar(this);
                RunDeleteThread();
            };

            conditionsButton.Click += (s, ev) =>
            {
                // ACTION_VIEW with the parsed URI lets the system pick an app that can open the
                // address.
                Intent browserIntent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(this.Resources.GetText(Resource.String.conditions_url)));
                this.StartActivity(browserIntent);
            };
        }

        protected void RunDeleteThread()
        {
            new Thread(new ThreadStart(delegate()
            {
                ZenveLin.Business.AdministrationService.Response result = ReloadManager.UnregisterAccount();
                // Runs after UnregisterAccount whatever its ErrorCode, and before the UI is told
                // the result, so the update has finished by the time TabBar is started.
                AccountManager.UpdateUserLiquixInfo();
                RunOnUiThread(() => SuccessDeleted(result));
            })).Start();
        }

        protected void SuccessDeleted(ZenveLin.Business.AdministrationService.Response result)
        {
            var message = "";
            // Any nonzero ErrorCode shows the service message as an error toast and keeps the user
            // on this screen.
            if (result.ErrorCode != 0)
            {
                message = result.ErrorMessage;
                ShowToast(message, true, this);
            }
            else
            {
                message = this.Resources.GetText(Resource.String.unregister_success);
                ShowToast(message, false, this);
                var intent = new Intent(this, typeof(TabBar));
                // Passes "reload" under the "tabName" key to TabBar along with the intent.
                intent.PutExtra("tabName", "reload");
                this.StartActivity(intent);
            }
            // Reached on both branches, so the progress shown when delete was pressed is always
            // closed.
            progress.Hide();
        }
    }
}
