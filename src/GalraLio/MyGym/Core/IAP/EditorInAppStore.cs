/*
 * Another IAPManager that differs from its base only in its store name.
 */
namespace GalraLio.MyGym.Core.IAP
{
	public class EditorInAppStore : IAPManager
	{
		protected override string StoreName => "Editor store";
	}
}
