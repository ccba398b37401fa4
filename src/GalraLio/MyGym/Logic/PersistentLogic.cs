using System;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.FacadesBase;
using GalraLio.MyGym.Logic.Serialization;

namespace GalraLio.MyGym.Logic
{
	/// <summary>
	/// A logic facade that keeps its state in one save model: the model is replaced on every load
	/// and handed out as is on save.
	/// </summary>
	public abstract class PersistentLogic<T> : LogicComponent, IPersistent<T> where T : class, IComponentSave, new()
	{
		protected T data = new T();

		public Priority LoadPriority
		{
			get { return Priority.Simple; }
		}

		/// <summary>
		/// Called whenever data is replaced.
		/// </summary>
		protected virtual void OnDataChanged()
		{
		}

		/// <summary>
		/// Lets saved countdowns catch up with the time the game was closed.
		/// </summary>
		protected virtual void OnPostLoad(float offlineSeconds)
		{
		}

		private void Replace(T value)
		{
			data = value;
			OnDataChanged();
		}

		void IPersistent.InitDefaultData()
		{
			Replace(new T());
		}

		bool IPersistent<T>.Deserialize(T model)
		{
			Replace(model);
			return true;
		}

		T IPersistent<T>.Serialize()
		{
			return data;
		}

		void IPersistent.OnPreLoad()
		{
		}

		void IPersistent.OnLoaded(bool success)
		{
		}

		void IPersistent.OnPostLoad(TimeSpan timePassedSinceSave, DateTime loadTimeUTC)
		{
			OnPostLoad((float)timePassedSinceSave.TotalSeconds);
		}

		void IPersistent.OnLoadSkipped()
		{
			Replace(new T());
		}
	}
}
