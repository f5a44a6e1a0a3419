/*
 * Lets a user whose account has a device added set up a scheduled reload: an amount, a frequency
 * (day, week or month) and a day, confirmed with a PIN. OnCreate picks the layout from the stored
 * account and wires the spinners and the save button. OnResume rereads the account and fills the
 * spinners; the amount list comes from a background fetch of active packages. Saving checks the
 * PIN and any custom amount, turns the chosen frequency and day into the codes the reload service
 * takes, and sends them on a worker thread. Results return to the UI thread through RunOnUiThread,
 * which shows a toast and hides the shared progress bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Graphics.Drawables;
using Android.Graphics;
using ZenveLin.Android;
using ZenveLin.Business;
using System.Threading;
using ZenveLin.Android.Helpers;
using AdmService = ZenveLin.Business.AdministrationService;
using System.Web;

namespace ZenveLin.Android.Screens
{
    /// <summary>
    /// Listing these changes keeps Android from recreating the activity on rotation, keyboard or
    /// screen size changes, so OnCreate does not run again and the wired handlers and filled
    /// spinners stay in place.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenLayout | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class ReloadScheduledScreen : BaseScreen
    {
        protected Button saveButton;
        protected Button deleteButton;

        /// <summary>
        /// Amount choices: the placeholder first, then the package amounts, then a custom entry if
        /// SuccessValue allows one.
        /// </summary>
        protected Spinner reloadValue;
        /// <summary>
        /// Holds day, week and month in that order, as set by AddItemsToReloadFrequenceSpinner; its
        /// selection decides what reloadDay lists.
        /// </summary>
        protected Spinner reloadFrequentie;
        /// <summary>
        /// Lists weekday names from Sunday to Saturday or the numbers 1 to 28, so a position plus
        /// one is the day code that is sent and stored.
        /// </summary>
        protected Spinner reloadDay;
        /// <summary>
        /// Shown only while the custom amount is chosen; OnCreate prefills it from the saved
        /// amount.
        /// </summary>
        protected EditText customValue;
        /// <summary>
        /// Package amounts from the last successful active package fetch, in the order they follow
        /// the placeholder in reloadValue.
        /// </summary>
        protected decimal[] Products;

        protected Context context;
        protected AbsoluteLayout layout;
        protected ZenveLin.Business.BL.AccountInformation account;
        protected override void OnCreate(Bundle bundle)
        {
            // An instance field: it lives no longer than this screen.
            context = this;

            base.OnCreate(bundle);
            // The account is looked up by the user id kept in the cookie store, and its
            // DeviceAdded flag picks which of the two layouts is shown.
            account = MWC.DAL.DataManager.GetAccount(ZenveLin.Business.BL.CookieManager.GetCookieValue("userId"));
            if (account.DeviceAdded)
            {
                SetContentView(Resource.Layout.ReloadScheduled);
                saveButton = FindViewById<Button>(Resource.Id.saveScheduled);
                customValue = FindViewById<EditText>(Resource.Id.customValue);
                customValue.Visibility = ViewStates.Gone;
                if (account.ReloadAmountInCents != null)
                {
                    // The saved amount is kept in cents and shown in whole units in the custom
                    // field, which stays hidden until the custom choice is made.
                    customValue.Text = "" + account.ReloadAmountInCents / 100;
                }
                reloadValue = FindViewById<Spinner>(Resource.Id.reloadValueScheduled);
                saveButton.SetBackgroundResource(Resource.Drawable.generalButtonLime);
                saveButton.SetTextColor(Color.White);
                // Everything is checked before any request. The PIN error and the custom amount
                // error must both end up null; otherwise nothing is sent and the errors show on
                // their fields.
                saveButton.Click += (sender, e) =>
                {
                    String frequency = reloadFrequentie.SelectedItem.ToString();
                    var pin = FindViewById<EditText>(Resource.Id.pinScheduled);
                    string selectedValue = reloadValue.SelectedItem.ToString();
                    decimal value = 0;
                    // All three PIN checks run up front, but only the first one that fails, in the
                    // order empty, numeric, length, sets the error shown.
                    ValidationResult notEmptyResult = Validation.NotEmptyCheck(pin.Text, this);
                    ValidationResult isNumericResult = Validation.IsNumericCheck(pin.Text, this);
                    ValidationResult pinLengthResult = Validation.CheckPinLength(pin.Text, this);

                    if (!notEmptyResult.Result)
                    {
                        pin.Error = notEmptyResult.ErrorMessage;
                    }
                    else if (!isNumericResult.Result)
                    {
                        pin.Error = isNumericResult.ErrorMessage;
                    }
                    else if (!pinLengthResult.Result)
                    {
                        pin.Error = pinLengthResult.ErrorMessage;
                    }
                    else
                    {
                        pin.Error = null;
                    }

                    // A listed amount leaves no error of an earlier custom amount behind.
                    customValue.Error = null;
                    // The custom choice is matched against its label without regard to case, in
                    // the same way as the reloadValue ItemSelected handler.
                    if (selectedValue.ToLower() == Resources.GetText(Resource.String.amount_custom).ToLower())
                    {
                        ValidationResult customAmountResult = Validation.IsNumericCheck(customValue.Text, this);
                        customValue.Error = customAmountResult.Result == false ? Resources.GetText(Resource.String.incorrectInput) : null;
                        if (customValue.Error == null)
                        {
                            // These checks run only once the text is known to be numeric, because
                            // Convert.ToDecimal would throw on other text. The amount must pass
                            // the rounding check and lie within 0 to 100.
                            ValidationResult isRoundedResult = Validation.RoundedNumberCheck(Resources.GetText(Resource.String.amount), Convert.ToDecimal(customValue.Text), this);
                            ValidationResult minMaxResult = Validation.MinMaxNumberCheck(Convert.ToDecimal(customValue.Text), 0, 100, this);

                            if (!isRoundedResult.Result)
                            {
                                customValue.Error = Resources.GetText(Resource.String.incorrectInput);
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
                                // The entry is converted to an Int32, so the amount passed on is a
                                // whole number; for example, an entry of 25 stays 25.
                                value = Convert.ToInt32(Math.Round(Convert.ToDecimal(customValue.Text), 2));
                            }
                        }
                    }
                    else if (selectedValue != Resources.GetText(Resource.String.reloadAmountDefault))
                    {
                        // A listed package amount is parsed back from the string SuccessValue
                        // built from it. The placeholder matches neither branch, so value stays 0.
                        value = Convert.ToDecimal(selectedValue);
                    }

                    if (pin.Error == null && customValue.Error == null)
                    {
                        string day = "";
                        // Choosing day sends no day and an empty frequency. Week maps to WEEKLY,
                        // and any other choice, which here is month, maps to MONTHLY.
                        if (reloadFrequentie.SelectedItem.ToString() != Resources.GetText(Resource.String.day))
                        {
                            day = reloadDay.SelectedItem.ToString();
                            frequency = frequency == Resources.GetText(Resource.String.week) ? "WEEKLY" : "MONTHLY";
                        }
                        else
                        {
                            day = "";
                            frequency = "";
                        }
                        // Sunday = 1, monday = 2 ...
                        if (day == Resources.GetText(Resource.String.monday))
                        {
                            day = "2";
                        }
                        else if (day == Resources.GetText(Resource.String.tuesday))
                        {
                            day = "3";
                        }
                        else if (day == Resources.GetText(Resource.String.wednesday))
                        {
                            day = "4";
                        }
                        else if (day == Resources.GetText(Resource.String.thursday))
                        {
                            day = "5";
                        }
                        else if (day == Resources.GetText(Resource.String.friday))
                        {
                            day = "6";
                        }
                        else if (day == Resources.GetText(Resource.String.saturday))
                        {
                            day = "7";
                        }
                        else if (day == Resources.GetText(Resource.String.sunday))
                        {
                            day = "1";
                        }
                        // A monthly day is already a number from 1 to 28 and matches no weekday
                        // name, so it passes through unchanged. An empty frequency means day was
                        // chosen; this is reported with a toast of the day label and nothing is
                        // sent.
                        if (!String.IsNullOrEmpty(frequency))
                        {
                            // Success hides this progress bar once the worker thread reports back.
                            ShowProgressBar(this);
                            RunThread(value, frequency, day, pin);
                        }
                        else
                        {
                            ShowToast(Resources.GetText(Resource.String.day), true, this);
                        }
                    }
                };
                reloadFrequentie = FindViewById<Spinner>(Resource.Id.reloadFrequentieScheduled);
                reloadDay = FindViewById<Spinner>(Resource.Id.reloadDayScheduled);
                String[] items = new String[] { };
                // Rebuilds the day list each time the frequency changes. The items array is shared
                // across calls of this handler, so choosing day keeps the previous list (empty the
                // first time) and only disables the spinner.
                reloadFrequentie.ItemSelected += (sender, e) =>
                {
                    if (reloadFrequentie.SelectedItem.ToString() == (Resources.GetText(Resource.String.day)))
                    {
                        reloadDay.Enabled = false;
                        reloadDay.Clickable = false;
                    }
                    else if (reloadFrequentie.SelectedItem.ToString() == Resources.GetText(Resource.String.month))
                    {
                        var reloadDayText = FindViewById<TextView>(Resource.Id.reloadDayText);
                        reloadDayText.Text = Resources.GetText(Resource.String.monthDay);
                        // Lists days 1 to 28; for example, position 14 holds "15".
                        items = new String[28];
                        for (int i = 0; i < 28; i++)
                        {
                            items[i] = "" + (i + 1);
                        }
                        reloadDay.Enabled = true;
                        reloadDay.Clickable = true;
                    }
                    else
                    {
                        var reloadDayText = FindViewById<TextView>(Resource.Id.reloadDayText);
                        reloadDayText.Text = Resources.GetText(Resource.String.weekDay);
                        // Sunday comes first, so a position plus one matches the day codes used by
                        // the save handler: Monday at position 1 gives code 2.
                        items = new String[] { Resources.GetText(Resource.String.sunday)
                                            , Resources.GetText(Resource.String.monday)
                                            , Resources.GetText(Resource.String.tuesday)
                                            , Resources.GetText(Resource.String.wednesday)
                                            , Resources.GetText(Resource.String.thursday)
                                            , Resources.GetText(Resource.String.friday)
                                            , Resources.GetText(Resource.String.saturday)
                                            };
                        reloadDay.Enabled = true;
                        reloadDay.Clickable = true;
                    }
                    var adapter = new ArrayAdapter<String>(this, global::Android.Resource.Layout.SimpleSpinnerItem, items);
                    adapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    reloadDay.Adapter = adapter;
                    // The saved day is restored only when the chosen frequency is the saved one.
                    // For example, MONTHLY with day 15 selects position 14, "15", while switching
                    // to week leaves the first entry selected.
                    if (account.ReloadDay != null)
                    {
                        if ((account.ReloadFrequency == "WEEKLY" && reloadFrequentie.SelectedItem.ToString() == Resources.GetText(Resource.String.week))
                         || (account.ReloadFrequency == "MONTHLY" && reloadFrequentie.SelectedItem.ToString() == Resources.GetText(Resource.String.month)))
                        {
                            reloadDay.SetSelection(account.ReloadDay.Value - 1);
                        }
                    }
                };
                // Shows the custom field only while the custom choice is selected, so its text is
                // read only in that case.
                reloadValue.ItemSelected += (sender, e) =>
                {
                    if (reloadValue.SelectedItem.ToString().ToLower() == Resources.GetText(Resource.String.amount_custom).ToLower())
                    {
                        customValue.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        customValue.Visibility = ViewStates.Gone;
                    }
                };
            }
            else
            {
                SetContentView(Resource.Layout.ReloadScheduledNotAvailable);
                string schedulednotavailabletext = this.Resources.GetText(Resource.String.scheduledNotAvailableText3);
                var text = FindViewById<TextView>(Resource.Id.scheduledNotAvailableText2);
                // Only the text before the first '<' of the resource string is rendered through
                // Html.FromHtml.
                text.SetText(Html.FromHtml(schedulednotavailabletext.Split('<')[0]), TextView.BufferType.Normal);
                var backButton = FindViewById<TextView>(Resource.Id.backButton);
                backButton.SetBackgroundResource(Resource.Drawable.generalButtonLime);
                backButton.SetTextColor(Color.White);
                backButton.Click += (sender, e) =>
                {
                    // This page shows only for accounts without an added device, and the button
                    // leads to the registration screen.
                    Intent intent = new Intent(this, typeof(ReloadRegisterScreen));
                    StartActivity(intent);
                };
            }
        }
        /// <summary>
        /// Sends the schedule on a new thread so the UI stays responsive; the PIN text is read on
        /// that thread from the field passed in.
        /// </summary>
        protected void RunThread(decimal value, string frequency, string day, EditText pin)
        {
            new Thread(new ThreadStart(() =>
            {
                var result = ZenveLin.Business.Managers.ReloadManager.UpdateDevice(value, frequency, day, pin.Text);
                if (result.ErrorCode == 0)
                {
                    // On success the account info is refreshed before Success runs, so the stored
                    // schedule matches the one just saved.
                    ZenveLin.Business.Managers.AccountManager.UpdateUserLiquixInfo();
                }
                // Success touches views and the progress bar, so it is posted back to the UI
                // thread.
                RunOnUiThread(() => Success(result, value, frequency, day, pin));
            })).Start();
        }

        /// <summary>
        /// The progress bar is hidden on both success and failure. After a successful save
        /// RunThread has refreshed the account info, so the next visit shows the new schedule.
        /// </summary>
        protected void Success(AdmService.Response response, decimal value, string frequency, string day, EditText pin)
        {
            if (response.ErrorCode == 0)
            {
                ShowToast(Resources.GetText(Resource.String.ReloadSucceeded), false, this);
            }
            else
            {
                ShowToast(response.ErrorMessage, true, this);
            }
            progress.Hide();
        }

        /// <summary>
        /// Shows the progress bar that SuccessValue hides, then fetches the packages in the
        /// background.
        /// </summary>
        public void AddItemsToReloadValueSpinner()
        {
            ShowProgressBar(this);
            RunThreadValue();
        }

        /// <summary>
        /// Positions follow the list day, week, month. An account whose frequency is neither WEEKLY
        /// nor MONTHLY keeps position 0, which is day.
        /// </summary>
        public void AddItemsToReloadFrequenceSpinner()
        {
            reloadFrequentie = FindViewById<Spinner>(Resource.Id.reloadFrequentieScheduled);
            var adapter = new ArrayAdapter<String>(this, global::Android.Resource.Layout.SimpleSpinnerItem, new String[] { Resources.GetText(Resource.String.day), Resources.GetText(Resource.String.week), Resources.GetText(Resource.String.month) });
            adapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);
            reloadFrequentie.Adapter = adapter;
            if (account.ReloadFrequency == "WEEKLY")
            {
                reloadFrequentie.SetSelection(1);
            }
            else if (account.ReloadFrequency == "MONTHLY")
            {
                reloadFrequentie.SetSelection(2);
            }
        }

        /// <summary>
        /// Restores the saved day from ReloadDay, which counts from 1; for example, 3 selects
        /// position 2.
        /// </summary>
        public void AddItemsToReloadDaySpinner()
        {
            reloadDay = FindViewById<Spinner>(Resource.Id.reloadDayScheduled);

            if (account != null && !String.IsNullOrEmpty(account.ReloadFrequency))
            {
                if (account.ReloadDay != null)
                {
                    reloadDay.SetSelection(account.ReloadDay.Value - 1);
                }
            }
        }


        /// <summary>
        /// Fetches the active packages off the UI thread and posts the result to SuccessValue.
        /// </summary>
        protected void RunThreadValue()
        {
            new Thread(new ThreadStart(() =>
            {

                var activepackage = ZenveLin.Business.Managers.ReloadManager.GetActivePackage();
                RunOnUiThread(() => SuccessValue(activepackage));
            })).Start();
        }

        /// <summary>
        /// Builds the amount list and selects the saved amount. If the fetch fails, the spinner
        /// keeps its old list and only the progress bar is hidden.
        /// </summary>
        protected void SuccessValue(AdmService.ActivePackageResponse activepackage)
        {
            if (activepackage.ErrorCode == 0)
            {
                Products = activepackage.ActivePackages;
                
                List<String> strList = new List<string>();

                // i runs one ahead of the list index. The placeholder sits at index 0 and i is
                // raised before each compare, so selected ends up as the pack's index plus one,
                // which leaves 0 free to mean the custom entry.
                int i = 1;
                int selected = -1;

                strList.Add(Resources.GetText(Resource.String.reloadAmountDefault));

                foreach (decimal pack in Products)
                {
                    i++;
                    // The saved amount is stored in cents and compared here in units; the
                    // decimal division keeps the cents, so 1250 cents compares as 12.50.
                    if (pack == account.ReloadAmountInCents / 100m)
                    {
                        selected = i;
                    }
                    strList.Add("" + pack);
                }

                // A custom entry is offered when the service allows free amounts or lists no
                // packages at all.
                if (activepackage.AllowFreeTopUpValue || !Products.Any())
                {
                    strList.Add(Resources.GetText(Resource.String.amount_custom));
                    if (account.ReloadAmountInCents != null)
                    {
                        // A nonzero saved amount that matches no package must have been a custom
                        // one, so 0 marks the custom entry.
                        if (account.ReloadAmountInCents.Value != 0 && selected == -1)
                        {
                            selected = 0;
                        }
                    }

                }


                var adapter = new ArrayAdapter<String>(this, global::Android.Resource.Layout.SimpleSpinnerItem, strList.ToArray());
                adapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);
                reloadValue.Adapter = adapter;

                // With no match, the placeholder stays selected.
                if (selected == -1)
                {
                    reloadValue.SetSelection(0);
                }
                else
                {
                    // Example: with packs 10, 20 and 50, a saved 2000 cents matches 20 at i = 3,
                    // which gives index 2. A saved 1500 cents with custom allowed gives 0, which
                    // gives the last index, 4.
                    var value = selected == 0 ? strList.Count - 1 : selected - 1;
                    reloadValue.SetSelection(value);
                }
            }
            progress.Hide();
        }

        /// <summary>
        /// Refills the spinners each time the screen comes back. SetLocale runs first, before any
        /// resource text is read into the spinners.
        /// </summary>
        protected override void OnResume()
        {
            SetLocale();
            // Read anew, so the spinners show a schedule saved since OnCreate.
            account = MWC.DAL.DataManager.GetAccount(ZenveLin.Business.BL.CookieManager.GetCookieValue("userId"));
            if (account.DeviceAdded)
            {
                // The amount list fills asynchronously, while frequency and day are set at once
                // from the freshly read account.
                AddItemsToReloadValueSpinner();
                AddItemsToReloadFrequenceSpinner();
                AddItemsToReloadDaySpinner();
            }
            base.OnResume();
        }
    }
}
