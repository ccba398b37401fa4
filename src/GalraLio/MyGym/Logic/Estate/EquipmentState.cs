namespace GalraLio.MyGym.Logic.Estate
{
	public enum EquipmentState
	{
		/// <summary>Placed in the room's layout but not bought yet.</summary>
		Locked,
		Assembling,
		Working,
	}
}
