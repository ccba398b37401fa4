/*
 * Plugs the juice bar module into the app and game contexts. The app-level installer registers
 * JuiceBarConfig for configuration once bindings exist. The game-level installer maps the juice
 * cafe room type to a room factory and registers a juice bar shop with the shopping provider. The
 * class also serves as its own logic initializer, whose Prepare does nothing.
 */
using UnityEngine;

using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Rooms.Types;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Modules.JuiceBar;
using GalraLio.MyGym.Modules.JuiceBar.Shopping;
using GalraLio.MyGym.Modules.JuiceBar.UI.Windows;
using GalraLio.MyGym.Modules.Xmas;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.View.UI.Windows.General;

namespace GalraLio.MyGym.Modules.JuiceBar
{
    public class JuiceBarInstaller : IAddonInstaller, ILogicComponentInitializer
    {
        /// <summary>
        /// Each read returns a new installer instance, not a cached one, and the same holds for the
        /// game installer below.
        /// </summary>
        public IContextInstaller AppContextInstaller
        {
            get
            {
                return new AppInstaller();
            }
        }

        public GameContextInstaller GameContextInstaller
        {
            get
            {
                return new GameInstaller();
            }
        }

        /// <summary>
        /// Returning this makes the empty Prepare below the module's logic initialization step.
        /// </summary>
        public ILogicComponentInitializer LogicInitializer
        {
            get { return this; }
        }
        
        public Priority Priority
        {
            get { return Priority.Normal; }
        }
        
        
        public string Name
        {
            get { return "JuiceBar"; }
        }
        
        public void Prepare()
        {
            
        }

        private class AppInstaller : AppContextInstaller
        {
            protected override void ExecuteAfterBind()
            {
                RegisterObjectToConfigure<JuiceBarConfig>();
            }
        }
        
        private class GameInstaller : GameContextInstaller
        {
            [Inject]
            public IRoomFactory RoomFactory { get; set; }
            
            [Inject]
            public ShoppingProvider ShoppingProvider { get; set; }

            /// <summary>
            /// Relies on the injected RoomFactory and ShoppingProvider already being set when this
            /// override runs.
            /// </summary>
            protected override void InstallSharedComponents(strange.extensions.injector.api.IInjectionBinder injectionBinder, strange.extensions.command.api.ICommandBinder commandBinder)
            {
                // Each time the factory builds a JuiceCafe room, the lambda passes the given info
                // and data into a new JuiceCafeRoom.
                RoomFactory.Register(RoomType.JuiceCafe, (info, data) => new JuiceCafeRoom(info, data));
                ShoppingProvider.RegisterShop(new JuiceBarShop());
            }
        }
    }
}
