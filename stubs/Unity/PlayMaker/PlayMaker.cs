// Stand-in for the PlayMaker state-machine plug-in: PlayMakerFSM (a MonoBehaviour) and, in
// HutongGames.PlayMaker, Fsm, FsmState, FsmTransition, FsmStateAction, FsmVariables and the variables
// FsmFloat/FsmInt/FsmString/FsmGameObject/FsmArray, FsmEvent.
// The machine starts in startState at the component's Start and is run by the player loop: entering
// a state calls OnEnter of its actions in order, every frame OnUpdate of the unfinished ones, leaving
// it OnExit of those entered. Disabling the component leaves the active state; enabled again, the
// machine starts over in startState. An event (Fsm.Event, SendEvent) follows the active state's transition
// for it at once (no transition: ignored); when every action of the active state has called Finish()
// the event "FINISHED" is sent. Action fields of variable types that are missing are "None"
// (IsNone); one with a Name is the FSM variable of that name (shared by every action and by
// FsmVariables; made on first use). An event sent to an enabled machine before its Start starts it
// first (a cut scene is played right after it is instantiated).
// As data (fields of the component in a .prefab.json; "$type" must come first in its object):
//   { "type": "PlayMakerFSM", "fields": {
//       "startState": "Intro",
//       "variables": [ { "$type": "HutongGames.PlayMaker.FsmArray", "Name": "PrizeIconArray" } ],
//       "states": [ { "name": "Intro",
//           "actions": [ { "$type": "Full.Action.TypeName", "X": { "Value": 2.5 }, "Person": { "Name": "Cell" },
//                          "FinishEvent": { "Name": "Done" } } ],
//           "transitions": [ { "event": "FINISHED", "to": "Next" }, { "event": "Done", "to": "End" } ] } ] } }
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public string startState;
	public List<NamedVariable> variables = new List<NamedVariable>();
	public List<FsmState> states = new List<FsmState>();

	[NonSerialized] Fsm fsm;

	public Fsm Fsm => fsm ??= new Fsm(this);
	public FsmVariables FsmVariables => Fsm.Variables;

	public void SendEvent(string eventName) => Fsm.Event(eventName);

	[NonSerialized] bool started;

	void Start() { started = true; Fsm.Start(); }
	void OnEnable() { if (started) Fsm.Start(); }
	void OnDisable() => Fsm.Stop();
	void Update() => Fsm.Update();
}

namespace HutongGames.PlayMaker
{
	public class FsmState
	{
		public string name;
		public List<FsmStateAction> actions = new List<FsmStateAction>();
		public List<FsmTransition> transitions = new List<FsmTransition>();
	}

	public class FsmTransition
	{
		public string @event;
		public string to;
	}

	public abstract class FsmStateAction
	{
		[NonSerialized] internal bool entered;

		[field: NonSerialized] public Fsm Fsm { get; internal set; }
		[field: NonSerialized] public bool Finished { get; internal set; }

		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }

		/// <summary>This action is done: it gets no more OnUpdate.</summary>
		public void Finish() => Finished = true;
	}

	public class FsmEvent
	{
		public string Name;
	}

	public abstract class NamedVariable
	{
		public string Name;
		public bool IsNone;
	}

	public class FsmFloat : NamedVariable { public float Value; }
	public class FsmInt : NamedVariable { public int Value; }
	public class FsmString : NamedVariable { public string Value; }
	public class FsmGameObject : NamedVariable { public GameObject Value; }
	public class FsmArray : NamedVariable { public object[] Values = new object[0]; }

	public class FsmVariables
	{
		readonly List<NamedVariable> variables;

		internal FsmVariables(List<NamedVariable> variables) { this.variables = variables; }

		/// <summary>The array variable of that name, or null.</summary>
		public FsmArray GetFsmArray(string name) => variables.OfType<FsmArray>().FirstOrDefault(v => v.Name == name);

		internal NamedVariable Share(NamedVariable variable)
		{
			var shared = variables.FirstOrDefault(v => v.Name == variable.Name && v.GetType() == variable.GetType());
			if (shared == null) variables.Add(shared = variable);
			return shared;
		}
	}

	public class Fsm
	{
		readonly PlayMakerFSM owner;
		int stateChanges;

		internal Fsm(PlayMakerFSM owner)
		{
			this.owner = owner;
			Variables = new FsmVariables(owner.variables);
		}

		public GameObject GameObject => owner.gameObject;
		public FsmVariables Variables { get; }
		public FsmState ActiveState { get; private set; }

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null) Event(fsmEvent.Name);
		}

		public void Event(string eventName)
		{
			if (ActiveState == null && owner.isActiveAndEnabled) Start();
			var transition = ActiveState?.transitions.FirstOrDefault(t => t.@event == eventName);
			if (transition != null) SetState(transition.to);
		}

		internal void Start()
		{
			if (ActiveState != null) return;
			foreach (var action in owner.states.SelectMany(s => s.actions))
			{
				action.Fsm = this;
				foreach (var field in action.GetType().GetFields().Where(f => typeof(NamedVariable).IsAssignableFrom(f.FieldType)))
				{
					var variable = (NamedVariable)field.GetValue(action);
					if (variable == null)
					{
						variable = (NamedVariable)Activator.CreateInstance(field.FieldType);
						variable.IsNone = true;
						field.SetValue(action, variable);
					}
					else if (!string.IsNullOrEmpty(variable.Name))
						field.SetValue(action, Variables.Share(variable));
				}
			}
			SetState(owner.startState);
		}

		internal void Stop()
		{
			SetState(null);
		}

		void SetState(string name)
		{
			var next = name == null ? null : owner.states.FirstOrDefault(s => s.name == name)
				?? throw new InvalidOperationException($"FSM on '{owner.name}' has no state '{name}'");
			if (ActiveState != null)
				foreach (var action in ActiveState.actions.Where(a => a.entered))
				{
					action.entered = false;
					action.OnExit();
				}
			ActiveState = next;
			var change = ++stateChanges;
			if (next == null) return;
			foreach (var action in next.actions) action.Finished = false;
			foreach (var action in next.actions)
			{
				action.entered = true;
				action.OnEnter();
				if (change != stateChanges) return;
			}
			CheckFinished();
		}

		internal void Update()
		{
			if (ActiveState == null) return;
			var change = stateChanges;
			foreach (var action in ActiveState.actions.Where(a => !a.Finished).ToList())
			{
				action.OnUpdate();
				if (change != stateChanges) return;
			}
			CheckFinished();
		}

		void CheckFinished()
		{
			if (ActiveState.actions.All(a => a.Finished)) Event("FINISHED");
		}
	}
}
