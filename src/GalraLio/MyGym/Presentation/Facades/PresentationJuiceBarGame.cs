using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Logic.JuiceBar.Facade;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Presentation.Base;

namespace GalraLio.MyGym.Presentation.Facades
{
	public class PresentationJuiceBarGame : BasePresenter
	{
		[Inject]
		public LogicJuiceBar LogicJuiceBar { get; set; }

		[Inject]
		public IRoomManager RoomManager { get; set; }

		/// <summary>
		/// A click on the juice bar in the city: below its level the room shows why it is locked
		/// ("unlock{room name}Message" with the level), otherwise the player goes to the room.
		/// </summary>
		public void CityClickLocker()
		{
			var feature = LogicJuiceBar.CanUseMyFeature;
			if (feature.Type == CanUseFeatureResult.ResultType.LockedNeededLevel)
			{
				var roomName = RoomManager.GetRoomNameOfType(RoomType.JuiceCafe);
				FindObjectOfType<RoomsPresenterBase>().GetRoomOfType(RoomType.JuiceCafe)
					.ShowLockedView(Loc.Get($"unlock{roomName}Message", feature.Level));
			}
			else
			{
				RoomManager.TryTransitTo(RoomType.JuiceCafe);
			}
		}
	}
}
