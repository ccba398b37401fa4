using System.Threading.Tasks;

namespace GalraLio.MyGym.Core.IAP
{
	/// <summary>
	/// The platform's store for in-app purchases. This build carries no billing library, so every
	/// purchase is answered as not paid.
	/// </summary>
	public abstract class IAPManager
	{
		protected abstract string StoreName { get; }

		/// <summary>
		/// True once the product is paid.
		/// </summary>
		public Task<bool> PurchaseAsync(string productId)
		{
			Debug.LogWarning(string.Format("{0}: purchase of {1} is not paid, no billing available", StoreName, productId));
			return Task.FromResult(false);
		}
	}
}
