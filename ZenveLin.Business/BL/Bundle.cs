using System;
using System.Collections.Generic;
using ZenveLin.Business.AdministrationService;

namespace ZenveLin.Business.BL
{
	/// <summary>A bundle as the lists show it. Name is HTML, "&lt;br /&gt;" between its parts; Index is the list's section key.</summary>
	public class Bundle
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Index { get; set; }
		public BundleRecurrence BundleRecurrence { get; set; }
		public List<BundleLine> BundleLines { get; set; }
	}

	/// <summary>One allowance of a bundle: PercentUsed runs from 0 to 100.</summary>
	public class BundleLine
	{
		public string TrafficType { get; set; }
		public int PercentUsed { get; set; }
		public string Description { get; set; }
		public DateTime ValidUntil { get; set; }
	}
}
