namespace GalraLio.MyGym.View.UI
{
    /// <summary>
    /// Names a window: a request for a window type opens the window whose Type is of the same
    /// class.
    /// </summary>
    public abstract class WindowType
    {
        public bool Is(WindowType other)
        {
            return other != null && other.GetType() == GetType();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
