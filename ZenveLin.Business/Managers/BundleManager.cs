using System.Collections.Generic;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.Base;
using ZenveLin.Business.BL;
using ZenveLin.Business.Exceptions;

namespace ZenveLin.Business.Managers
{
	/// <summary>The bundle catalogue and the logged-in account's bundles. An error answer raises ServiceException.</summary>
	public static class BundleManager
	{
		/// <summary>The catalogue, in the service's order.</summary>
		public static WebAvailableBundle[] GetNewServiceBundles()
		{
			return ServiceClient.Checked(ServiceClient.Call(s => s.GetAvailableBundles())).Bundles;
		}

		/// <summary>The catalogue as bundles without lines, in the same order.</summary>
		public static IList<Bundle> GetNewBundles()
		{
			List<Bundle> bundles = new List<Bundle>();
			foreach (WebAvailableBundle offer in GetNewServiceBundles())
				bundles.Add(NewBundle(offer.Id, offer.Description, offer.BundleRecurrence));
			return bundles;
		}

		/// <summary>The account's bundles with their lines.</summary>
		public static IList<Bundle> GetBundles()
		{
			List<Bundle> bundles = new List<Bundle>();
			foreach (WebBundle held in ServiceClient.Checked(ServiceClient.Call(s => s.GetBundles(ServiceClient.UserId))).Bundles)
			{
				Bundle bundle = NewBundle(held.Id, held.Name, held.BundleRecurrence);
				foreach (WebBundleLine line in held.Lines)
					bundle.BundleLines.Add(new BundleLine { TrafficType = line.TrafficType, PercentUsed = line.PercentUsed, Description = line.Description, ValidUntil = line.ValidUntil });
				bundles.Add(bundle);
			}
			return bundles;
		}

		/// <summary>One of the account's bundles.</summary>
		public static Bundle GetBundle(int id)
		{
			foreach (Bundle bundle in GetBundles())
				if (bundle.Id == id)
					return bundle;
			throw new ServiceException(1, "You have no bundle with this id.");
		}

		private static Bundle NewBundle(int id, string name, BundleRecurrence recurrence)
		{
			return new Bundle { Id = id, Name = name, Index = recurrence.ToString(), BundleRecurrence = recurrence, BundleLines = new List<BundleLine>() };
		}
	}
}
