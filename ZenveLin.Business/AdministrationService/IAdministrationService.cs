/*
 * The operations the app calls on the service, each through a fresh channel that
 * ServiceClient.Call makes. Nineteen of them take the user id the managers read from the cookie;
 * Login, Register, ForgotPassword, GetLanguages, GetHelpInformation, GetAvailableBundles and
 * GetPaymentMethods take none. Some come in order: Register is followed by Activate for the same
 * id, RegisterUserToLiquix by UpdateRegisterOrder, and OneShotReload by UpdateOrder with the
 * Order.id it returned.
 */
using System.ServiceModel;

namespace ZenveLin.Business.AdministrationService
{
	/// <summary>
	/// The operator's administration web service. Calls that concern an account take the id that
	/// Login or Register handed out (the cookie "userId").
	/// </summary>
	[ServiceContract]
	public interface IAdministrationService
	{
		[OperationContract] UserResponse Login(string username, string password);
		[OperationContract] UserResponse Register(string email, string username, string phoneNumber, string password);
		[OperationContract] UserResponse Activate(string userId, string phoneNumber, string activationCode);
		[OperationContract] Response ForgotPassword(string username, string reminderText);
		[OperationContract] Response SetPassword(string userId, string oldPassword, string newPassword);
		[OperationContract] UserResponse SetUserDetails(string userId, string email, string name, string street, string zipCode, string city);
		[OperationContract] UserResponse GetUser(string userId);
		[OperationContract] UserResponse SetLanguage(string userId, int languageId);
		[OperationContract] LanguagesResponse GetLanguages();
		[OperationContract] HelpInformation GetHelpInformation();
		[OperationContract] BannerResponse GetBannerMessage(string userId);

		[OperationContract] AvailableBundlesResponse GetAvailableBundles();
		[OperationContract] BundlesResponse GetBundles(string userId);
		[OperationContract] Response AssignBundle(string userId, int bundleId);
		[OperationContract] Response TerminateBundle(string userId, int bundleId);
		[OperationContract] UsageHistoryResponse GetUsageHistory(string userId);

		[OperationContract] TopupHistoryResponse GetTopupHistory(string userId);
		[OperationContract] ActivePackageResponse GetActivePackage(string userId);
		[OperationContract] PaymentMethodsResponse GetPaymentMethods(bool forRegistration);
		[OperationContract] Response Redeem(string userId, string code);
		/// <summary>
		/// ReloadManager parses the method id from text with int.Parse inside the call, so text
		/// that is not a number throws FormatException before the request is sent.
		/// </summary>
		[OperationContract] RegisterUserToLiquixWithPaymentDetailsResponse RegisterUserToLiquix(string userId, int paymentMethodId, string pincode);
		[OperationContract] Response UpdateRegisterOrder(string userId, string orderId);
		[OperationContract] Response UnregisterAccount(string userId);
		[OperationContract] LiquixOrderResponse OneShotReload(string userId, int paymentMethodId, int amountInCents, string pin);
		[OperationContract] LiquixOrderStatusResponse UpdateOrder(string userId, string orderId);
		/// <summary>
		/// The amount is a decimal and the day is text here, while UserResponse reports them as
		/// nullable ints in ReloadAmountInCents and ReloadDay.
		/// </summary>
		[OperationContract] Response UpdateDevice(string userId, decimal amount, string frequency, string day, string pin);
	}
}
