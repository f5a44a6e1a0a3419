// Stands in for the operator's administration web service: every answer is worked out from the
// state (ServiceState) and the calls before it. The SMS and the mails it would send are written
// to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveLin.Business.AdministrationService;

namespace ZenveLin.Stubs
{
	public class AdministrationServiceStandIn : IAdministrationService
	{
		private readonly ServiceState state;
		private readonly Random random = new Random();

		public AdministrationServiceStandIn(ServiceState state)
		{
			this.state = state;
		}

		public UserResponse Login(string username, string password)
		{
			Account account = state.Accounts.Find(a => Same(a.Username, username) && a.Password == password);
			return account == null ? Fail<UserResponse>("The username or password is not correct.") : Answer(account);
		}

		public UserResponse Register(string email, string username, string phoneNumber, string password)
		{
			if (new[] { email, username, phoneNumber, password }.Any(string.IsNullOrEmpty))
				return Fail<UserResponse>("Please fill in every field.");
			if (state.Accounts.Any(a => Same(a.Username, username)))
				return Fail<UserResponse>("This username is already taken.");
			if (!state.SimCards.Any(s => s.PhoneNumber == phoneNumber))
				return Fail<UserResponse>("No SIM card of ours has this phone number.");
			if (state.Accounts.Any(a => a.PhoneNumber == phoneNumber))
				return Fail<UserResponse>("This phone number already has an account.");
			Account account = new Account
			{
				UserId = Guid.NewGuid().ToString("N"), Username = username, Password = password, PhoneNumber = phoneNumber,
				Email = email, LanguageId = state.Languages[0].Id, ActivationCode = random.Next(100000, 1000000).ToString()
			};
			state.Accounts.Add(account);
			Console.WriteLine("SMS to " + phoneNumber + ": activation code " + account.ActivationCode);
			return Answer(account);
		}

		public UserResponse Activate(string userId, string phoneNumber, string activationCode)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<UserResponse>();
			if (account.IsActivated)
				return Fail<UserResponse>("This account is already activated.");
			if (!string.IsNullOrEmpty(activationCode) ? activationCode != account.ActivationCode : phoneNumber != account.PhoneNumber)
				return Fail<UserResponse>(!string.IsNullOrEmpty(activationCode) ? "The activation code is not correct." : "This is not the phone number of your account.");
			account.IsActivated = true;
			account.ActivationCode = null;
			return Answer(account);
		}

		public Response ForgotPassword(string username, string reminderText)
		{
			Account account = state.Accounts.Find(a => Same(a.Username, username));
			if (account == null)
				return Fail<Response>("No account has this username.");
			Console.WriteLine("Mail to " + account.Email + ": " + reminderText + " Your password is " + account.Password);
			return new Response();
		}

