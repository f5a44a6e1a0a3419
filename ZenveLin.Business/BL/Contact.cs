namespace ZenveLin.Business.BL
{
	/// <summary>A labelled row of a list. Index, the section key, is never null: unset, it is the Type.</summary>
	public class Contact
	{
		private string index;

		public string Id { get; set; }
		public string Type { get; set; }
		public string Value { get; set; }

		public string Index
		{
			get { return index ?? Type ?? ""; }
			set { index = value; }
		}
	}
}
