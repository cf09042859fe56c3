/*
 * Provides read-only tag name strings for the payment zone, player, assistant and visitor objects.
 */
namespace CodeBase.CommonCode
{
	public static class Tags
	{
		public static string PaymentZone { get; } = "PaymentZone";

		public static string Player { get; } = "Player";

		public static string Assistant { get; } = "Assistant";

		public static string Visitor { get; } = "Visitor";
	}
}
