using MWC.DAL;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.Base;
using ZenveLin.Business.BL;

namespace ZenveLin.Business.Managers
{
	/// <summary>
	/// The account's calls. Each answer that hands back the account (login, register, activate,
	/// details, language, Liquix info) is stored as the logged-in account, whose id goes to the
	/// cookie "userId".
	/// </summary>
	public static class AccountManager
	{
		public static ServiceResult Login(string username, string password)
		{
			return Result(Store(ServiceClient.Call(s => s.Login(username, password))));
		}

		/// <summary>The new user becomes the logged-in one, so that Activate finds it.</summary>
		public static ServiceResult Register(string email, string username, string phoneNumber, string password)
		{
			return Result(Store(ServiceClient.Call(s => s.Register(email, username, phoneNumber, password))));
		}

		/// <summary>Activates with the code the SMS gave, or with the account's own number; the other is "".</summary>
		public static ServiceResult Activate(string phoneNumber, string activationCode)
		{
			return Result(Store(ServiceClient.Call(s => s.Activate(ServiceClient.UserId, phoneNumber, activationCode))));
		}

		public static ServiceResult ForgotPassword(string username, string reminderText)
		{
			return Result(ServiceClient.Call(s => s.ForgotPassword(username, reminderText)));
		}

		public static Response SetPassword(string oldPassword, string newPassword)
		{
			return ServiceClient.Call(s => s.SetPassword(ServiceClient.UserId, oldPassword, newPassword));
		}

		public static ServiceResult SetUserDetails(string email, string name, string street, string zipCode, string city)
		{
			return Result(Store(ServiceClient.Call(s => s.SetUserDetails(ServiceClient.UserId, email, name, street, zipCode, city))));
		}

		/// <summary>Reads the account anew, so the stored card registration and reload schedule follow the service.</summary>
		public static void UpdateUserLiquixInfo()
		{
			Store(ServiceClient.Call(s => s.GetUser(ServiceClient.UserId)));
		}

		/// <summary>Stores a successful answer as the logged-in account; hands the answer on.</summary>
		internal static Response Store(UserResponse user)
		{
			if (user.ErrorCode != 0)
				return user;
			CookieManager.SetCookie("userId", user.UserId);
			DataManager.SaveAccount(new AccountInformation
			{
				UserId = user.UserId, Username = user.Username, PhoneNumber = user.PhoneNumber, Email = user.Email,
				Name = user.Name, Street = user.Street, ZipCode = user.ZipCode, City = user.City,
				SimCode = user.SimCode, PukCode = user.PukCode, Lcid = user.Lcid, ArtaLanguageId = user.LanguageId,
				IsActivated = user.IsActivated, DeviceAdded = user.DeviceAdded, ReloadAmountInCents = user.ReloadAmountInCents,
				ReloadFrequency = user.ReloadFrequency, ReloadDay = user.ReloadDay
			});
			return user;
		}

		private static ServiceResult Result(Response answer)
		{
			return new ServiceResult { ErrorCode = answer.ErrorCode, ErrorMessage = answer.ErrorMessage };
		}
	}
}
