/*
 * Changes the account password after checking the new entry on the device. The OK button runs
 * every check and shows at most one error per field. Only when both fields are clear does it send
 * the old and new passwords to AccountManager on a worker thread. Success reports the outcome in a
 * toast, while the focus-loss handlers give earlier feedback with a smaller set of checks.
 */
using System;
using Android.App;
using Android.OS;
using Bundle = Android.OS.Bundle;
using Android.Views;
using Android.Widget;
using ZenveLin.Business.Managers;
using System.Threading;
using ZenveLin.Business.AdministrationService;
using MWC.DAL;
using Android.Graphics;
using ZenveLin.Business.BL;
using ZenveLin.Android.Helpers;
using Android.Text;

namespace ZenveLin.Android.Screens.Setting
{
	[Activity(Theme="@style/Theme.Splash", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
	public class EditPasswordScreen : BaseScreen
	{
		
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView (Resource.Layout.EditPasswordView);
			
			//Edittext
			EditText oldPassword = FindViewById<EditText>(Resource.Id.oldPassword);
			EditText newPassword = FindViewById<EditText>(Resource.Id.newPassword);
			EditText retypeNewPassword = FindViewById<EditText>(Resource.Id.retypeNewPassword);
			
			//Button
			Button OkBtn = FindViewById<Button>(Resource.Id.okEditPasswordBtn);
			OkBtn.SetBackgroundResource(Resource.Drawable.button_login);
			OkBtn.SetTextColor(Color.White);
			
			//Button click events
			OkBtn.Click += (object sender, EventArgs e) => {
				// The account is found by the cookie's user id and is used here only for the
				// username comparison.
				AccountInformation account = DataManager.GetAccount(CookieManager.GetCookieValue("userId"));

				// All checks run up front; the else-if chains below decide which message each
				// field shows, so their order sets the priority.
				ValidationResult valResultRetype = Validation.PasswordCheck(newPassword.Text, retypeNewPassword.Text, this);
				ValidationResult valResultLength = Validation.PasswordTooShort(retypeNewPassword.Text, 6, this);

				ValidationResult resultNew = Validation.NotEmptyCheck(newPassword.Text, this);
				ValidationResult resultRetype = Validation.NotEmptyCheck(retypeNewPassword.Text, this);

				ValidationResult resultUserEqualsPw = Validation.UsernameEqualsPassword(account.Username, newPassword.Text, this);

				// New password field: the empty check comes first, then the check that it differs
				// from the username.
				if (resultNew.Result == false) {
					newPassword.Error = resultNew.ErrorMessage;
				}else if (resultUserEqualsPw.Result == false) {
					newPassword.Error = resultUserEqualsPw.ErrorMessage;
				}else {
					newPassword.Error = null;
				}

				// Retype field: empty, then mismatch with the new password, then the length check
				// with 6 passed to PasswordTooShort.
				if (resultRetype.Result == false) {
					retypeNewPassword.Error = resultRetype.ErrorMessage;
				}
				else if (valResultRetype.Result == false) {

					retypeNewPassword.Error = valResultRetype.ErrorMessage;
				}
				else if (valResultLength.Result == false) {

					retypeNewPassword.Error = valResultLength.ErrorMessage;
					
				}else {
					retypeNewPassword.Error = null;
				}

				// Each chain sets Error to null only in its last branch, so this gate opens only
				// when every check for both fields passed.
				if (retypeNewPassword.Error == null && newPassword.Error == null) {
					ShowProgressBar(this);
				    RunThread(oldPassword, newPassword);
				}
			};


			//EditText LostFocus events
			newPassword.FocusChange += (object sender, global::Android.Views.View.FocusChangeEventArgs e) => {
				
				// A mismatch is flagged only once the retype field holds text. Leaving the first
				// field before filling the second shows nothing, and a pass here clears any error
				// the click handler set, such as the username one.
				if (e.HasFocus == false) {
					if (retypeNewPassword.Text.Length > 0) {
						ValidationResult valPw = Validation.PasswordCheck (newPassword.Text, retypeNewPassword.Text, this);
						if (valPw.Result == false) {
							newPassword.Error = valPw.ErrorMessage;
						} else {
							newPassword.Error = null ;
						}
					}
				}
			};

			retypeNewPassword.FocusChange += (object sender, global::Android.Views.View.FocusChangeEventArgs e) => {
				
				// Unlike the click handler, this skips the empty check, so an empty retype field
				// gets the mismatch or length message instead.
				if (e.HasFocus == false) {
				
					ValidationResult valResultRetype = Validation.PasswordCheck (newPassword.Text, retypeNewPassword.Text, this);
					ValidationResult valResultLength = Validation.PasswordTooShort(retypeNewPassword.Text,6, this);

					if (valResultRetype.Result == false) {
						retypeNewPassword.Error = valResultRetype.ErrorMessage;
					}
					else if (valResultLength.Result == false) {
						retypeNewPassword.Error = valResultLength.ErrorMessage;
					}
					else {
						retypeNewPassword.Error = null ;
					} 
               	}
            };

		}
		
		protected void RunThread(EditText oldPassword, EditText newPassword)
		{
	    	(new Thread(new ThreadStart(delegate 
	    	{
	        	// The old password is sent as typed, with no check on the device.
	        	ZenveLin.Business.AdministrationService.Response result = AccountManager.SetPassword(oldPassword.Text, newPassword.Text);
		        RunOnUiThread(delegate
		        {
		            Success(result);
		        });
	    	}))).Start();
	    }


		protected void Success(ZenveLin.Business.AdministrationService.Response result)
        {

			string message = "";
			// ErrorCode 0 means success; any other code shows result.ErrorMessage instead.
			if (result.ErrorCode == 0) {
				message = Resources.GetText(Resource.String.passwordUpdated);
				ShowToast(message, false, this);
			}else{
				ShowToast(result.ErrorMessage, true, this);	
			}
			
			progress.Hide();
		}
	}
}
