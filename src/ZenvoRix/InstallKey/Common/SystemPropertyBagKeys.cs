/*
 * Key names for the Surety properties stored in its SystemPropertyBag.
 */
namespace ZenvoRix.InstallKey.Common
{
	internal class SystemPropertyBagKeys
	{
		public const string CustomerName = "CustomerName";
		public const string TrialExpires = "TrialExpires";
		public const string IsTrial = "IsTrial";
	}
}
