namespace GalraLio.MyGym.Core.Analytics.Platforms
{
	using System;

	/// <summary>
	/// What the analytics manager tells its platforms.
	/// </summary>
	public interface IAnalyticsPlatformController
	{
		event Action<string> onSetCustomerId;
		event Action<int> onSetInAppsCountEvent;
	}
}
