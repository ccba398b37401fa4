namespace GalraLio.MyGym.Core.Analytics {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using Platforms;
	using GalraLio.MyGym.Logic.Core.Saves;
	using strange.extensions.injector.api;

	/// <summary>
	/// Starts the analytics platforms and records the game's events in the log. It is also the
	/// controller that tells the platforms the customer id and the in-app purchase count.
	/// </summary>
	public class AnalyticsManager : IAnalytics, IAnalyticsPlatformController {
		public event Action<string> onSetCustomerId;
		public event Action<int> onSetInAppsCountEvent;

		[Inject]
		public IInjectionBinder Binder { get; set; }

		[Inject]
		public LocallySavedData LocallySavedData { get; set; }

		/// <summary>
		/// Platforms that fail to start are logged; the customer id follows, which gives a platform
		/// that could not start its second chance.
		/// </summary>
		public async Task InitAsync() {
			var platforms = new List<IAnalyticsPlatform> { new SoomlaTracebackPlatform(this) };
			foreach (var platform in platforms) {
				Binder.injector.Inject(platform, false);
				if (!await platform.InitAsync())
					Debug.LogWarning(string.Format("Analytics platform {0} did not start", platform.GetType().Name));
			}
			SetCustomerId(LocallySavedData.ClientId);
		}

		public void SetCustomerId(string id) {
			onSetCustomerId?.Invoke(id);
		}

		public void SetInAppsCount(int count) {
			onSetInAppsCountEvent?.Invoke(count);
		}

		public void GameEvent(string name, params GameEventParam[] parameters) {
			Debug.Log(string.Format("Analytics event '{0}' [{1}]", name, string.Join(", ", parameters.Select(p => p.ToString()))));
		}

		public void TutorialStartEvent() {
			GameEvent("Tutorial Start");
		}

		public void TutorialStepEvent(int step) {
			GameEvent("Tutorial Step", new GameEventParam("Step", step));
		}

		public void TutorialFinishEvent() {
			GameEvent("Tutorial Finish");
		}
	}
}
