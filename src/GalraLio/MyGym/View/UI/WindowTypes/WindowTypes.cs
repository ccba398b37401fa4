namespace GalraLio.MyGym.View.UI.WindowTypes
{
    public class NewsWindowType : WindowType
    {
    }

    public class StorageWindowType : WindowType
    {
    }

    public class JuiceBarShopWindowType : WindowType
    {
    }

    public class Promo : WindowType
    {
    }

    public class SportAgencyWindowType : WindowType
    {
    }

    /// <summary>
    /// The sport agency's locked-feature window.
    /// </summary>
    public class SportAgencyLocked : WindowType
    {
    }

    /// <summary>
    /// The football and tennis stadiums' coming-soon window.
    /// </summary>
    public class StadiumLocked : WindowType
    {
    }

    public class BeachLocked : WindowType
    {
    }

    /// <summary>
    /// The headquarters' achievements window.
    /// </summary>
    public class HQ : WindowType
    {
    }
}