		public Response SetPassword(string userId, string oldPassword, string newPassword)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<Response>();
			if (account.Password != oldPassword)
				return Fail<Response>("The old password is not correct.");
			account.Password = newPassword;
			return new Response();
		}

		public UserResponse SetUserDetails(string userId, string email, string name, string street, string zipCode, string city)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<UserResponse>();
			if (string.IsNullOrEmpty(email))
				return Fail<UserResponse>("Please fill in your e-mail address.");
			account.Email = email;
			account.Name = name;
			account.Street = street;
			account.ZipCode = zipCode;
			account.City = city;
			return Answer(account);
		}

		public UserResponse GetUser(string userId)
		{
			Account account = User(userId);
			return account == null ? NotLoggedIn<UserResponse>() : Answer(account);
		}

		public UserResponse SetLanguage(string userId, int languageId)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<UserResponse>();
			if (!state.Languages.Any(l => l.Id == languageId))
				return Fail<UserResponse>("This language is not offered.");
			account.LanguageId = languageId;
			return Answer(account);
		}

		public LanguagesResponse GetLanguages()
		{
			return new LanguagesResponse { LanguageList = state.Languages.Select(l => new LanguageData { Id = l.Id, Language = l.Code }).ToArray() };
		}

		public HelpInformation GetHelpInformation()
		{
			return state.Help;
		}

		public BannerResponse GetBannerMessage(string userId)
		{
			return User(userId) == null ? NotLoggedIn<BannerResponse>() : new BannerResponse { Message = state.Banner ?? "" };
		}

		public AvailableBundlesResponse GetAvailableBundles()
		{
			return new AvailableBundlesResponse { Bundles = state.Catalogue.Select(b => new WebAvailableBundle { Id = b.Id, Description = b.Name, BundleRecurrence = b.BundleRecurrence }).ToArray() };
		}

		public BundlesResponse GetBundles(string userId)
		{
			Account account = User(userId);
			return account == null ? NotLoggedIn<BundlesResponse>() : new BundlesResponse { Bundles = account.Bundles.ToArray() };
		}

		/// <summary>Adds the catalogue bundle to the account, its lines unused until the end of its month (nextMonth: of next month).</summary>
		public Response AssignBundle(string userId, int bundleId)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<Response>();
			WebBundle offer = state.Catalogue.Find(b => b.Id == bundleId);
			if (offer == null)
				return Fail<Response>("This bundle is not offered.");
			if (account.Bundles.Any(b => b.Id == bundleId))
				return Fail<Response>("You already have this bundle.");
			DateTime end = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(offer.BundleRecurrence == BundleRecurrence.nextMonth ? 2 : 1).AddDays(-1);
			account.Bundles.Add(new WebBundle
			{
				Id = offer.Id, Name = offer.Name, BundleRecurrence = offer.BundleRecurrence,
				Lines = offer.Lines.Select(l => new WebBundleLine { TrafficType = l.TrafficType, Description = l.Description, ValidUntil = end }).ToArray()
			});
			return new Response();
		}

		public Response TerminateBundle(string userId, int bundleId)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<Response>();
			if (account.Bundles.RemoveAll(b => b.Id == bundleId && b.BundleRecurrence == BundleRecurrence.Recurring) == 0)
				return Fail<Response>("You have no recurring bundle of this kind.");
			return new Response();
		}

		public UsageHistoryResponse GetUsageHistory(string userId)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<UsageHistoryResponse>();
			List<WebUsage> usage;
			state.Usage.TryGetValue(account.PhoneNumber, out usage);
			return new UsageHistoryResponse { UsageHistory = (usage ?? new List<WebUsage>()).OrderByDescending(u => u.Date).ToArray() };
		}

		public TopupHistoryResponse GetTopupHistory(string userId)
		{
			Account account = User(userId);
			return account == null ? NotLoggedIn<TopupHistoryResponse>() : new TopupHistoryResponse { WebTopupHistories = account.Topups.OrderByDescending(t => t.Date).ToArray() };
		}

		public ActivePackageResponse GetActivePackage(string userId)
		{
			return User(userId) == null ? NotLoggedIn<ActivePackageResponse>() : new ActivePackageResponse { ActivePackages = state.TopUpAmounts, AllowFreeTopUpValue = state.AllowFreeTopUpValue };
		}

		public PaymentMethodsResponse GetPaymentMethods(bool forRegistration)
		{
			return new PaymentMethodsResponse { PaymentMethods = state.PaymentMethods.Where(m => m.Registers || !forRegistration).Select(m => new PaymentMethod { Id = m.Id, Name = m.Name }).ToArray() };
		}

		public Response Redeem(string userId, string code)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<Response>();
			int amount = state.TakeVoucher(code);
			if (amount == 0)
				return Fail<Response>("This voucher code is not valid.");
			TopUp(account, "Voucher " + code, amount);
			return new Response();
		}

		/// <summary>Opens a card registration at the provider; it stays open until a test completes it.</summary>
		public RegisterUserToLiquixWithPaymentDetailsResponse RegisterUserToLiquix(string userId, int paymentMethodId, string pincode)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<RegisterUserToLiquixWithPaymentDetailsResponse>();
			if (!state.PaymentMethods.Any(m => m.Id == paymentMethodId && m.Registers))
				return Fail<RegisterUserToLiquixWithPaymentDetailsResponse>("Please choose a card that can be registered.");
			if (pincode == null || pincode.Length != 5 || !pincode.All(char.IsDigit))
				return Fail<RegisterUserToLiquixWithPaymentDetailsResponse>("The PIN must have five digits.");
			Order order = state.OpenOrder(account, true, paymentMethodId, 0, pincode);
			return new RegisterUserToLiquixWithPaymentDetailsResponse { RedirectUrl = state.BaseUrl + "/Liquix/Register?orderId=" + order.Id };
		}

		public Response UpdateRegisterOrder(string userId, string orderId)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<Response>();
			Order order = state.FindOrder(orderId, true);
			if (order == null || order.UserId != account.UserId)
				return Fail<Response>("This card registration does not exist.");
			if (!state.IsRegistered(order))
				return Fail<Response>("The card registration is not finished.");
			account.DeviceAdded = true;
			account.Pin = order.Pin;
			return new Response { ErrorMessage = "Your card is registered." };
		}

		public Response UnregisterAccount(string userId)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<Response>();
			if (!account.DeviceAdded)
				return Fail<Response>("No card is registered.");
			account.DeviceAdded = false;
			account.Pin = account.ReloadFrequency = null;
			account.ReloadAmountInCents = account.ReloadDay = null;
			return new Response();
		}

		/// <summary>Opens an order: paid by card at its issuerUrl (no pin), or with the registered card (pin).</summary>
		public LiquixOrderResponse OneShotReload(string userId, int paymentMethodId, int amountInCents, string pin)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<LiquixOrderResponse>();
			if (!AmountOffered(amountInCents / 100m))
				return Fail<LiquixOrderResponse>("This amount can't be topped up.");
			if (string.IsNullOrEmpty(pin) && !state.PaymentMethods.Any(m => m.Id == paymentMethodId))
				return Fail<LiquixOrderResponse>("Please choose a payment method.");
			if (!string.IsNullOrEmpty(pin) && !account.DeviceAdded)
				return Fail<LiquixOrderResponse>("No card is registered.");
			if (!string.IsNullOrEmpty(pin) && pin != account.Pin)
				return Fail<LiquixOrderResponse>("The PIN is not correct.");
			Order order = state.OpenOrder(account, false, paymentMethodId, amountInCents, pin);
			string issuerUrl = string.IsNullOrEmpty(pin) ? state.BaseUrl + "/Liquix/Pay?orderId=" + order.Id : "";
			return new LiquixOrderResponse { Order = new LiquixOrder { id = order.Id.ToString(), issuerUrl = issuerUrl } };
		}

		/// <summary>A paid order tops the account up, once.</summary>
		public LiquixOrderStatusResponse UpdateOrder(string userId, string orderId)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<LiquixOrderStatusResponse>();
			Order order = state.FindOrder(orderId, false);
			if (order == null || order.UserId != account.UserId)
				return Fail<LiquixOrderStatusResponse>("This order does not exist.");
			if (!state.IsPaid(order))
				return Fail<LiquixOrderStatusResponse>("The payment has not been received.");
			if (!order.Booked)
				TopUp(account, string.IsNullOrEmpty(order.Pin) ? "Online top-up" : "Top-up with your card", order.AmountInCents);
			order.Booked = true;
			return new LiquixOrderStatusResponse { ErrorMessage = "Your top-up of " + ServiceState.Money(order.AmountInCents) + " is received." };
		}

		public Response UpdateDevice(string userId, decimal amount, string frequency, string day, string pin)
		{
			Account account = User(userId);
			if (account == null)
				return NotLoggedIn<Response>();
			if (!account.DeviceAdded)
				return Fail<Response>("No card is registered.");
			if (pin != account.Pin)
				return Fail<Response>("The PIN is not correct.");
			int dayNumber;
			int.TryParse(day, out dayNumber);
			if (dayNumber < 1 || !(frequency == "WEEKLY" && dayNumber <= 7 || frequency == "MONTHLY" && dayNumber <= 28))
				return Fail<Response>("Please choose a day of the week or of the month.");
			if (!AmountOffered(amount))
				return Fail<Response>("This amount can't be topped up.");
			account.ReloadAmountInCents = (int)(amount * 100);
			account.ReloadFrequency = frequency;
			account.ReloadDay = dayNumber;
			return new Response();
		}

		private bool AmountOffered(decimal amount)
		{
			return amount > 0 && (state.TopUpAmounts.Contains(amount) || state.AllowFreeTopUpValue && amount == Math.Round(amount));
		}

		private void TopUp(Account account, string description, int amountInCents)
		{
			account.Topups.Add(new WebTopupHistory { Date = DateTime.Now, Description = description, Amount = ServiceState.Money(amountInCents) });
		}

		private Account User(string userId)
		{
			return state.Accounts.Find(a => a.UserId == userId);
		}

		private UserResponse Answer(Account account)
		{
			SimCard sim = state.SimCards.Find(s => s.PhoneNumber == account.PhoneNumber) ?? new SimCard();
			Language language = state.Languages.Find(l => l.Id == account.LanguageId) ?? new Language();
			return new UserResponse
			{
				UserId = account.UserId, Username = account.Username, PhoneNumber = account.PhoneNumber, Email = account.Email,
				Name = account.Name, Street = account.Street, ZipCode = account.ZipCode, City = account.City,
				SimCode = sim.SimCode, PukCode = sim.PukCode, LanguageId = language.Id, Lcid = language.Lcid,
				IsActivated = account.IsActivated, DeviceAdded = account.DeviceAdded, ReloadAmountInCents = account.ReloadAmountInCents,
				ReloadFrequency = account.ReloadFrequency, ReloadDay = account.ReloadDay
			};
		}

		private static bool Same(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		private static T NotLoggedIn<T>() where T : Response, new()
		{
			return Fail<T>("You are not logged in.");
		}

		private static T Fail<T>(string message) where T : Response, new()
		{
			return new T { ErrorCode = 1, ErrorMessage = message };
		}
	}
}
