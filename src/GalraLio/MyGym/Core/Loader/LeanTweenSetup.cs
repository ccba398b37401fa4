/*
 * Sets the size of LeanTween's tween pool when the component wakes, and offers a diagnostic that
 * logs the running tweens. The dump reads LeanTween's private tweens array by reflection. It logs
 * each active slot with the scene path of its transform or rect transform.
 */
using System.Reflection;
using UnityEngine;

namespace GalraLio.MyGym.Core.Loader
{
	public class LeanTweenSetup : MonoBehaviour
	{
		[SerializeField]
		protected int leanTweenMaxTweens = 500;

		private void Awake()
		{
			// Zero or a negative value skips this call and leaves LeanTween's own initialisation
			// as it is.
			if (leanTweenMaxTweens > 0)
			{
				LeanTween.init(leanTweenMaxTweens);
			}
		}

		public static void DumpLeanTweenStats()
		{
			var running = LeanTween.tweensRunning;
			if (running > 0)
				Debug.LogWarningFormat("LeanTween stats: {0}/{1}.", running, LeanTween.maxSimulataneousTweens);

			var type = typeof(LeanTween);
			if (type == null)
				return;

			var field = type.GetField("tweens", BindingFlags.Static | BindingFlags.NonPublic);
			if (field == null)
				return;

			var tweens = (LTDescr[])field.GetValue(null);
			if (tweens == null)
				return;

			// The bound is inclusive, so slots 0 through maxSearch are scanned.
			for (int i = 0; i <= LeanTween.maxSearch; i++)
			{
				if (tweens[i].toggle == true)
				{
					LTDescr lt = tweens[i];
					var name = lt.trans != null? lt.trans.GetScenePath() : lt.rectTransform != null? lt.rectTransform.GetScenePath() : "<null>";
					Debug.LogWarningFormat("LeanTween running: [{0}]: {1}", i, name);
				}
			}
		}
	}
}
