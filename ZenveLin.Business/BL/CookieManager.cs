using System.Collections.Generic;

namespace ZenveLin.Business.BL
{
	/// <summary>
	/// The session's name/value pairs, in memory. Setting collection to null drops them all; a
	/// missing one reads as "".
	/// </summary>
	public static class CookieManager
	{
		public static Dictionary<string, string> collection = new Dictionary<string, string>();

		public static string GetCookieValue(string name)
		{
			Dictionary<string, string> cookies = collection;
			string value;
			if (cookies == null || !cookies.TryGetValue(name, out value))
				return "";
			return value ?? "";
		}

		public static void SetCookie(string name, string value)
		{
			if (collection == null)
				collection = new Dictionary<string, string>();
			collection[name] = value;
		}
	}
}
