namespace GalraLio.MyGym.Data.Person.Info
{
	/// <summary>
	/// What the club's views read of a gym visitor.
	/// </summary>
	public interface IPersonVisitorInfo
	{
		int id { get; }

		PersonState state { get; }
	}
}
