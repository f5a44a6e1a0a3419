using System;
using System.ServiceModel;
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.BL;
using ZenveLin.Business.Exceptions;
using ZenveLin.Business.Util;

namespace ZenveLin.Business.Base
{
	/// <summary>
	/// The managers' common access to the operator's service: one channel a call, synchronous.
	/// </summary>
	public static class ServiceClient
	{
		private static ChannelFactory<IAdministrationService> factory;
		private static string factoryUrl;
		private static readonly object factoryLock = new object();

		/// <summary>The logged-in user's id, as the cookie "userId" holds it.</summary>
		public static string UserId
		{
			get { return CookieManager.GetCookieValue("userId"); }
		}

		/// <summary>Makes the call; a service that can't be reached raises ServiceException.</summary>
		public static T Call<T>(Func<IAdministrationService, T> call)
		{
			IAdministrationService channel = Factory().CreateChannel();
			ICommunicationObject communication = (ICommunicationObject)channel;
			try
			{
				T answer = call(channel);
				communication.Close();
				return answer;
			}
			catch (Exception e) when (e is CommunicationException || e is TimeoutException)
			{
				throw new ServiceException(-1, "The service could not be reached.", e);
			}
			finally
			{
				if (communication.State != CommunicationState.Closed)
					communication.Abort();
			}
		}

		/// <summary>Hands on a successful answer; an error answer raises ServiceException.</summary>
		public static T Checked<T>(T answer) where T : Response
		{
			if (answer.ErrorCode != 0)
				throw new ServiceException(answer.ErrorCode, answer.ErrorMessage);
			return answer;
		}

		/// <summary>The factory for the current endpoint setting, made anew when the setting changes.</summary>
		private static ChannelFactory<IAdministrationService> Factory()
		{
			string url = Settings.ServiceUrl;
			lock (factoryLock)
			{
				if (factoryUrl != url)
				{
					factory = new ChannelFactory<IAdministrationService>(new BasicHttpBinding(), new EndpointAddress(url));
					factoryUrl = url;
				}
				return factory;
			}
		}
	}
}
