/*
 * Lets a user register for reloads. It loads payment methods on a worker thread and shows each one
 * as a selectable image. On submit it checks the chosen method, the PIN and the terms checkbox,
 * then calls the registration service on another worker thread. On success the form is hidden and
 * a WebView opens the returned redirect URL. When that page leads to a URL whose path contains
 * /UpdateRegisterOrder, the nested web view client removes the WebView, restores the form, sends
 * the query's order id to the update service and opens the tab bar on the reload tab.
 * selectedPaymentMethod and paymentMethods are the state shared between the image click handlers
 * and the submit handler, and each background result returns through RunOnUiThread before any view
 * is touched.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Threading;
using ZenveLin.Android.Helpers;
using ZenveLin.Business.AdministrationService;
using Android.Content;
using Android.Net;
using Android.Webkit;
using ZenveLin.Business.Managers;
using System.Web;
using Android.Graphics;

namespace ZenveLin.Android.Screens
{
    /// <summary>
    /// Because orientation and screen size are listed, Android does not recreate the activity on
    /// rotation. The added WebView, the loaded method images and the selection stay in place
    /// instead of OnCreate running again.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
	public class ReloadRegisterScreen : BaseScreen
	{
        #region Controls

        protected Button submitOrder;
        protected Spinner reloadValue;
        protected Spinner reloadMethod;
        protected WebView webView;
        protected Button conditionsButton;

        #endregion

        #region Variables

        /// <summary>
        /// The nested PaymentWebViewClient reaches these through the screen it is made for.
        /// </summary>
        protected LinearLayout layout = null;
        /// <summary>
        /// The form and layout are swapped: Success hides the form and shows layout with the
        /// WebView, and the web view client reverses that when the payment page redirects back.
        /// </summary>
        protected LinearLayout formLayout = null;
        /// <summary>
        /// Set to this at the start of OnCreate; the numeric PIN message and the nested client read
        /// resources through it.
        /// </summary>
        protected Context context = null;
        protected bool allowCustomAmount;
        protected decimal[] Products;
        /// <summary>
        /// The selection is stored as a payment method name, not an id. On submit it is mapped back
        /// to an id by matching against paymentMethods, the list loaded for the method images.
        /// </summary>
        protected static string selectedPaymentMethod;
        /// <summary>
        /// Starts as an empty list, so the submit loop finds no match and leaves the id at 0 until
        /// SuccessPaymentMethod replaces it with a non-null service result.
        /// </summary>
        protected List<PaymentMethod> paymentMethods = new List<PaymentMethod>();

        #endregion

        #region Events

        protected override void OnCreate(Bundle bundle)
        {
            context = this;
            base.OnCreate(bundle);

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.ReloadRegisterScreen);
            layout = FindViewById<LinearLayout>(Resource.Id.containerLayout);
            formLayout = FindViewById<LinearLayout>(Resource.Id.FormLayout);
            // Stays hidden until a registration succeeds; Success makes it visible and adds the
            // WebView into it.
            layout.Visibility = ViewStates.Gone;

            submitOrder = FindViewById<Button>(Resource.Id.registerOrderButton);
            submitOrder.SetBackgroundResource(Resource.Drawable.RedButton);
            submitOrder.SetTextColor(Color.White);

            conditionsButton = FindViewById<Button>(Resource.Id.agbButton);
            conditionsButton.SetBackgroundResource(Resource.Drawable.arrow);

            //Get the ERP Payment Methods and add them to the Spinner
            AddItemsToReloadMethodSpinner();

            CheckBox check = FindViewById<CheckBox>(Resource.Id.checkBox);

            conditionsButton.Click +=
                delegate
                {
                    //View the 'Terms and Conditions'
                    Intent intent = new Intent(Intent.ActionView,
                            global::Android.Net.Uri.Parse(Resources.GetText(Resource.String.termsOfUseURL)));
                    StartActivity(intent);
                };

            // The checkbox error follows its state: it is set when the box is unchecked and
            // cleared when it is checked. Submit sets the same error if the terms were never
            // ticked.
            check.CheckedChange += delegate(object sender, CheckBox.CheckedChangeEventArgs e)
            {
                // Are the terms of use accepted?
                if (check.Checked)
                {
                    check.Error = null;
                }
                else
                {
                    check.Error = Resources.GetText(Resource.String.termsOfUseNotAccepted);
                }
            };

            // Submit maps the selected name back to an id and validates the inputs, and only then
            // starts the registration thread.
            submitOrder.Click += delegate
            {
                //Check methods
                List<PaymentMethod> payMethods = paymentMethods;
                int paymentMethodId = 0;
                //Loop trough payment methods to check which one was selected

                EditText pinCodeResult = FindViewById<EditText>(Resource.Id.PinCodeResult);

                // There is no break here, so if two methods share the selected name, the last
                // one's id wins; with no match paymentMethodId stays 0.
                foreach (PaymentMethod payMethod in payMethods)
                {
                    if (payMethod.Name == selectedPaymentMethod)
                    {
                        paymentMethodId = payMethod.Id;
                    }
                }

                // All four checks run every time, but the else-if chain below reports only the
                // first failure, in this order: method, PIN present, PIN length, PIN numeric. For
                // example, an empty PIN yields only the no-pincode message, not the length or
                // numeric ones.
                ValidationResult isPaymentMethodSelected = Validation.NotEmptyCheck(selectedPaymentMethod, this);
                ValidationResult isPincodeElected = Validation.NotEmptyCheck(pinCodeResult.Text, this);
                ValidationResult checkvalidationPinLength = Validation.CheckPinLength(pinCodeResult.Text, this);
                ValidationResult isPincodeNumericValidation = Validation.IsNumericCheck(pinCodeResult.Text, this);

                string errorMessage = "";

                if (!isPaymentMethodSelected.Result)
                {
                    errorMessage += Resources.GetText(Resource.String.noPaymentMethodSelected);
                }
                else if (!isPincodeElected.Result)
                {
                    errorMessage += Resources.GetText(Resource.String.noPincodeFilledIn);
                }
                else if (!checkvalidationPinLength.Result)
                {
                    errorMessage += Resources.GetText(Resource.String.pincodeNotEnoughDigits);
                }
                else if (!isPincodeNumericValidation.Result)
                {
                    errorMessage += string.Format(context.Resources.GetText(Resource.String.pincodeNotNumeric),
                       context.Resources.GetText(Resource.String.regfield_reload_pincode));
                }

                if (string.IsNullOrEmpty(errorMessage))
                {
                    // The terms are checked only after the field checks pass, so the terms message
                    // appears only when nothing else is wrong.
                    if (check.Checked)
                    {
                        // The progress bar stays up until Success hides it on the UI thread.
                        ShowProgressBar(this);
                        RunThread(paymentMethodId, pinCodeResult.Text);
                    }
                    else
                    {
                        check.Error = Resources.GetText(Resource.String.termsOfUseNotAccepted);
                        ShowToast(Resources.GetText(Resource.String.termsOfUseNotAccepted), true, this);
                    }
                    return;
                }

                //Show Error
                ShowToast(errorMessage, true, this);
                return;
            };
        }

        #endregion

        #region Activity Events

        protected override void OnResume()
        {
            base.OnResume();
            // OnResume also runs right after OnCreate, so the stored selection starts empty and
            // must be made again whenever the screen returns; the highlighted image is not reset
            // here.
            selectedPaymentMethod = "";
        }

        #endregion

        #region Threads

        /// <summary>
        /// The service call runs off the UI thread, and its response goes to Success through
        /// RunOnUiThread, because Android views may only be changed on the UI thread.
        /// </summary>
        protected void RunThread(int paymentMethodId, string pincode)
        {
            Thread thread = new Thread(() =>
            {
                // The method id is sent as a string; it is 0 if the stored name matched no loaded
                // method.
                RegisterUserToLiquixWithPaymentDetailsResponse response = ReloadManager.RegisterUserToLiquix(paymentMethodId.ToString(), pincode);
                RunOnUiThread(() => Success(response));
            });
            thread.Start();
        }

        protected void Success(RegisterUserToLiquixWithPaymentDetailsResponse response)
        {
            // A nonzero error code only shows the service's message; the form stays visible and
            // the user can submit again.
            if (response.ErrorCode != 0)
            {
                ShowToast(response.ErrorMessage, true, this);
            }
            else
            {
                progress.Hide();
                layout.Visibility = ViewStates.Visible;
                Display display = WindowManager.DefaultDisplay;
                formLayout.Visibility = ViewStates.Gone;
                // A new WebView is created and added on each successful call; the client removes
                // it when the redirect comes back.
                webView = new WebView(this);
                webView.SetMinimumWidth(display.Width);
                webView.SetMinimumHeight(display.Height);
                // Initial scale 1 together with a wide viewport and zoom controls lets a page
                // wider than the screen load zoomed out and then be zoomed in.
                webView.SetInitialScale(1);
                webView.Settings.JavaScriptEnabled = true;
                webView.RequestFocus(FocusSearchDirection.Down);
                webView.Settings.BuiltInZoomControls = true;
                webView.Settings.SetSupportZoom(true);
                webView.Settings.UseWideViewPort = true;
                layout.AddView(webView);
                // The client is set before LoadUrl, so redirects from the first page already pass
                // through ShouldOverrideUrlLoading.
                webView.SetWebViewClient(new PaymentWebViewClient(this));
                webView.LoadUrl(response.RedirectUrl);
            }
            // This line is reached on both branches, so the progress bar shown by submit is hidden
            // whether the call failed or succeeded.
            progress.Hide();
        }

        #endregion

        #region Threads
        /// <summary>
        /// Started from AddItemsToReloadMethodSpinner during OnCreate; the list comes back to
        /// SuccessPaymentMethod on the UI thread.
        /// </summary>
        protected void RunPaymentMethodThread()
        {
            Thread thread = new Thread(() =>
            {
                List<PaymentMethod> payMethods = ReloadManager.GetPaymentMethods(true);
                RunOnUiThread(() => SuccessPaymentMethod(payMethods));
            });
            thread.Start();
        }

        protected void SuccessPaymentMethod(List<PaymentMethod> payMethods)
        {
            LinearLayout methodContainer = FindViewById<LinearLayout>(Resource.Id.methodContainer);

            // When the service returns null, paymentMethods keeps its empty list and no images are
            // added, but the progress bar is still hidden below.
            if (payMethods != null)
            {
                paymentMethods = payMethods;
                foreach (PaymentMethod payMethod in payMethods)
                {
                    ImageView imageView = new ImageView(this);
                    // The view id is set to the method id so the click handler can find each
                    // method's image again with FindViewById(paymentMethod.Id).
                    imageView.Id = payMethod.Id;
                    // Ids 1 to 4 each get their own normal image; any other id gets an ImageView
                    // with no background.
                    switch (payMethod.Id)
	                {
                        case 1:
                            imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.paypal));
                         break;
                        case 2:
                            imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.mastercard));
                            break;
                        case 3:
                            imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.maestro));
                            break;
                        case 4:
                            imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.visa));
                            break;
                        default:
                            break;
                	}
                    
                    methodContainer.AddView(imageView);

                    imageView.Click += delegate
                    {
                        //Check which image was selected.
                        //When found store the variable for later use when loading into the Liquix Webview
                        int PayMethodId = imageView.Id;
                        View view;
                        // Every image is first reset to its normal drawable, and the clicked
                        // method's name is stored. The clicked image alone then gets its active
                        // drawable, so only one shows as selected.
                        foreach (PaymentMethod paymentMethod in payMethods)
                        {
                            view = FindViewById(paymentMethod.Id);

                            if (PayMethodId == paymentMethod.Id)
                            {
                                selectedPaymentMethod = paymentMethod.Name;
                            }

                            switch (paymentMethod.Id)
                            {
                                case 1:
                                    view.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.paypal));
                                    break;
                                case 2:
                                    view.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.mastercard));
                                    break;
                                case 3:
                                    view.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.maestro));
                                    break;
                                case 4:
                                    view.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.visa));
                                    break;
                                default:
                                    break;
                            }
                        }

                        // For example, clicking the image with id 3 resets ids 1, 2 and 4 to
                        // normal above and gives id 3 its active drawable here.
                        switch (imageView.Id)
                        {
                            case 1:
                                imageView.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.paypalActive));
                                break;
                            case 2:
                                imageView.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.mastercardActive));
                                break;
                            case 3:
                                imageView.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.maestroActive));
                                break;
                            case 4:
                                imageView.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.visaActive));
                                break;
                            default:
                                break;
                        }
                    };
                }
            }
            progress.Hide();
        }

        #endregion

        #region Spinners

        /// <summary>
        /// Shows the progress bar and starts loading the payment methods, which appear as images in
        /// methodContainer rather than in a spinner; SuccessPaymentMethod hides the bar again.
        /// </summary>
        public void AddItemsToReloadMethodSpinner()
        {
            ShowProgressBar(this);
            RunPaymentMethodThread();
        }
        #endregion

        /// <summary>
        /// Intercepts each navigation in the payment WebView, and holds the screen so it can swap
        /// its layouts back and start the order update.
        /// </summary>
        private class PaymentWebViewClient : WebViewClient
        {
            private readonly ReloadRegisterScreen context;

            public PaymentWebViewClient(ReloadRegisterScreen context)
            {
                this.context = context;
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // The query is cut off before matching, so only the part before '?' is tested. For
                // example, a path ending /UpdateRegisterOrder?orderId=42 matches and yields
                // orderId "42", while a URL with that text only in its query does not match.
                int queryIndex = url.IndexOf('?');
                var requestUrl = queryIndex >= 0 ? url.Substring(0, queryIndex) : url;
                if (requestUrl.Contains("/UpdateRegisterOrder"))
                {
                    System.Uri uri = new System.Uri(url);
                    // orderId is null when the query has no orderId parameter, and it is passed on
                    // to the update call as is.
                    string orderId = HttpUtility.ParseQueryString(uri.Query).Get("orderId");
                    //remove payment webview and show old layout
                    if (context.layout != null)
                    {
                        // The layouts are those of the screen this client was made for, set in
                        // its OnCreate.
                        context.layout.RemoveView(view);
                    }
                    // Reverses what Success did: hides the payment container and shows the form
                    // again.
                    context.layout.Visibility = ViewStates.Gone;
                    context.formLayout.Visibility = ViewStates.Visible;

                    // The service calls run on a worker thread under the progress bar; the answer
                    // is shown back on the UI thread.
                    context.ShowProgressBar(context);
                    new Thread(() =>
                    {
                        //If the order was updated successfully
                                          
                        Response response = ReloadManager.UpdateRegisterOrder(orderId);
                        // User info is refreshed on the worker thread, and only when the order
                        // update succeeded, before the UI thread is called.
                        if (response.ErrorCode == 0)
                            AccountManager.UpdateUserLiquixInfo();
                        context.RunOnUiThread(() =>
                        {
                            // The service's message is shown on failure; on success it is replaced
                            // by the finished text.
                            string toastMessage = response.ErrorMessage;

                            if (response.ErrorCode == 0)
                            {
                                //Open the Reload tab
                                Intent intent = new Intent(context, typeof(TabBar));
                                toastMessage = context.Resources.GetText(Resource.String.reloadRegisterTabHasbeenFinished);
                                // Passes tabName "reload" to the TabBar activity started here.
                                intent.PutExtra("tabName", "reload");
                                context.StartActivity(intent);
                            }
                   
                            // A custom toast built from CustomToastLayout is shown across the top,
                            // with a check mark image on success and an alert image otherwise.
                            Toast toast = new Toast(context);

                            LayoutInflater inflater = LayoutInflater.From(context);

                            toast.View = inflater.Inflate(Resource.Layout.CustomToastLayout, null);
                            toast.View.FindViewById<TextView>(Resource.Id.toast_text).SetText(toastMessage, TextView.BufferType.Normal);                      
                            toast.View.FindViewById<ImageView>(Resource.Id.toast_image).SetImageResource(response.ErrorCode == 0 ? Resource.Drawable.CheckMark : Resource.Drawable.Alert);
                            toast.SetGravity(GravityFlags.Top | GravityFlags.FillHorizontal, 0, 0);
                            toast.Duration = ToastLength.Long;
                            toast.Show();
                            context.progress.Hide();
                        });
                    }).Start();
                }
                else
                {
                    // Non-matching URLs are loaded explicitly in the same WebView; returning true
                    // below tells the WebView the load was handled, so it does not also navigate
                    // by itself.
                    view.LoadUrl(url);
                }
              
                return true;
            }
        }
	}
}
