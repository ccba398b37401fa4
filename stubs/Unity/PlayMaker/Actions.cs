// Stand-in for the state-machine plug-in's stock actions (HutongGames.PlayMaker.Actions) that the
// scene's machines use: call a method of a component, activate an object, wait, and show an
// array variable's values on UI Images and Texts.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>Calls the component's public method of that name (no parameters), then finishes.</summary>
	public class CallMethod : FsmStateAction
	{
		public Component behaviour;
		public string methodName;

		public override void OnEnter()
		{
			Finish();
			behaviour.GetType().GetMethod(methodName, System.Type.EmptyTypes).Invoke(behaviour, null);
		}
	}

	/// <summary>Activates the object; with resetOnExit, deactivates it when the state is left.</summary>
	public class ActivateGameObject : FsmStateAction
	{
		public GameObject gameObject;
		public bool resetOnExit;

		public override void OnEnter()
		{
			gameObject.SetActive(true);
			Finish();
		}

		public override void OnExit()
		{
			if (resetOnExit) gameObject.SetActive(false);
		}
	}

	/// <summary>Finishes after that many seconds of game time.</summary>
	public class Wait : FsmStateAction
	{
		public FsmFloat time;
		float elapsed;

		public override void OnEnter() => elapsed = 0;

		public override void OnUpdate()
		{
			elapsed += Time.deltaTime;
			if (elapsed >= time.Value) Finish();
		}
	}

	/// <summary>
	/// Shows the array's values on the targets in order, then finishes: a Sprite on an Image, other
	/// values as a Text's text; targets beyond the array are cleared.
	/// </summary>
	public class ArrayToUi : FsmStateAction
	{
		public FsmArray array;
		public List<Component> targets = new List<Component>();

		public override void OnEnter()
		{
			for (var i = 0; i < targets.Count; i++)
			{
				var value = i < array.Values.Length ? array.Values[i] : null;
				if (targets[i] is Image image) image.sprite = value as Sprite;
				else if (targets[i] is Text text) text.text = value?.ToString() ?? "";
			}
			Finish();
		}
	}
}
