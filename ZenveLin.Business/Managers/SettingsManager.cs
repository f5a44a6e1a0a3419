/*
 * Passes help and language requests to the service; SetLanguages routes its answer through
 * AccountManager.Store, so a successful change rewrites the stored account and the userId cookie.
 */
using ZenveLin.Business.AdministrationService;
using ZenveLin.Business.Base;

namespace ZenveLin.Business.Managers
{
	public static class SettingsManager
	{
		public static HelpInformation GetHelpInformation()
		{
			return ServiceClient.Call(s => s.GetHelpInformation());
		}

		public static LanguagesResponse GetLanguages()
		{
			return ServiceClient.Call(s => s.GetLanguages());
		}

		/// <summary>On success the stored account's Lcid and ArtaLanguageId follow.</summary>
		public static Response SetLanguages(int languageId)
		{
			return AccountManager.Store(ServiceClient.Call(s => s.SetLanguage(ServiceClient.UserId, languageId)));
		}
	}
}
