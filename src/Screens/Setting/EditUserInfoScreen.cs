/*
 * Edits one field of the user's contact details, chosen by the "Id" extra: 3 email, 4 name, 5
 * street, 6 zip code, 7 city. OnCreate reads the account once and fills a single header and text
 * box for that field. On OK the box is validated, and all five values go to AccountManager on a
 * worker thread, the edited one replaced by the box text. Success shows a toast and opens
 * UserInfoScreen.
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
using Android.Content;

namespace ZenveLin.Android.Screens.Setting
{
	[Activity(Theme="@style/Theme.Splash", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
	public class EditUserInfoScreen : BaseScreen
	{
		
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView (Resource.Layout.EditUserInfoView);

			Button OkBtn = FindViewById<Button>(Resource.Id.okEditUserInfoBtn);
			OkBtn.SetBackgroundResource(Resource.Drawable.button_login);
			OkBtn.SetTextColor(Color.White);


			// An id outside 3 to 7, including the default 0, leaves the header and box as laid
			// out; OK then only shows and hides progress.
			int fieldId = Intent.GetIntExtra("Id", 0);

			var user = DataManager.GetAccount(CookieManager.GetCookieValue("userId"));
			
			// Captured once here; the click handler resends these values for the four fields that
			// are not being edited.
			string street = user.Street;
			string name = user.Name;
			string zipcode = user.ZipCode;
			string city = user.City;
			string email = user.Email;
			
			EditText content = FindViewById<EditText>(Resource.Id.editUserInfoValue );
			TextView title = FindViewById<TextView>(Resource.Id.editUserInfoHeader);

			switch(fieldId) {
				case 3: 
					title.Text = Resources.GetText(Resource.String.email);
					content.Text = email;
					break;
				case 4:
					title.Text = Resources.GetText(Resource.String.name);
					content.Text = name;
					break;
				case 5:
					title.Text = Resources.GetText(Resource.String.street);
					content.Text = street;
					break;
				case 6:
					title.Text = Resources.GetText(Resource.String.zipcode);
					content.Text = zipcode;
					break;
				case 7:
					title.Text = Resources.GetText(Resource.String.city);
					content.Text = city;
					break;
			}
			
			//Button click events
			OkBtn.Click += (object sender, EventArgs e) => {
				

				// Progress is shown before validating, so each failing branch hides it again, and
				// the passing branches leave it to Success.
				ShowProgressBar(this);

				switch(fieldId) {
					case 3: 
						// Only email must be non-empty. The limits are 50 characters for email, 32
						// for name and street, and 16 for zip code and city.
						ValidationResult resultNotEmpty1 = Validation.NotEmptyCheck(content.Text, this);
						ValidationResult resultMaxLength1 = Validation.MaxLengthCheck(Resources.GetText(Resource.String.email) , content.Text, 50, this);
						if (resultNotEmpty1.Result == true) {
							if (resultMaxLength1.Result == true) {
								// The arguments run email, name, street, zipcode, city, and each
								// case puts content.Text in its own field's slot.
								RunThread(content.Text, name, street, zipcode, city);
							} else {
								content.Error = resultMaxLength1.ErrorMessage;
								progress.Hide();
							}
						} else {
							content.Error = resultNotEmpty1.ErrorMessage;
							progress.Hide();
						}
						break;
					case 4:
						ValidationResult resultMaxLength2 = Validation.MaxLengthCheck(Resources.GetText(Resource.String.name) , content.Text, 32, this);
						if (resultMaxLength2.Result == true) {
							RunThread(email, content.Text, street, zipcode, city);
						} else {
							content.Error = resultMaxLength2.ErrorMessage;
							progress.Hide();
						}
						break;
					case 5:
						ValidationResult resultMaxLength3 = Validation.MaxLengthCheck(Resources.GetText(Resource.String.street) , content.Text, 32, this);
						if (resultMaxLength3.Result == true) {
							RunThread(email, name, content.Text, zipcode, city);
						} else {
							content.Error = resultMaxLength3.ErrorMessage;
							progress.Hide();
						}
						break;
					case 6:
						ValidationResult resultMaxLength4 = Validation.MaxLengthCheck(Resources.GetText(Resource.String.zipcode) , content.Text, 16, this);
						if (resultMaxLength4.Result == true) {
							RunThread(email, name, street, content.Text, city);
						} else {
							content.Error = resultMaxLength4.ErrorMessage;
							progress.Hide();
						}
						break;
					case 7:
						ValidationResult resultMaxLength5 = Validation.MaxLengthCheck(Resources.GetText(Resource.String.city) , content.Text, 16, this);
						if (resultMaxLength5.Result == true) {
							RunThread(email, name, street, zipcode, content.Text);
						} else {
							content.Error = resultMaxLength5.ErrorMessage;
							progress.Hide();
						}
						break;
					default:
						progress.Hide();
						break;
				}
				
			};
		}
		
		protected void RunThread(string email, string name, string street, string zipcode, string city)
		{
	    	(new Thread(new ThreadStart(delegate 
	    	{
	        	ServiceResult result = AccountManager.SetUserDetails(email, name, street, zipcode, city);
		        RunOnUiThread(delegate
		        {
		            Success(result);
		        });
	    	}))).Start();
	    }
		
		protected void Success(ServiceResult result)
        {
			
			// ErrorCode 0 means the details were saved, and UserInfoScreen is then started; any
			// other code shows the server's message.
			if (result.ErrorCode == 0) {
				ShowToast(Resources.GetText(Resource.String.userUpdated), false, this);

				Intent settingsIntent = new Intent(this, typeof(ZenveLin.Android.Screens.Setting.UserInfoScreen));
				base.StartActivity(settingsIntent);
			}else{
				ShowToast(result.ErrorMessage, true, this);	
			}
			
			// Hides progress on both outcomes.
			progress.Hide();
		}

	}
}
