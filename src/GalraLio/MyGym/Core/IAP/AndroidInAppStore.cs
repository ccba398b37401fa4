/*
 * An IAPManager that differs from its base only in the store name it reports.
 */
namespace GalraLio.MyGym.Core.IAP
{
	public class AndroidInAppStore : IAPManager
	{
		protected override string StoreName => "Google Play billing";
	}
}
