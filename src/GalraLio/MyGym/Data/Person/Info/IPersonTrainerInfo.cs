namespace GalraLio.MyGym.Data.Person.Info
{
	/// <summary>
	/// A trainer hired by the club.
	/// </summary>
	public interface IPersonTrainerInfo
	{
	}
}
