using System;

namespace ZenveLin.Business.Util
{
	public static class Settings
	{
		public const string DefaultServiceUrl = "http://127.0.0.1:5080/AdministrationService.svc";

		/// <summary>The service's address: ZENVELIN_SERVICE_URL, else the default. Read at each call.</summary>
		public static string ServiceUrl
		{
			get
			{
				string url = Environment.GetEnvironmentVariable("ZENVELIN_SERVICE_URL");
				return string.IsNullOrEmpty(url) ? DefaultServiceUrl : url;
			}
		}
	}
}
