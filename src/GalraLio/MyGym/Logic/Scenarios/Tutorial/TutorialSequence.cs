/*
 * Abstract base for tutorial sequences: Scenarios with editor-set flags for HUD blocking, save
 * blocking and blocking, plus a priority and a single GameMode. Subclasses supply Id and IsNeeded
 * and may override Init and Priority.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using Core;
	using JetBrains.Annotations;
	using Serialization;
	using UnityEngine;
	
	public abstract class TutorialSequence : Scenario
	{
		[UnityEngine.SerializeField]
		[EditorAssigned]
		protected bool blockHud = true;
		
		[UnityEngine.SerializeField]
		[EditorAssigned]
		protected bool blockSave = true;
		
		[UnityEngine.SerializeField]
		[EditorAssigned]
		protected bool isBlocking = true;

		[UnityEngine.SerializeField]
		[EditorAssigned]
		protected Priority priority = Priority.Simple;
		
		public abstract bool IsNeeded{ get; }

		[EditorAssigned]
		[SerializeField]
		protected GameMode Mode;

		public bool BlockHud
		{
			get { return blockHud; }
		}

		public bool NeedBlockGameSave 
		{
			get { return blockSave; }
		}

		public bool IsBlocking
		{
			get { return isBlocking; }
		}

		/// <summary>
		/// Default precondition, true. Subclasses return false when a required room or feature
		/// state is missing, and some subscribe to events here.
		/// </summary>
		public virtual bool Init()
		{
			return true;
		}
		
		public virtual Priority Priority
		{
			get { return priority; }
		}

		/// <summary>
		/// Exact match against the single serialized Mode.
		/// </summary>
		public bool IsAvailableOn(GameMode mode)
		{
			return (mode == Mode);
		}
	}
}
