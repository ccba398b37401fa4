namespace GalraLio.MyGym.Logic.Core
{
	public enum GameMode
	{
		Main,
		Demo,
	}

	/// <summary>
	/// Session-wide state of the game.
	/// </summary>
	public class Game
	{
		/// <summary>
		/// Set once the save is loaded and the logic components were told the game started.
		/// </summary>
		public bool HasStarted { get; set; }

		/// <summary>
		/// True when no save existed at launch.
		/// </summary>
		public bool IsFirstSession { get; set; }

		/// <summary>
		/// A read-only game shows another player's data and never writes saves.
		/// </summary>
		public bool IsReadOnly { get; private set; }

		public GameMode Mode { get; set; }

		public bool IsInMainMode
		{
			get { return Mode == GameMode.Main; }
		}

		public void SwitchToReadOnly()
		{
			IsReadOnly = true;
		}
	}
}
