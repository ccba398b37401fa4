namespace GalraLio.MyGym.Core.Analytics.Platforms
{
	using System.Threading.Tasks;

	public interface IAnalyticsPlatform
	{
		/// <summary>
		/// True when the platform is ready to use.
		/// </summary>
		Task<bool> InitAsync();
	}
}
