using System.Collections.Generic;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.Base;

namespace ZenveLin.Business.Managers
{
	/// <summary>
	/// Top-ups of the logged-in account: vouchers, bundles, card payments and card registration at
	/// the payment provider (Liquix), and the reload schedule.
	/// </summary>
	public static class ReloadManager
	{
		public static Response Redeem(string code)
		{
			return ServiceClient.Call(s => s.Redeem(ServiceClient.UserId, code));
		}

		public static TopupHistoryResponse LoadHistory()
		{
			return ServiceClient.Call(s => s.GetTopupHistory(ServiceClient.UserId));
		}

		public static Response AssignBundle(int id)
		{
			return ServiceClient.Call(s => s.AssignBundle(ServiceClient.UserId, id));
		}

		public static Response TerminateBundle(int id)
		{
			return ServiceClient.Call(s => s.TerminateBundle(ServiceClient.UserId, id));
		}

		public static ActivePackageResponse GetActivePackage()
		{
			return ServiceClient.Call(s => s.GetActivePackage(ServiceClient.UserId));
		}

		/// <summary>forRegistration: only the methods a card can be registered with.</summary>
		public static List<PaymentMethod> GetPaymentMethods(bool forRegistration)
		{
			return new List<PaymentMethod>(ServiceClient.Checked(ServiceClient.Call(s => s.GetPaymentMethods(forRegistration))).PaymentMethods);
		}

		/// <summary>Opens a card registration; RedirectUrl is the provider's page for it.</summary>
		public static RegisterUserToLiquixWithPaymentDetailsResponse RegisterUserToLiquix(string paymentMethodId, string pincode)
		{
			return ServiceClient.Call(s => s.RegisterUserToLiquix(ServiceClient.UserId, int.Parse(paymentMethodId), pincode));
		}

		/// <summary>Asks how the card registration with this order id ended.</summary>
		public static Response UpdateRegisterOrder(string orderId)
		{
			return ServiceClient.Call(s => s.UpdateRegisterOrder(ServiceClient.UserId, orderId));
		}

		public static Response UnregisterAccount()
		{
			return ServiceClient.Call(s => s.UnregisterAccount(ServiceClient.UserId));
		}

		/// <summary>Opens an order: paid by card at Order.issuerUrl when pin is empty, else with the registered card.</summary>
		public static LiquixOrderResponse OneShotReload(int paymentMethodId, int amountInCents, string pin)
		{
			return ServiceClient.Call(s => s.OneShotReload(ServiceClient.UserId, paymentMethodId, amountInCents, pin));
		}

		/// <summary>Asks whether the order is paid; a paid order tops the account up.</summary>
		public static LiquixOrderStatusResponse UpdateOrder(string orderId)
		{
			return ServiceClient.Call(s => s.UpdateOrder(ServiceClient.UserId, orderId));
		}

		/// <summary>Sets the reload schedule: amount in whole units, "WEEKLY" or "MONTHLY", the day as text.</summary>
		public static Response UpdateDevice(decimal amount, string frequency, string day, string pin)
		{
			return ServiceClient.Call(s => s.UpdateDevice(ServiceClient.UserId, amount, frequency, day, pin));
		}
	}
}
