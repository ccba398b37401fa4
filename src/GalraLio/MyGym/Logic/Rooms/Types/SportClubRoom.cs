namespace GalraLio.MyGym.Logic.Rooms.Types
{
	/// <summary>
	/// The sport club, where sportsmen train; its first expansion unlocks the club.
	/// </summary>
	public class SportClubRoom : Room
	{
		public SportClubRoom(IRoomSetupDataInfo setupData, RoomData data)
			: base(setupData, data)
		{
		}
	}
}
