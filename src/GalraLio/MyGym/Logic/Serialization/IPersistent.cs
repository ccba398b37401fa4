using System;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;

namespace GalraLio.MyGym.Logic.Serialization
{
	/// <summary>
	/// Order of work: higher first (saves are loaded, add-ons installed, tutorials started).
	/// </summary>
	public enum Priority
	{
		Simple = 0,
		Normal = 1,
	}

	public enum ScheduledSaveType
	{
		/// <summary>Written at the end of the current frame.</summary>
		SaveOnThisFrame,

		/// <summary>Written after a short delay, so several changes go in one write.</summary>
		SaveSoon,
	}

	/// <summary>
	/// A component whose state is a part of the save. The Saver calls, in this order: OnPreLoad;
	/// then Deserialize + OnLoaded (part present), InitDefaultData (part missing) or OnLoadSkipped
	/// (part unreadable); then, after every component is loaded, OnPostLoad with the offline time.
	/// </summary>
	public interface IPersistent
	{
		Priority LoadPriority { get; }

		void InitDefaultData();

		void OnPreLoad();

		void OnLoaded(bool success);

		void OnPostLoad(TimeSpan timePassedSinceSave, DateTime loadTimeUTC);

		void OnLoadSkipped();
	}

	/// <summary>
	/// T is the component's part of the save, stored under T's [SaveComponent] name.
	/// </summary>
	public interface IPersistent<T> : IPersistent where T : IComponentSave
	{
		bool Deserialize(T model);

		T Serialize();
	}
}
