/*
 * Presenter that opens the sport agency window through its base's gui windows.
 */
using GalraLio.MyGym.Presentation.Base;
using GalraLio.MyGym.View.UI.WindowTypes;

namespace GalraLio.MyGym.Presentation.Facades
{
	public class PresentationSportAgency : BasePresenter
	{
		public void ShowView()
		{
			gui.windows.Show(new SportAgencyWindowType());
		}
	}
}
