namespace GalraLio.MyGym.Data.Room
{
	/// <summary>
	/// The kinds of room the club is built from; Room names and localisation keys use ToString().
	/// </summary>
	public enum RoomType
	{
		FitnessRoom,
		SportClub,
		JuiceCafe,
	}
}
