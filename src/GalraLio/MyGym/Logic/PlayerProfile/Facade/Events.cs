/*
 * Declares callback signatures for player-profile notifications: load completion, full storage,
 * insufficient money, and changes to experience, coins and bucks, each carrying a delta and an
 * effects flag.
 */
using GalraLio.MyGym.Logic.Core.Saves.Data;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.Shop.Items;

namespace GalraLio.MyGym.Logic.PlayerProfile.Facade
{
    public delegate void PostLoadEvent();

    public delegate void StorageIsFullEvent(bool showWarningFirst);

    public delegate void NotEnoughMoneyEvent(ItemPrice price, bool spendBucksIfNecessary);

    public delegate void AddExpEvent(int valueDelta, bool useFx);

    public delegate void AddCoinsEvent(int valueDelta, bool useFx);

    public delegate void AddFitBucksEvent(int valueDelta, bool useFx);
}
