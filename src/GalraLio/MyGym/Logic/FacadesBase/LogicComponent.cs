using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.Presentation.Base;

namespace GalraLio.MyGym.Logic.FacadesBase
{
	/// <summary>
	/// A logic facade: a plain class bound as a singleton. Once injected it registers with the
	/// LogicGuard (and, when persistent, with the Saver) and runs Start.
	/// </summary>
	public abstract class LogicComponent
	{
		[Inject]
		public LogicGuard LogicGuard { get; set; }

		[Inject]
		public ISaver Saver { get; set; }

		[PostConstruct]
		public void Construct()
		{
			LogicGuard.Register(this);
			var persistent = this as IPersistent;
			if (persistent != null)
			{
				Saver.Register(persistent);
			}
			Start();
		}

		protected virtual void Start()
		{
		}

		protected virtual void CleanUp()
		{
		}

		public virtual void OnGameStarted(bool isInitialSave)
		{
		}

		internal void CallCleanUp()
		{
			CleanUp();
		}

		protected void ScheduleSave(ScheduledSaveType type)
		{
			Saver.ScheduleSave(type);
		}
	}

	/// <summary>
	/// A logic facade paired with its presenter, the scene's TPresenter.
	/// </summary>
	public abstract class LogicComponent<TPresenter, TLogic> : LogicComponent
		where TPresenter : BasePresenter<TPresenter, TLogic>
		where TLogic : LogicComponent<TPresenter, TLogic>
	{
		protected TPresenter Presenter
		{
			get { return BasePresenter<TPresenter, TLogic>.Instance; }
		}
	}
}
