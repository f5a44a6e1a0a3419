namespace ZenveLin.Business.BL
{
	/// <summary>
	/// The logged-in account as the phone stores it (XmlSerializer). Lcid is the language's LCID
	/// (such as 2067); ArtaLanguageId the service's language id (1 EN, 2 FR, 3 NL, 4 DE).
	/// ReloadFrequency is "WEEKLY", "MONTHLY" or none; ReloadDay 1 (Sunday) to 7 weekly, 1 to 28 monthly.
	/// </summary>
	public class AccountInformation
	{
		public string UserId { get; set; }
		public string Username { get; set; }
		public string PhoneNumber { get; set; }
		public string Email { get; set; }
		public string Name { get; set; }
		public string Street { get; set; }
		public string ZipCode { get; set; }
		public string City { get; set; }
		public string SimCode { get; set; }
		public string PukCode { get; set; }
		public int Lcid { get; set; }
		public int ArtaLanguageId { get; set; }
		public bool IsActivated { get; set; }
		public bool DeviceAdded { get; set; }
		public int? ReloadAmountInCents { get; set; }
		public string ReloadFrequency { get; set; }
		public int? ReloadDay { get; set; }
	}
}
