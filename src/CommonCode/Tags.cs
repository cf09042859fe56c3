namespace CodeBase.CommonCode
{
	/// <summary>
	/// Shared object tag names, read-only to callers.
	/// </summary>
	public static class Tags
	{
		public static string PaymentZone { get; }

		public static string Player { get; }

		public static string Assistant { get; }

		public static string Visitor { get; }
	}
}
