// Stands in for the operator's records and the payment provider's orders: the stand-in service's
// state, loaded from a JSON file (data.json), changed only by the calls made to the service and,
// for orders, card registrations and vouchers, by a test's own calls below.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using ZenveLin.Business.AdministrationService;

namespace ZenveLin.Stubs
{
	public class ServiceState
	{
		public List<SimCard> SimCards = new List<SimCard>();
		public List<Account> Accounts = new List<Account>();
		/// <summary>The bundles on offer; an assigned one is copied to the account with fresh lines.</summary>
		public List<WebBundle> Catalogue = new List<WebBundle>();
		public decimal[] TopUpAmounts = new decimal[0];
		public bool AllowFreeTopUpValue;
		public List<Method> PaymentMethods = new List<Method>();
		public List<Language> Languages = new List<Language>();
		public HelpInformation Help = new HelpInformation();
		public string Banner = "";
		/// <summary>Usage records by phone number.</summary>
		public Dictionary<string, List<WebUsage>> Usage = new Dictionary<string, List<WebUsage>>();

		[JsonIgnore] public string BaseUrl = "";
		[JsonIgnore] public readonly SemaphoreSlim Gate = new SemaphoreSlim(1, 1);
		private readonly List<Order> orders = new List<Order>();
		private readonly HashSet<int> paidOrders = new HashSet<int>();
		private readonly HashSet<int> doneRegistrations = new HashSet<int>();
		private readonly Dictionary<string, int> vouchers = new Dictionary<string, int>();
		private int lastOrderId;

		public static ServiceState Load(string file)
		{
			JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
			options.Converters.Add(new JsonStringEnumConverter());
			return JsonSerializer.Deserialize<ServiceState>(File.ReadAllText(file), options);
		}

		/// <summary>Test only: the order with this number (opened or still to come) counts as paid.</summary>
		public void PayOrder(int orderId)
		{
			Locked(() => paidOrders.Add(orderId));
		}

		/// <summary>Test only: the card registration with this number (opened or still to come) is done.</summary>
		public void CompleteRegistration(int orderId)
		{
			Locked(() => doneRegistrations.Add(orderId));
		}

		/// <summary>Test only: a voucher code worth this amount, valid for one top-up.</summary>
		public void IssueVoucher(string code, int amountInCents)
		{
			Locked(() => vouchers[code] = amountInCents);
		}

		public bool IsPaid(Order order) { return paidOrders.Contains(order.Id); }
		public bool IsRegistered(Order order) { return doneRegistrations.Contains(order.Id); }

		/// <summary>Takes a voucher's amount once; 0 for a code that is not (or no longer) valid.</summary>
		public int TakeVoucher(string code)
		{
			int amount;
			if (code == null || !vouchers.TryGetValue(code, out amount))
				return 0;
			vouchers.Remove(code);
			return amount;
		}

		public Order OpenOrder(Account account, bool registration, int paymentMethodId, int amountInCents, string pin)
		{
			Order order = new Order { Id = ++lastOrderId, UserId = account.UserId, Registration = registration, PaymentMethodId = paymentMethodId, AmountInCents = amountInCents, Pin = pin };
			orders.Add(order);
			return order;
		}

		public Order FindOrder(string orderId, bool registration)
		{
			return orders.Find(o => o.Id.ToString() == orderId && o.Registration == registration);
		}

		public static string Money(int cents)
		{
			return "€ " + (cents / 100m).ToString("0.00", CultureInfo.InvariantCulture);
		}

		private void Locked(Action action)
		{
			Gate.Wait();
			try { action(); }
			finally { Gate.Release(); }
		}
	}

	public class SimCard
	{
		public string PhoneNumber, SimCode, PukCode;
	}

	public class Account
	{
		public string UserId, Username, Password, PhoneNumber, Email, Name, Street, ZipCode, City;
		public int LanguageId;
		public bool IsActivated, DeviceAdded;
		public int? ReloadAmountInCents, ReloadDay;
		public string ReloadFrequency, Pin, ActivationCode;
		public List<WebBundle> Bundles = new List<WebBundle>();
		public List<WebTopupHistory> Topups = new List<WebTopupHistory>();
	}

	/// <summary>A payment method; Registers: a card of this kind can be registered for later top-ups.</summary>
	public class Method
	{
		public int Id;
		public string Name;
		public bool Registers;
	}

	public class Language
	{
		public int Id, Lcid;
		public string Code;
	}

	/// <summary>An order at the payment provider: a payment, or a card registration.</summary>
	public class Order
	{
		public int Id, PaymentMethodId, AmountInCents;
		public string UserId, Pin;
		public bool Registration, Booked;
	}
}
