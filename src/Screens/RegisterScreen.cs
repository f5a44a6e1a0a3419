/*
 * Collects a phone number, email, username and a password typed twice, validates them and
 * registers the account. Every field except username re-validates when it loses focus, which gives
 * early feedback. The register button then runs every check again and sets or clears each field's
 * Error. Only when all five fields are free of errors does it call RunThread, which sends
 * AccountManager.Register on a background thread. Success runs on the UI thread: it opens
 * ActivateScreen when ErrorCode is 0 and otherwise shows the service message.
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
using System.Text.RegularExpressions;
using ZenveLin.Business.BL;
using ZenveLin.Business.Managers;
using ZenveLin.Android.Helpers;
using Android.Graphics;

namespace ZenveLin.Android.Screens
{
    [Activity(Theme = "@style/Theme.Splash", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class RegisterScreen : BaseScreen
    {
        protected EditText phonenumber;
        protected EditText email;
        protected EditText username;
        protected EditText password;
        protected EditText repeatpassword;

        
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetContentView(Resource.Layout.RegisterScreen);

            Button button = FindViewById<Button>(Resource.Id.Button_Register);
            button.SetBackgroundResource(Resource.Drawable.buttongreen);
            button.SetTextColor(Color.White);

            phonenumber = FindViewById<EditText>(Resource.Id.PhoneNumber);
            email = FindViewById<EditText>(Resource.Id.Email);
            username = FindViewById<EditText>(Resource.Id.Username);
            password = FindViewById<EditText>(Resource.Id.Password);
            repeatpassword = FindViewById<EditText>(Resource.Id.Password_Repeat);

            password.FocusChange += (sender, e) =>
            {
                // Only the moment focus leaves the field matters; gaining focus does nothing.
                if(!e.HasFocus)
                {
                    // Skips the match check while the repeat field is still empty, so leaving the
                    // first password field before typing the second one shows no mismatch error.
                    if(repeatpassword.Text.Length > 0)
                    {
                        ValidationResult validatePassword = Validation.PasswordCheck(password.Text, repeatpassword.Text, this);
                        if(!validatePassword.Result)
                            password.Error = validatePassword.ErrorMessage;
                        else
                            password.Error = null;
                    }
                }
            };

            repeatpassword.FocusChange += (sender, e) =>
            {
                if(!e.HasFocus)
                {
                    ValidationResult validatePassword = Validation.PasswordCheck(password.Text, repeatpassword.Text, this);
                    ValidationResult validatePasswordLength = Validation.PasswordTooShort(repeatpassword.Text, 6, this);
                    // Mismatch takes priority over length: with "abc" and "abd" the mismatch
                    // message is shown, and only once both read "abc" can the PasswordTooShort
                    // message for the limit of 6 appear.
                    if (!validatePassword.Result)
                        repeatpassword.Error = validatePassword.ErrorMessage;
                    else if (!validatePasswordLength.Result)
                        repeatpassword.Error = validatePasswordLength.ErrorMessage;
                    else
                        repeatpassword.Error = null;
                }
            };

            //checkphonenumber
            phonenumber.FocusChange += (sender, e) =>
            {
                if (!e.HasFocus)
                {
                    ValidationResult validatePhonenumber = Validation.IsNumericCheck(phonenumber.Text, this);
                    // The numeric check's own message is replaced with the
                    // register_error_phonenumber text, the same text used for a pattern failure at
                    // submit.
                    if (!validatePhonenumber.Result)
                        phonenumber.Error = this.Resources.GetText(Resource.String.register_error_phonenumber);
                    else
                        phonenumber.Error = null;
                }
            };

            //checkemail
            email.FocusChange += (sender, e) =>
            {
                if (!e.HasFocus)
                {
                    ValidationResult validateEmail = Validation.IsValidEmailCheck(email.Text, this);
                    if (!validateEmail.Result)
                        email.Error = validateEmail.ErrorMessage;
                    else
                        email.Error = null;
                }
            };

            button.Click += (s,ev) =>
            {
                // Progress is shown before validation. The else branch at the end hides it again
                // when any field fails; otherwise Success hides it after the request.
                ShowProgressBar(this);

                ValidationResult validatePassword = Validation.PasswordCheck(password.Text, repeatpassword.Text, this);
                //validate lengt pw
                ValidationResult validatePasswordLength = Validation.PasswordTooShort(repeatpassword.Text, 6, this);
                ValidationResult validatePasswordEmpty = Validation.NotEmptyCheck(password.Text, this);
                ValidationResult validatePhonenumberEmpty = Validation.NotEmptyCheck(phonenumber.Text, this);
                ValidationResult validateRepeatPasswordEmpty = Validation.NotEmptyCheck(repeatpassword.Text, this);
                ValidationResult validateUsernameEmpty = Validation.NotEmptyCheck(username.Text, this);
                ValidationResult validateEmailEmpty = Validation.NotEmptyCheck(email.Text, this);
                ValidationResult validatePhonenumber = Validation.IsNumericCheck(phonenumber.Text, this);
                ValidationResult validateEmail = Validation.IsValidEmailCheck(email.Text, this);
                ValidationResult validateUsernameEqualsPw = Validation.UsernameEqualsPassword(username.Text, password.Text, this);

                // The error below is set when the number does not match the required pattern.
                bool matchesPattern = false;
                // The lookahead requires the whole input to be 10 or 11 digits, and the rest
                // requires 324 followed by 8 or 9 digits, so only 11-digit numbers starting with
                // 324 pass. For example, "32412345678" matches, "3241234567" has only 7 digits
                // after 324, and "324123456789" is 12 digits long.
                string matchPattern = @"^(?=\d{10,11}$)324\d{8,9}";
                Regex r = new Regex(matchPattern);
                if (r.IsMatch(phonenumber.Text))
                {
                    matchesPattern = true;
                }


                // Within each field the first failing check wins: emptiness first, then the
                // numeric check and the pattern share one message.
                if (!validatePhonenumberEmpty.Result)
                    phonenumber.Error = validatePhonenumberEmpty.ErrorMessage;
                else if (!validatePhonenumber.Result || !matchesPattern)
                    phonenumber.Error = this.Resources.GetText(Resource.String.register_error_phonenumber);
                else
                    phonenumber.Error = null;

                if (!validateEmailEmpty.Result)
                    email.Error = validateEmailEmpty.ErrorMessage;
                else if (!validateEmail.Result)
                    email.Error = validateEmail.ErrorMessage;
                else
                    email.Error = null;

                if (!validateUsernameEmpty.Result)
                    username.Error = validateUsernameEmpty.ErrorMessage;
                else username.Error = null;

                // The username-equals-password result is reported only once the password is known
                // to be non-empty.
                if (!validatePasswordEmpty.Result)
                    password.Error = validatePasswordEmpty.ErrorMessage;
                else if(!validateUsernameEqualsPw.Result)
                    password.Error = validateUsernameEqualsPw.ErrorMessage;
                else
                    password.Error = null;

                // The repeat field uses the order empty, mismatch, length, the same as its focus
                // handler but with the empty check added first.
                if (!validateRepeatPasswordEmpty.Result)
                    repeatpassword.Error = validateRepeatPasswordEmpty.ErrorMessage;
                else if (!validatePassword.Result)
                    repeatpassword.Error = validatePassword.ErrorMessage;
                else if (!validatePasswordLength.Result)
                    repeatpassword.Error = validatePasswordLength.ErrorMessage;
                else
                    repeatpassword.Error = null;

                // Every Error value is either set or cleared above, so null on all five fields is
                // the full pass condition.
                if (repeatpassword.Error == null && password.Error == null && email.Error == null && phonenumber.Error == null && username.Error == null)
                {
                    RunThread();
                }
                else
                {
                    progress.Hide();
                }
            };
           
        }
        protected void RunThread()
        {
            new Thread(new ThreadStart(delegate()
            {
                // The field texts are read on the worker thread, so the values sent are whatever
                // the fields hold when the thread runs.
                ServiceResult result = AccountManager.Register(email.Text, username.Text, phonenumber.Text, password.Text);
                RunOnUiThread(() => Success(result));
                
            })).Start();
        }

        protected void Success(ServiceResult result)
        {
            if (result.ErrorCode == 0)
            {
                var intent = new Intent(this, typeof(ActivateScreen));
                this.StartActivity(intent);
            }
            else
            {
                var message = result.ErrorMessage;
                ShowToast(message, true, this);
            }
            // Closes the progress left open by the click handler, which only skips hiding it when
            // validation passed.
            progress.Hide();
        }
    }
}
