namespace GalraLio.MyGym.Data.Person.Info
{
	/// <summary>
	/// A client of the juice bar.
	/// </summary>
	public interface IPersonJuicerInfo
	{
		int id { get; }

		PersonState state { get; }
	}
}
