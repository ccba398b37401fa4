using GalraLio.MyGym.Logic.Core.Saves.Data;

namespace GalraLio.MyGym.Logic.Core.Saves.Conflicts
{
	/// <summary>
	/// Chooses between the local and the remote save; either may be null.
	/// </summary>
	public interface IAutoConflictSolver
	{
		SaveFile Solve(SaveFile local, SaveFile remote);
	}

	/// <summary>
	/// The save written last wins; on a tie, or without timestamps, the local one.
	/// </summary>
	public class LatestSaveConflictSolver : IAutoConflictSolver
	{
		public SaveFile Solve(SaveFile local, SaveFile remote)
		{
			if (local == null || remote == null)
			{
				return local ?? remote;
			}
			var localTime = local.Header?.SaveTimestamp?.UtcTime;
			var remoteTime = remote.Header?.SaveTimestamp?.UtcTime;
			return remoteTime > localTime ? remote : local;
		}
	}

	/// <summary>
	/// Always the remote save, e.g. when inspecting another player's data.
	/// </summary>
	public class RemoteOnlyConflictSolver : IAutoConflictSolver
	{
		public SaveFile Solve(SaveFile local, SaveFile remote)
		{
			return remote;
		}
	}
}
