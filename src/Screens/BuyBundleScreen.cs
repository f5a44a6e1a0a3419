/*
 * Lists bundles the user can buy, and lets the user buy or end one through two rounds of
 * confirmation dialogs. On resume, when nothing is loaded yet, a worker thread fetches the
 * bundles, sorts them by recurrence and passes them to a list adapter on the UI thread. Tapping a
 * row opens a dialog whose confirm and terminate buttons each ask a second question. Accepting
 * shows a progress dialog and starts a worker that calls the reload service with the tapped row
 * position. Each worker posts its Response back to the UI thread: an error code of zero shows a
 * success toast, and any other code shows an error toast with the service message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using Android.Views;
using Android.Text;
using ZenveLin.Android.Adapters;
using ZenveLin.Business.Exceptions;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.BL;
using ZenveLin.Business.Managers;
using Bundle = ZenveLin.Business.BL.Bundle;


namespace ZenveLin.Android.Screens
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@style/Theme.Splash")]
    public class BuyBundleScreen : BaseScreen
    {
        protected BuyBundleListAdapter bundleListAdapter;
        protected ListView bundleListView;
        /// <summary>
        /// Sorted bundle list shown in the view; row positions index into it. It stays null or
        /// empty until a load returns entries, and OnResume checks for that.
        /// </summary>
        protected IList<Bundle> bundles;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.BuyBundleTab);
            //Execute code when Bundles screen is created
            progress = new ProgressDialog(this);
            progress.SetTitle("");
            progress.SetMessage(Resources.GetText(Resource.String.ProgressMessage));
            bundleListView = FindViewById<ListView>(Resource.Id.bundleListView);
            if (bundleListView != null)
            {
                // Each tap builds fresh dialogs, and the nested button handlers capture
                // e.Position, so later work acts on the row that was tapped.
                bundleListView.ItemClick += (sender, e) =>
                {
                    //Select an Bundle 
                    AlertDialog.Builder andere = new AlertDialog.Builder(this);
                    AlertDialog.Builder andere1 = new AlertDialog.Builder(this);
                    AlertDialog.Builder terminate = new AlertDialog.Builder(this);
                    // The main dialog is made only from the first builder; its buttons are added
                    // to the created AlertDialog directly.
                    AlertDialog alert = andere.Create();

                    // HTML line breaks in the name become a colon separator, so "Day<br />1 GB" is
                    // shown as "Day: 1 GB".
                    alert.SetMessage(bundles[e.Position].Name.Replace("<br />",": "));
                    // The positive button asks the BundleQuestion before buying, so a purchase
                    // needs two confirmations.
                    alert.SetButton(Resources.GetText(Resource.String.ConfirmButton), delegate
                    {
                        AlertDialog alert1 = andere1.Create();
                        alert1.SetMessage(Resources.GetText(Resource.String.BundleQuestion));
                        alert1.SetButton(Resources.GetText(Resource.String.OkButton), delegate
                        {
                            //Setup the Progress Dialog for the transaction
                            progress = new ProgressDialog(this);
                            progress.SetTitle("");
                            progress.SetMessage(Resources.GetText(Resource.String.ProgressMessage));
                            // A new progress dialog replaces the shared field, so the result
                            // handler hides this one and not an earlier one.
                            progress.Show();
                            RunThread(e.Position);
                        });
                        alert1.SetButton2(Resources.GetText(Resource.String.CancelButton), delegate
                        {
                        });
                        alert1.Show();
                    });
                    // The negative button is the terminate path; it has its own confirmation, like
                    // the buy path, and then calls RunTerminateThread.
                    alert.SetButton2(Resources.GetText(Resource.String.Terminate), delegate
                    {
                        AlertDialog alertTerminate = terminate.Create();
                        alertTerminate.SetMessage(Resources.GetText(Resource.String.TerminateQuestion));
                        alertTerminate.SetButton(Resources.GetText(Resource.String.OkButton), delegate
                        {
                            //Setup the Progress Dialog for the transaction
                            progress = new ProgressDialog(this);
                            progress.SetTitle("");
                            progress.SetMessage(Resources.GetText(Resource.String.ProgressMessage));
                            progress.Show();
                            RunTerminateThread(e.Position);
                        });
                        alertTerminate.SetButton2(Resources.GetText(Resource.String.CancelButton), delegate
                        {
                        });
                        alertTerminate.Show();
                    });

                    // The neutral button only closes the dialog.
                    alert.SetButton3(Resources.GetText(Resource.String.ClouseButton), delegate { });
                    alert.Show();
                    // The button lookup comes after Show because an AlertDialog creates its
                    // buttons only when shown, and GetButton returns null before that.
                    // Non-recurring bundles get the terminate button disabled, so only recurring
                    // ones can be ended.
                    if (bundles[e.Position].BundleRecurrence != BundleRecurrence.Recurring)
                    {
                        alert.GetButton((int)DialogButtonType.Negative).Enabled = false;
                    }
                };
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The screen loads only when it holds no bundles. Returning after a load that gave
            // entries keeps the list and makes no new service call, while a null or empty result
            // leads to another fetch on the next resume.
            if (bundles == null || bundles.Count == 0)
            {
                ShowProgressBar(this);
                RunBundleThread();
            }
        }

        protected void RunThread(int position)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate
            {
                // The service list is re-fetched and sorted by recurrence so that index position
                // picks the same entry as the displayed list; a shorter list, like a failed call,
                // comes back as an error answer.
                WebAvailableBundle bundle = null;
                Response result;
                try
                {
                    // OrderBy is a stable sort, so entries with equal recurrence keep the
                    // service's order. RunBundleThread and RunTerminateThread sort by the same
                    // key.
                    bundle = BundleManager.GetNewServiceBundles().OrderBy(x => x.BundleRecurrence).ToArray()[position];
                    result = ReloadManager.AssignBundle(bundle.Id);
                }
                catch (Exception e) when (e is ServiceException || e is IndexOutOfRangeException)
                {
                    result = new Response { ErrorCode = -1, ErrorMessage = e.Message };
                }
                // bundle stays null if the fetch or index failed. That path always carries
                // ErrorCode -1, so Success never formats the null description.
                RunOnUiThread(() => Success(result, position, bundle?.Description));
            })).Start();
        }

        protected void RunBundleThread()
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate
            {                
                // The field is assigned on the worker thread and handed to the UI callback posted
                // afterwards.
                bundles = BundleManager.GetNewBundles();
                // Sorting is skipped on null, so a failed fetch still reaches SuccessBundle, which
                // hides the progress dialog.
                if (bundles != null) 
                {
                    bundles = bundles.OrderBy(x => x.BundleRecurrence).ToList();
                }

                RunOnUiThread(() => SuccessBundle(bundles));
            })).Start();
        }

        protected void SuccessBundle(IList<Bundle> bundles)
        {
            // A new adapter is built on every load instead of refreshing an existing one.
            bundleListAdapter = new BuyBundleListAdapter(this, bundles);
            bundleListView.Adapter = bundleListAdapter;
            progress.Hide();
        }

        protected void Success(Response result, int position, string bundledescription)
        {
            string toastMessage;
            // Zero means success. Any other code, including the -1 made from caught exceptions,
            // shows the service's error message.
            if (result.ErrorCode == 0)
            {
                // Html.FromHtml turns markup in the description into styled text, which is then
                // inserted into the TransReloadMsg format string.
                toastMessage = string.Format(Resources.GetText(Resource.String.TransReloadMsg), Html.FromHtml(bundledescription));

                SuccessBundles(position, toastMessage);
            }
            else
            {
                progress.Hide();
                string message = result.ErrorMessage;
                Toast toast = new Toast(this);
                LayoutInflater vi = LayoutInflater;
                // The toast uses the CustomToast layout, so its text and icon are set through the
                // toast_text and toast_Image views.
                toast.View = vi.Inflate(Resource.Layout.CustomToast, (ViewGroup)FindViewById(Resource.Id.toast_layout_root));
                TextView text = (TextView)toast.View.FindViewById(Resource.Id.toast_text);
                text.SetText(message, TextView.BufferType.Normal);
                //Image size gets compressed when an image is set in the toast in code
                ImageView image = (ImageView)toast.View.FindViewById(Resource.Id.toast_Image);
                    image.SetImageResource(Resource.Drawable.error);
                // Gravity pins the toast to the top of the screen and stretches it across the full
                // width.
                toast.SetGravity(GravityFlags.Top | GravityFlags.FillHorizontal, 0, 0);
                toast.Duration = ToastLength.Long;
                toast.Show();
            }
        }

        /// <summary>
        /// Success display shared by buying and terminating: it hides the progress dialog and shows
        /// the message with the success icon.
        /// </summary>
        protected void SuccessBundles(int position,string message)
        {
            progress.Hide();
            Toast toast = new Toast(this);
            LayoutInflater vi = LayoutInflater;
            toast.View = vi.Inflate(Resource.Layout.CustomToast, (ViewGroup)FindViewById(Resource.Id.toast_layout_root));
            TextView text = (TextView)toast.View.FindViewById(Resource.Id.toast_text);
            text.SetText(message, TextView.BufferType.Normal);
            //Image size gets compressed when an image is set in the toast in code
            ImageView image = (ImageView)toast.View.FindViewById(Resource.Id.toast_Image);
            image.SetImageResource(Resource.Drawable.success);
            toast.SetGravity(GravityFlags.Top | GravityFlags.FillHorizontal, 0, 0);
            toast.Duration = ToastLength.Long;
            toast.Show();
        }

        protected void RunTerminateThread(int position)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate
            {
                Response result;
                try
                {
                    // This uses the same re-fetch, sort and index as RunThread, so the terminated
                    // Id belongs to the entry at the tapped position in the sorted service list.
                    result =  ReloadManager.TerminateBundle(BundleManager.GetNewServiceBundles().OrderBy(x => x.BundleRecurrence).ToArray()[position].Id);
                }
                catch (Exception e) when (e is ServiceException || e is IndexOutOfRangeException)
                {
                    result = new Response { ErrorCode = -1, ErrorMessage = e.Message };
                }
                RunOnUiThread(() => SuccessTerminate(result, position));
            })).Start();
        }

        /// <summary>
        /// Unlike Success, a successful termination shows fixed text and uses no bundle
        /// description.
        /// </summary>
        protected void SuccessTerminate(Response result, int position)
        {
            string toastMessage;
            if (result.ErrorCode == 0)
            {
                toastMessage = Resources.GetText(Resource.String.TerminateMessage);
                SuccessBundles(position, toastMessage);
            }
            else
            {
                progress.Hide();
                string Message = result.ErrorMessage;
                Toast toast = new Toast(this);
                LayoutInflater vi = LayoutInflater;
                toast.View = vi.Inflate(Resource.Layout.CustomToast, (ViewGroup)FindViewById(Resource.Id.toast_layout_root));
                TextView text = (TextView)toast.View.FindViewById(Resource.Id.toast_text);
                text.SetText(Message, TextView.BufferType.Normal);
                //Image size gets compressed when an image is set in the toast in code
                ImageView image = (ImageView)toast.View.FindViewById(Resource.Id.toast_Image);
                    image.SetImageResource(Resource.Drawable.error);
                toast.SetGravity(GravityFlags.Top | GravityFlags.FillHorizontal, 0, 0);
                toast.Duration = ToastLength.Long;
                toast.Show();
            }
        }
    }
}
