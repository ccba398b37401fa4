using GalraLio.MyGym.View.UI.OverheadUI.Components;

namespace GalraLio.MyGym.View.UI.OverheadUI.Data
{
    /// <summary>
    /// Overhead state of a building; ApplyData gives the icon the state's sprite.
    /// </summary>
    public class OverheadUIDataBuildings
    {
        public enum State
        {
            SportAgency
        }

        public State state;

        public void ApplyData(ActionIcon icon)
        {
            icon.sprite = Icons.Overhead.Get(state);
        }
    }

    /// <summary>
    /// Overhead state of a person; ApplyData gives the icon the state's sprite.
    /// </summary>
    public class OverheadUIDataCharacter
    {
        public enum State
        {
            Timer
        }

        public State state;

        public void ApplyData(ActionIcon icon)
        {
            icon.sprite = Icons.Overhead.Get(state);
        }
    }
}
