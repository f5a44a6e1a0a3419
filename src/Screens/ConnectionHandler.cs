/*
 * On each received broadcast, checks whether a mobile or Wi-Fi network is connected, stores the
 * answer in IsConnected, and shows a non-cancelable dialog when neither is. The dialog is built on
 * the first broadcast this receiver instance gets and is reused afterwards. Its positive button
 * opens the wireless settings screen, and its negative button sends the current task to the back.
 */
using System;
using Android.App;
using Android.Net;
using Android.Content;

namespace ZenveLin.Android.Screens
{
    [BroadcastReceiver]
    [IntentFilter(new string[] { "android.intent.action.CONFIGURATION_CHANGED" }, Priority = 1000)]
    public class ConnectionHandler : BroadcastReceiver
    {
        public AlertDialog Dialog;
        public bool IsConnected = false;

        public override void OnReceive(Context context, Intent intent)
        {
            if (Dialog == null)
            {
                var builder = new AlertDialog.Builder(context);
                Dialog = builder.Create();
                Dialog.SetCancelable(false);
                Dialog.SetCanceledOnTouchOutside(false);
                Dialog.SetMessage(context.Resources.GetText(Resource.String.internet_connection_message));
                Dialog.SetButton(context.Resources.GetText(Resource.String.internet_connection_positive), (s, ev) =>
                {
                    var intn = new Intent("android.settings.WIRELESS_SETTINGS");
                    context.StartActivity(intn);
                });
                Dialog.SetButton2(context.Resources.GetText(Resource.String.internet_connection_negative), (s, ev) =>
                {
                    // The cast requires the context that received the broadcast to be an Activity.
                    var activity = (Activity)context;
                    activity.MoveTaskToBack(true);
                });
            }
            var connectivityManager = (ConnectivityManager)context.GetSystemService("connectivity");
            var info = connectivityManager.GetNetworkInfo(ConnectivityType.Mobile);
            // Mobile is checked first; a connected mobile network returns early without looking at
            // Wi-Fi.
            if (info != null && info.IsConnected)
            {
                IsConnected = true;
                Dialog.Hide();
                return;
            }
            info = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
            if (info != null && info.IsConnected)
            {
                IsConnected = true;
                Dialog.Hide();
                return;
            }
            // Reached only when neither network type reports connected, including when
            // GetNetworkInfo returns null for both.
            IsConnected = false;
            Dialog.Show();
        }
    }
}
