using GalraLio.MyGym.Presentation.Facades;
using GalraLio.MyGym.Presentation.Providers;
using GalraLio.MyGym.View.UI;

namespace GalraLio.MyGym.Presentation.Base
{
	/// <summary>
	/// A presenter in the scene, injected from the game context. Every presenter reaches the UI
	/// root and the interaction providers of the scene.
	/// </summary>
	public abstract class BasePresenter : strange.extensions.mediation.impl.View
	{
		public GUIRoot gui => GUIRoot.instance;

		public IClubInteractionProvider clubInteractionProvider => FindObjectOfType<RoomsPresenterBase>();

		public IEquipmentInteractionProvider equipmentInteractionProvider => FindObjectOfType<RoomsPresenterBase>();

		public IPlayerProfileInteractionProvider playerProfileInteractionProvider => FindObjectOfType<PresentationPlayerProfile>();
	}

	/// <summary>
	/// The presenter of a logic component: the scene's one instance (Instance) and its logic,
	/// injected from the context.
	/// </summary>
	public abstract class BasePresenter<TPresenter, TLogic> : BasePresenter
	{
		public static TPresenter Instance { get; private set; }

		[Inject]
		public TLogic logic { get; set; }

		protected override void Awake()
		{
			Instance = (TPresenter)(object)this;
			base.Awake();
		}

		protected override void OnDestroy()
		{
			if (ReferenceEquals(Instance, this))
				Instance = default(TPresenter);
			base.OnDestroy();
		}
	}
}
