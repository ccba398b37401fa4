/*
 * Names the two states of the game: start-up and the game itself.
 */
namespace GalraLio.MyGym.Core.Strange.Signals {
	public enum GameState {
		Startup,
		Game,
	}
}
