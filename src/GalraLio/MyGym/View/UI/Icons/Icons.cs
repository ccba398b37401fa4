using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GalraLio.MyGym.Logic.Currencies;
using UnityEngine;

namespace GalraLio.MyGym.View.UI.Icons
{
    /// <summary>
    /// Icon sprites, loaded once from Resources "Icons/&lt;group&gt;/&lt;name&gt;". Art is not
    /// shipped, so a missing sprite is a blank one named by its path.
    /// </summary>
    internal static class IconSprites
    {
        private static readonly Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();

        public static Sprite Get(string path)
        {
            if (!cache.TryGetValue(path, out var sprite))
            {
                sprite = Resources.Load<Sprite>("Icons/" + path);
                if (sprite == null)
                    sprite = Sprite.Create(new Texture2D(1, 1) { name = path }, new Rect(0, 0, 1, 1), Vector2.zero);
                cache[path] = sprite;
            }
            return sprite;
        }
    }

    /// <summary>
    /// Status icons of the zone signs.
    /// </summary>
    public static class GlobalView
    {
        private static Sprite Get([CallerMemberName] string name = null) => IconSprites.Get("GlobalView/" + name);

        public static Sprite NewClient => Get();
        public static Sprite CoinsRewardAvailable => Get();
        public static Sprite AthletRewardAvailable => Get();
        public static Sprite TrainerWorkComplete => Get();
        public static Sprite BrokenEquipment => Get();
        public static Sprite LaneQuestsAvailable => Get();
        public static Sprite BoxingRoomIcon => Get();
        public static Sprite TennisRoomIcon => Get();
        public static Sprite GotAchievements => Get();
        public static Sprite WheelOfFortune => Get();
    }

    public static class Currencies
    {
        public static Sprite IconByType(CurrencyType type) => IconSprites.Get("Currencies/" + type);
    }

    /// <summary>
    /// Overhead icon sprites by overhead state.
    /// </summary>
    public static class Overhead
    {
        public static Sprite Get(Enum state) => IconSprites.Get("Overhead/" + state);
    }
}
