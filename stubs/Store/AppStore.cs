// Stand-in for the app store's in-app purchase service, which can't be reached here. It answers
// every purchase unpaid, restores nothing and is never on trial; only a test's own call to MarkPaid
// makes it answer paid.
using System.Collections.Generic;

namespace Store
{
	public static class AppStore
	{
		static readonly HashSet<string> paid = new HashSet<string>();

		/// <summary>True when the product was paid for.</summary>
		public static bool Purchase(string productId) { return paid.Contains(productId); }

		/// <summary>True while the product's licence is active: only once it was paid for.</summary>
		public static bool IsLicensed(string productId) { return paid.Contains(productId); }

		/// <summary>The products bought earlier on this account: none.</summary>
		public static string[] Restore() { return new string[0]; }

		public static bool OnTrial { get { return false; } }

		/// <summary>For tests only.</summary>
		public static void MarkPaid(string productId) { paid.Add(productId); }
		public static void Clear() { paid.Clear(); }
	}
}
