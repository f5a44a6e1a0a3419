/*
 * Data contracts for the answers of the operator's administration service and the records inside
 * them. Every answer derives from Response, so a caller can test ErrorCode alone before reading
 * the rest. ServiceClient.Checked turns a nonzero code into a ServiceException, while
 * AccountManager.Store and most manager calls hand the code back to the screen. List fields start
 * as empty arrays, and the two enums travel by member name.
 */
using System;
using System.Runtime.Serialization;

namespace ZenveLin.Business.AdministrationService
{
	/// <summary>ErrorCode 0 is success; any other code comes with a message for the user.</summary>
	[DataContract]
	public class Response
	{
		/// <summary>
		/// AccountManager.Store skips the stored account and the cookie when this is nonzero, and
		/// ServiceClient.Checked copies it into the ServiceException it raises.
		/// </summary>
		[DataMember] public int ErrorCode;
		[DataMember] public string ErrorMessage;
	}

	/// <summary>The account as the service knows it.</summary>
	[DataContract]
	public class UserResponse : Response
	{
		/// <summary>
		/// AccountManager.Store copies these fields one by one into AccountInformation, with
		/// LanguageId becoming ArtaLanguageId; a field added here is stored only once it is copied
		/// there too.
		/// </summary>
		[DataMember] public string UserId, Username, PhoneNumber, Email, Name, Street, ZipCode, City, SimCode, PukCode, ReloadFrequency;
		[DataMember] public int LanguageId, Lcid;
		[DataMember] public bool IsActivated, DeviceAdded;
		[DataMember] public int? ReloadAmountInCents, ReloadDay;
	}

	[DataContract]
	public class LanguagesResponse : Response
	{
		/// <summary>
		/// The empty array is what an object built in code starts with; DataContractSerializer
		/// creates objects without running field initializers, so on a received answer this holds
		/// what the message carried.
		/// </summary>
		[DataMember] public LanguageData[] LanguageList = new LanguageData[0];
	}

	[DataContract]
	public class LanguageData
	{
		[DataMember] public int Id;
		[DataMember] public string Language;
	}

	[DataContract]
	public class HelpInformation : Response
	{
		[DataMember] public string SelfcareHelpEmail, SelfcareHelpPhoneNumber, SelfcareHelpWebsite;
	}

	[DataContract]
	public class BannerResponse : Response
	{
		[DataMember] public string Message;
	}

	/// <summary>
	/// BundleManager turns the member name into Bundle.Index, so Recurring and nextMonth are also
	/// the list's section keys; renaming a member changes those keys and the name expected in
	/// messages.
	/// </summary>
	public enum BundleRecurrence { Recurring, nextMonth }

	/// <summary>
	/// WebUsage uses this enum, while WebBundleLine keeps its traffic type as a plain string.
	/// </summary>
	public enum TrafficType { VOICE, tData }

	[DataContract]
	public class WebAvailableBundle
	{
		[DataMember] public int Id;
		[DataMember] public string Description;
		[DataMember] public BundleRecurrence BundleRecurrence;
	}

	[DataContract]
	public class AvailableBundlesResponse : Response
	{
		[DataMember] public WebAvailableBundle[] Bundles = new WebAvailableBundle[0];
	}

	/// <summary>A bundle the account holds; its Id is the catalogue bundle's Id.</summary>
	[DataContract]
	public class WebBundle
	{
		[DataMember] public int Id;
		[DataMember] public string Name;
		[DataMember] public BundleRecurrence BundleRecurrence;
		[DataMember] public WebBundleLine[] Lines = new WebBundleLine[0];
	}

	[DataContract]
	public class WebBundleLine
	{
		[DataMember] public string TrafficType, Description;
		[DataMember] public int PercentUsed;
		[DataMember] public DateTime ValidUntil;
	}

	[DataContract]
	public class BundlesResponse : Response
	{
		[DataMember] public WebBundle[] Bundles = new WebBundle[0];
	}

	[DataContract]
	public class WebUsage
	{
		[DataMember] public DateTime Date;
		[DataMember] public TrafficType TrafficType;
		[DataMember] public string Direction, Number, Country, Duration;
		[DataMember] public decimal Costs;
	}

	[DataContract]
	public class UsageHistoryResponse : Response
	{
		[DataMember] public WebUsage[] UsageHistory = new WebUsage[0];
	}

	[DataContract]
	public class WebTopupHistory
	{
		[DataMember] public DateTime Date;
		[DataMember] public string Description, Amount;
	}

	[DataContract]
	public class TopupHistoryResponse : Response
	{
		[DataMember] public WebTopupHistory[] WebTopupHistories = new WebTopupHistory[0];
	}

	/// <summary>The top-up amounts offered, in whole units.</summary>
	[DataContract]
	public class ActivePackageResponse : Response
	{
		[DataMember] public decimal[] ActivePackages = new decimal[0];
		[DataMember] public bool AllowFreeTopUpValue;
	}

	[DataContract]
	public class PaymentMethod
	{
		[DataMember] public int Id;
		[DataMember] public string Name;
	}

	[DataContract]
	public class PaymentMethodsResponse : Response
	{
		[DataMember] public PaymentMethod[] PaymentMethods = new PaymentMethod[0];
	}

	/// <summary>RedirectUrl: the payment provider's page where the card is registered.</summary>
	[DataContract]
	public class RegisterUserToLiquixWithPaymentDetailsResponse : Response
	{
		[DataMember] public string RedirectUrl;
	}

	/// <summary>An order at the payment provider: issuerUrl is its payment page.</summary>
	[DataContract]
	public class LiquixOrder
	{
		/// <summary>
		/// The member names default to the field names, so these lower-case names are the ones the
		/// messages carry.
		/// </summary>
		[DataMember] public string id, issuerUrl;
	}

	[DataContract]
	public class LiquixOrderResponse : Response
	{
		[DataMember] public LiquixOrder Order;
	}

	/// <summary>
	/// Adds no members: an UpdateOrder answer holds only ErrorCode and ErrorMessage.
	/// </summary>
	[DataContract]
	public class LiquixOrderStatusResponse : Response
	{
	}
}
