using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Storables;
using GalraLio.MyGym.Presentation.Base;
using GalraLio.MyGym.Presentation.Providers;
using GalraLio.MyGym.View.UI.WindowTypes;

namespace GalraLio.MyGym.Presentation.Facades
{
	/// <summary>
	/// The player's belongings in the scene: the storage and its warnings.
	/// </summary>
	public class PresentationPlayerProfile : BasePresenter, IPlayerProfileInteractionProvider
	{
		[Inject]
		public IStorage storage { get; set; }

		/// <summary>
		/// Tells the player the storage is full; with showTutorial, continuing opens the storage
		/// to show where to make room.
		/// </summary>
		public void WarnStorageIsFull(bool showTutorial)
		{
			gui.confirmWnd.QueueModalConfirmMessage(Loc.Get("storageHeader"), Loc.Get("storageIsFullMessage"),
				showTutorial ? () => gui.windows.Show(new StorageWindowType()) : null,
				Loc.Get("idContinue"), null, null);
		}
	}
}
