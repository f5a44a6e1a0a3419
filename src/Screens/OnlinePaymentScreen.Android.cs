/*
 * Lets the user top up either by online payment or by PIN. OnCreate fills the amount and type
 * spinners and wires the submit button. Submit checks the amount and the payment choice, converts
 * the amount to hundredths, and sends the reload through RunOneShotThread. SuccessOneShot then
 * either opens the returned issuer page in a web view, or, for a PIN reload, checks the order
 * through RunOrderThread; PaymentWebViewClient catches the page's /UpdateOrder redirect and checks
 * the order itself. A card tap stores the method's name in the static selectedPaymentMethod, which
 * submit maps back to an id through paymentMethods. Each remote call runs on a new Thread and
 * hands its result back with RunOnUiThread.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.Managers;
using ZenveLin.Android.Helpers;
using MWC.DAL;
using System.Web;
using System.Collections.Generic;
using System.Linq;

namespace ZenveLin.Android.Screens
{
    /// <summary>
    /// ConfigurationChanges keeps the activity alive on rotation or keyboard change, so an open
    /// payment page and the fields below survive; OnCreate does not rerun.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges=global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OnlinePaymentScreen : BaseScreen
    {
        protected Button submitOrder;
        /// <summary>
        /// These are read from PaymentWebViewClient through the screen it is made for. OnCreate
        /// must have run before the web view navigates.
        /// </summary>
        protected LinearLayout layout = null;
        protected LinearLayout formLayout = null;
        protected ProgressDialog customProgress;
        protected Spinner reloadValue;
        protected Spinner reloadType;
        protected Context context = null;
        protected WebView webView;
        protected EditText customValue;

        protected bool allowCustomAmount;
        /// <summary>
        /// Package amounts from GetActivePackage, in the order they follow the placeholder entry in
        /// the amount spinner.
        /// </summary>
        protected decimal[] Products;
        /// <summary>
        /// Set by submit only when the placeholder amount is still chosen, and reset to false at
        /// the start of each submit.
        /// </summary>
        protected bool amountError;

        /// <summary>
        /// Name of the tapped card, or empty when none is chosen. Being static, it is shared by
        /// every instance of the screen. OnResume and a switch to the PIN type clear it.
        /// </summary>
        protected static string selectedPaymentMethod;
        /// <summary>
        /// The methods loaded for the card images; submit looks the chosen name up here.
        /// </summary>
        protected List<PaymentMethod> paymentMethods = new List<PaymentMethod>();

        /// <summary>
        /// Keeps payment-page navigation inside the web view and catches the /UpdateOrder return
        /// address, reading its orderId query value to check the order.
        /// </summary>
        private class PaymentWebViewClient : WebViewClient
        {
            private readonly OnlinePaymentScreen context;

            public PaymentWebViewClient(OnlinePaymentScreen context)
            {
                this.context = context;
            }

            /// <summary>
            /// Returns true for every URL, so navigation never leaves this web view; URLs that do
            /// not match are loaded with LoadUrl on the same view.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // Only the part before the first '?' is tested, so /UpdateOrder inside a query
                // value cannot match. A URL with no '?' leaves this empty and is loaded normally.
                string testURI = "";
                if (url.Contains("?"))
                {
                    testURI = url.Substring(0, url.IndexOf('?'));
                }
                if (testURI.Contains("/UpdateOrder"))
                {
                    context.customProgress.Show();
                    Uri reciveUrl = new Uri(url);
                    // For example, .../UpdateOrder?orderId=42 yields "42"; a missing key gives
                    // null from NameValueCollection.Get.
                    string orderId = HttpUtility.ParseQueryString(reciveUrl.Query).Get("orderId");
                    if (context.layout != null)
                    {
                        // Removing the web view and swapping visibility returns the user to the
                        // order form before the order status is known.
                        context.layout.RemoveView(view);
                    }

                    context.layout.Visibility = ViewStates.Gone;
                    context.formLayout.Visibility = ViewStates.Visible;

                    // The order status call runs on a worker thread while the progress dialog
                    // shows; its answer is handled back on the UI thread.
                    new Thread(() =>
                    {
                        LiquixOrderStatusResponse orderResult = ReloadManager.UpdateOrder(orderId);
                        context.RunOnUiThread(() =>
                        {
                            context.customProgress.Hide();
                            string message = orderResult.ErrorMessage;
                            // ErrorCode 0 means success, and TabBar is started. The toast is shown
                            // in both cases, with the okay or the fail icon and the server's
                            // message.
                            if (orderResult.ErrorCode == 0)
                            {
                                Intent intent = new Intent(context, typeof(TabBar));
                                context.StartActivity(intent);
                            }

                            Toast messageToast = new Toast(context);
                            LayoutInflater inflater = LayoutInflater.From(context);
                            messageToast.View = inflater.Inflate(Resource.Layout.MessageToast, null);
                            messageToast.View.FindViewById<TextView>(Resource.Id.ToastMessage).SetText(message, TextView.BufferType.Normal);
                            messageToast.View.FindViewById<ImageView>(Resource.Id.iconMessageToast).SetImageResource((orderResult.ErrorCode == 0) ? Resource.Drawable.okay : Resource.Drawable.fail);
                            messageToast.SetGravity(GravityFlags.Top | GravityFlags.FillHorizontal, 0, 0);
                            messageToast.Duration = ToastLength.Long;
                            messageToast.Show();
                        });
                    }).Start();
                }
                else
                {
                    view.LoadUrl(url);
                }
                return true;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // Hides customProgress once any page has finished loading.
                context.customProgress.Hide();
            }
        }

        /// <summary>
        /// Builds the form: finds the views, fills both spinners, preselects PIN when the account
        /// has a device added, and attaches the type, submit and amount handlers.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // Set before any handler runs; SuccessOrder and the web view client start activities
            // through it.
            context = this;
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Payment);
            layout = FindViewById<LinearLayout>(Resource.Id.Layout);
            formLayout = FindViewById<LinearLayout>(Resource.Id.formLayout);
            // The web view container stays hidden until SuccessOneShot opens a payment page.
            layout.Visibility = ViewStates.Gone;
            submitOrder = FindViewById<Button>(Resource.Id.submitOrder);
            submitOrder.SetBackgroundResource(Resource.Drawable.orange_button_selector);
            submitOrder.SetTextColor(Color.White);
            customProgress = new ProgressDialog(this);
            customProgress.SetTitle(Resources.GetText(Resource.String.textLoading));
            customProgress.SetMessage(Resources.GetText(Resource.String.textLoading));
            customValue = FindViewById<EditText>(Resource.Id.customValue);
            customValue.Visibility = ViewStates.Gone;
            reloadValue = FindViewById<Spinner>(Resource.Id.reloadValue);
            reloadType = FindViewById<Spinner>(Resource.Id.reloadType);

            // Order matters. Index 0 is the online label and index 1 the PIN label, which
            // SetSelection(1) below relies on.
            var adapterOptions = new List<string>();
            adapterOptions.Add(Resources.GetText(Resource.String.onlineLabel));
            adapterOptions.Add(Resources.GetText(Resource.String.pinLabel));
            var adapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleSpinnerItem, adapterOptions.ToArray());
            adapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);
            reloadType.Adapter = adapter;

            // Fetches the packages on the UI thread, so the amount spinner is filled before
            // OnCreate returns.
            AddItemsToReloadValueSpinner();

            TextView registration = FindViewById<TextView>(Resource.Id.register);
            // The register view may be absent from the layout; then no handler is attached.
            if (registration != null)
            {
                registration.SetBackgroundResource(Resource.Drawable.register_button_selector);
                registration.Click += delegate
                {
                    Intent intent = new Intent(this, typeof(ReloadRegisterScreen));
                    this.StartActivity(intent);
                };
            }

            // Reads the account stored under the userId cookie; if a device is already added, PIN
            // becomes the selected type.
            if (DataManager.GetAccount(Business.BL.CookieManager.GetCookieValue("userId")).DeviceAdded)
            {
                reloadType.SetSelection(1);
            }

            reloadType.ItemSelected += delegate
            {
                
                // The type is matched by its display text, so the check follows the current
                // language's strings. Choosing PIN clears the card choice. Choosing online clears
                // the PIN box and reloads the card images.
                if (reloadType.SelectedItem.ToString() == Resources.GetText(Resource.String.pinLabel))
                {
                    LinearLayout methodLayout = FindViewById<LinearLayout>(Resource.Id.methodLayout);
                    LinearLayout pinLayout = FindViewById<LinearLayout>(Resource.Id.pinLayout);
                    methodLayout.Visibility = ViewStates.Gone;
                    pinLayout.Visibility = ViewStates.Visible;
                    AddItemsToPinSpinner();
                    selectedPaymentMethod = "";
                }
                else
                {
                    LinearLayout methodLayout = FindViewById<LinearLayout>(Resource.Id.methodLayout);
                    LinearLayout pinLayout = FindViewById<LinearLayout>(Resource.Id.pinLayout);
                    methodLayout.Visibility = ViewStates.Visible;
                    pinLayout.Visibility = ViewStates.Gone;
                    EditText pinBox = FindViewById<EditText>(Resource.Id.pinTextBox);
                    pinBox.Text = "";
                    AddItemsToReloadMethodSpinner();
                }
                
            };

            submitOrder.Click += delegate
            {
                // The spinner text is one of three things: the placeholder, a package amount, or
                // the custom label.
                string value = reloadValue.SelectedItem.ToString();

                // Stays 0 when no card name matches, as on the PIN path where
                // selectedPaymentMethod is empty. If several methods share a name, the last match
                // wins.
                int paymentMethodId = 0;
                EditText pinBox = FindViewById<EditText>(Resource.Id.pinTextBox);
                foreach (PaymentMethod paymentMethod in paymentMethods)
                {
                    if (paymentMethod.Name == selectedPaymentMethod)
                    {
                        paymentMethodId = paymentMethod.Id;
                    }
                }

                amountError = false;
                if (reloadType.SelectedItem.ToString() == Resources.GetText(Resource.String.pinLabel))
                {
                    // The PIN box must be non-empty only when the PIN type is selected.
                    ValidationResult isRequiredValidation = Validation.NotEmptyCheck(pinBox.Text, this);
                    if (!isRequiredValidation.Result)
                    {
                        pinBox.Error = isRequiredValidation.ErrorMessage;
                    }
                    else
                    {
                        pinBox.Error = null;
                    }
                }

                int paymentValue = 0;

                // True when a card has been chosen or the PIN type is selected. When false, an
                // online submit with no card stops with noPayMethodLabel.
                bool pinValidation = Validation.NotEmptyCheck(selectedPaymentMethod, this).Result || reloadType.SelectedItem.ToString() == Resources.GetText(Resource.String.pinLabel);

                // Labels are compared case-insensitively through ToLower.
                if (value.ToLower() == Resources.GetText(Resource.String.customValueLabel).ToLower())
                {
                    ValidationResult numericValidation = Validation.IsNumericCheck(customValue.Text, this);
                    customValue.Error = !numericValidation.Result ? numericValidation.ErrorMessage : null;

                    if (customValue.Error == null)
                    {
                        // Both checks run on the parsed text. When both fail, the rounding message
                        // is shown rather than the 1 to 200 range message.
                        ValidationResult roundedNumberValidation = Validation.RoundedNumberCheck(Resources.GetText(Resource.String.amountLabel), Convert.ToDecimal(customValue.Text), this);
                        ValidationResult minMaxResult = Validation.MinMaxNumberCheck(Convert.ToDecimal(customValue.Text), 1, 200, this);
                        if (!roundedNumberValidation.Result)
                        {
                            customValue.Error = Resources.GetText(Resource.String.customValueRounded);
                        }
                        else if (!minMaxResult.Result)
                        {
                            customValue.Error = minMaxResult.ErrorMessage;
                        }
                        else
                        {
                            customValue.Error = null;
                        }
                        
                        if (customValue.Error == null)
                        {
                            // Amounts are sent in hundredths: "50" becomes 50 × 100 = 5000.
                            // Convert.ToDecimal parses with the current culture.
                            paymentValue = Convert.ToInt32(Math.Round(Convert.ToDecimal(customValue.Text), 0) * 100);
                        }
                    }
                }
                else if (value.ToLower() != Resources.GetText(Resource.String.insertValueLabel).ToLower())
                {
                    customValue.Error = null;
                    // A package entry such as "12.50" becomes 1250.
                    paymentValue = Convert.ToInt32(Convert.ToDecimal(reloadValue.SelectedItem.ToString()) * 100);
                }
                else
                {
                    customValue.Error = null;
                    // The placeholder is still selected, so there is no amount and submit shows
                    // noValueLabel.
                    amountError = true;
                }

                // The request is sent only when all of these hold: an amount was picked, a card or
                // the PIN type is set, and neither the PIN box nor the custom field has an error.
                // A custom-field error shows only on the field, with no toast.
                if (!amountError)
                {
                    if (pinValidation && pinBox.Error == null)
                    {
                        if (customValue.Error == null)
                        { 
                            ShowProgressBar(this);
                            RunOneShotThread(paymentMethodId, paymentValue, pinBox.Text);
                        }
                    }
                    else
                    {
                        ShowToast(Resources.GetText(Resource.String.noPayMethodLabel), true, this);
                    }
                }
                else
                {
                    ShowToast(Resources.GetText(Resource.String.noValueLabel), true, this);
                }

            };

            // Shows the custom amount box only while the custom label is selected.
            reloadValue.ItemSelected += delegate
            {
                if (reloadValue.SelectedItem.ToString().ToLower() == Resources.GetText(Resource.String.customValueLabel).ToLower())
                {
                    customValue.Visibility = ViewStates.Visible;
                }
                else
                {
                    customValue.Visibility = ViewStates.Gone;
                }
            };
        }

        /// <summary>
        /// Sends the reload on a new thread and passes the response to SuccessOneShot on the UI
        /// thread, where an empty pin means an online payment.
        /// </summary>
        protected void RunOneShotThread(int paymentMethodId, int value, string pin)
        {
            Thread myOneShotThread = new Thread(() =>
            {
                LiquixOrderResponse oneShotResult = ReloadManager.OneShotReload(paymentMethodId, value, pin);
                RunOnUiThread(() =>
                {
                    SuccessOneShot(oneShotResult, pin);
                });
            });
            myOneShotThread.Start();
        }

        /// <summary>
        /// Picks the next step from the reload response. An error code is shown as a toast. With no
        /// PIN, the issuer URL opens in a new web view. With a PIN, the order is checked through
        /// RunOrderThread.
        /// </summary>
        protected void SuccessOneShot(LiquixOrderResponse result, string pin)
        {
            if (result.ErrorCode != 0)
            {
                ShowToast(result.ErrorMessage, true, this);
                progress.Hide();
            }
            else if (string.IsNullOrEmpty(pin))
            {
                layout.Visibility = ViewStates.Visible;
                Display display = WindowManager.DefaultDisplay;
                formLayout.Visibility = ViewStates.Gone;
                // A new WebView is made for each payment and added to layout; PaymentWebViewClient
                // removes it again on the /UpdateOrder redirect.
                webView = new WebView(this);
                webView.SetMinimumWidth(display.Width);
                webView.SetMinimumHeight(display.Height);
                // Scale 1 with a wide viewport starts the page zoomed out; the built-in zoom
                // controls let the user enlarge it.
                webView.SetInitialScale(1);
                webView.Settings.JavaScriptEnabled = true;
                webView.RequestFocus(FocusSearchDirection.Down);
                webView.Settings.BuiltInZoomControls = true;
                webView.Settings.SetSupportZoom(true);
                webView.Settings.UseWideViewPort = true;
                layout.AddView(webView);
                // The client is set before LoadUrl, so redirects from the first page are already
                // caught.
                webView.SetWebViewClient(new PaymentWebViewClient(this));
                webView.LoadUrl(result.Order.issuerUrl);
                progress.Hide();
            }
            else
            {
                // Order.id is read only on the success path, where ErrorCode is 0.
                RunOrderThread(result.Order.id);
            }
            progress.Hide();
        }

        /// <summary>
        /// Checks the order on a new thread and passes the status to SuccessOrder on the UI thread.
        /// </summary>
        protected void RunOrderThread(string orderId)
        {
            Thread myOrderThread = new Thread(() =>
            {
                LiquixOrderStatusResponse orderResult = ReloadManager.UpdateOrder(orderId);
                RunOnUiThread(() =>
                {
                    SuccessOrder(orderResult);
                });
            });
            myOrderThread.Start();
        }

        /// <summary>
        /// On ErrorCode 0, shows the success text and opens TabBar; otherwise shows the server's
        /// error message.
        /// </summary>
        protected void SuccessOrder(LiquixOrderStatusResponse result)
        {
            if (result.ErrorCode == 0)
            {
                ShowToast(Resources.GetText(Resource.String.topupSuccsess), false, this);
                Intent intent = new Intent(context, typeof(TabBar));
                context.StartActivity(intent);
            }
            else
            {
                ShowToast(result.ErrorMessage, true, this);
            }
            progress.Hide();
        }

        /// <summary>
        /// Fetches the payment methods on a new thread and hands the list to SuccessPaymentMethod
        /// on the UI thread; AddItemsToReloadMethodSpinner starts it after showing the progress
        /// bar.
        /// </summary>
        protected void RunPaymentMethodThread()
        {

            Thread myPaymentMethodThread = new Thread(() =>
            {
                List<PaymentMethod> payMethods = ReloadManager.GetPaymentMethods(false);
                RunOnUiThread(() =>
                {
                    SuccessPaymentMethod(payMethods);
                });
            });
            myPaymentMethodThread.Start();
        }

        /// <summary>
        /// Adds one tappable image per method to methodLayout, using the method's Id as the view
        /// id. Ids 1 to 4 get a card-brand drawable, and other ids get none. A null list keeps the
        /// previous paymentMethods and adds nothing.
        /// </summary>
        protected void SuccessPaymentMethod(List<PaymentMethod> payMethods)
        {
            LinearLayout methodLayout = FindViewById<LinearLayout>(Resource.Id.methodLayout);
            if (payMethods != null)
            {
                paymentMethods = payMethods;
                foreach (PaymentMethod payMethod in payMethods)
                {
                    var imageView = new ImageView(this);
                    imageView.Id = payMethod.Id;
                    switch (payMethod.Id)
                    {
                        case 1:
                            imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.visa_button_selector));
                            break;
                        case 2:
                            imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.mastercard_button_selector));
                            break;
                        case 3:
                            imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.visa_electron_button_selector));
                            break;
                        case 4:
                            imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.maestro_button_selector));
                            break;
                    }
                    methodLayout.AddView(imageView);
                    // A tap first resets every card to its normal selector and stores the tapped
                    // method's name for submit. It then switches the tapped image to its selection
                    // drawable. FindViewById finds each card through the view ids set above.
                    imageView.Click += delegate
                    {
                        int id = imageView.Id;
                        foreach (PaymentMethod method in payMethods)
                        {
                            var methodView = FindViewById(method.Id);
                            if (id == method.Id)
                            {
                                selectedPaymentMethod = method.Name;
                            }
                            switch (method.Id)
                            {
                                case 1:
                                    methodView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.visa_button_selector));
                                    break;
                                case 2:
                                    methodView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.mastercard_button_selector));
                                    break;
                                case 3:
                                    methodView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.visa_electron_button_selector));
                                    break;
                                case 4:
                                    methodView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.maestro_button_selector));
                                    break;
                            }
                        }
                        switch (imageView.Id)
                        {
                            case 1:
                                imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.visa_button_selection));
                                break;
                            case 2:
                                imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.mastercard_button_selection));
                                break;
                            case 3:
                                imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.visa_electron_button_selection));
                                break;
                            case 4:
                                imageView.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.maestro_button_selection));
                                break;
                        }
                    };
                }
            }
            progress.Hide();
        }

        /// <summary>
        /// Clears the card choice each time the screen comes to the front, because the static field
        /// outlives any one activity.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            selectedPaymentMethod = "";
        }

        /// <summary>
        /// Fills the amount spinner with the placeholder, then the package amounts, then the custom
        /// label when free top-up is allowed or there are no packages. For example, packages 10 and
        /// 25 with free top-up give [placeholder, "10", "25", custom]. A non-zero ErrorCode leaves
        /// the spinner unchanged.
        /// </summary>
        public void AddItemsToReloadValueSpinner()
        {
            reloadValue = FindViewById<Spinner>(Resource.Id.reloadValue);

            ActivePackageResponse result = ReloadManager.GetActivePackage();
            if (result.ErrorCode == 0)
            {
                Products = result.ActivePackages;
                var adapterOptions = new List<string>();
                adapterOptions.Add(Resources.GetText(Resource.String.insertValueLabel));
                foreach (decimal product in Products)
                {
                    // decimal.ToString keeps the scale, so 10.00m shows as "10.00"; submit parses
                    // this text back into a number.
                    adapterOptions.Add(product.ToString());
                }
                if (result.AllowFreeTopUpValue  || Products.Length == 0)
                {
                    adapterOptions.Add(Resources.GetText(Resource.String.customValueLabel));
                }
                var adapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleSpinnerItem, adapterOptions.ToArray());
                adapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);
                reloadValue.Adapter = adapter;
            }
        }

        /// <summary>
        /// Clears the card images and loads them again, showing the progress bar until
        /// SuccessPaymentMethod hides it. The viewer layout becomes Invisible and keeps its space,
        /// while the PIN layout is removed.
        /// </summary>
        public void AddItemsToReloadMethodSpinner()
        {
            LinearLayout methodLayout = FindViewById<LinearLayout>(Resource.Id.methodLayout);
            methodLayout.RemoveAllViewsInLayout();
            methodLayout.Visibility = ViewStates.Visible;
            ShowProgressBar(this);
            RunPaymentMethodThread();
            LinearLayout pinLayout = FindViewById<LinearLayout>(Resource.Id.pinLayout);
            pinLayout.Visibility = ViewStates.Gone;
            LinearLayout viewerLayout = FindViewById<LinearLayout>(Resource.Id.viewerLayout);
            viewerLayout.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Shows the PIN entry only when the account has a device added; otherwise the viewer
        /// layout is shown in its place.
        /// </summary>
        public void AddItemsToPinSpinner()
        {
            LinearLayout methodLayout = FindViewById<LinearLayout>(Resource.Id.methodLayout);
            methodLayout.Visibility = ViewStates.Gone;
            if (DataManager.GetAccount(Business.BL.CookieManager.GetCookieValue("userId")).DeviceAdded)
            {
                LinearLayout viewerLayout = FindViewById<LinearLayout>(Resource.Id.viewerLayout);
                viewerLayout.Visibility = ViewStates.Gone;
                LinearLayout pinLayout = FindViewById<LinearLayout>(Resource.Id.pinLayout);
                pinLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                LinearLayout pinLayout = FindViewById<LinearLayout>(Resource.Id.pinLayout);
                pinLayout.Visibility = ViewStates.Gone;
                LinearLayout viewerLayout = FindViewById<LinearLayout>(Resource.Id.viewerLayout);
                viewerLayout.Visibility = ViewStates.Visible;
            }
        }
    }
}
