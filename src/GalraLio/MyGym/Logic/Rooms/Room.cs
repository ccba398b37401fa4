using System;
using System.Collections.Generic;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Common.SkipLogic;

namespace GalraLio.MyGym.Logic.Rooms
{
	/// <summary>
	/// A club room: its setup, its saved progress and its floor blocks. ExpandLevel counts finished
	/// expansions, so a room at level 0 is still locked.
	/// </summary>
	public class Room
	{
		public Room(IRoomSetupDataInfo setupData, RoomData data)
		{
			SetupData = setupData;
			Data = data;
			OnDataInitialized();
		}

		public IRoomSetupDataInfo SetupData { get; private set; }

		public RoomData Data { get; private set; }

		public List<RoomBlock> Blocks { get; } = new List<RoomBlock>();

		public RoomType RoomType
		{
			get { return SetupData.RoomType; }
		}

		/// <summary>
		/// The room type's name, which the club view and the localisation keys use as well.
		/// </summary>
		public string Name
		{
			get { return RoomType.ToString(); }
		}

		public int ExpandLevel
		{
			get { return Data.expandLevel; }
		}

		/// <summary>
		/// The running expansion, or null when none was started.
		/// </summary>
		public ISkippable Skippable
		{
			get { return Data.expandEndTime.HasValue ? new Expansion(this) : null; }
		}

		/// <summary>
		/// Player level the next expansion needs; int.MaxValue once every expansion is done.
		/// </summary>
		public int GetNextExpandLevel()
		{
			return ExpandLevel < SetupData.ExpandLevels.Length ? SetupData.ExpandLevels[ExpandLevel] : int.MaxValue;
		}

		/// <summary>
		/// Coins the next expansion costs.
		/// </summary>
		public int GetExpandCost()
		{
			return ExpandLevel < SetupData.ExpandCosts.Length ? SetupData.ExpandCosts[ExpandLevel] : 0;
		}

		/// <summary>
		/// State of the feature this room holds: usable once unlocked, pending while the unlock
		/// runs, otherwise unlockable from the level of the first expansion.
		/// </summary>
		public CanUseFeatureResult GetFeatureState(int playerLevel)
		{
			if (ExpandLevel > 0)
				return new CanUseFeatureResult(CanUseFeatureResult.ResultType.CanUse);
			if (Data.expandEndTime.HasValue)
				return new CanUseFeatureResult(CanUseFeatureResult.ResultType.Pending);

			var level = GetNextExpandLevel();
			return playerLevel >= level
				? new CanUseFeatureResult(CanUseFeatureResult.ResultType.AvailableForUnlock)
				: new CanUseFeatureResult(CanUseFeatureResult.ResultType.LockedNeededLevel, level);
		}

		/// <summary>
		/// Completes an expansion whose time is up. False while it still runs or when none runs.
		/// </summary>
		public bool TryCompleteExpansion()
		{
			if (!Data.expandEndTime.HasValue || Data.expandEndTime.Value > DateTime.UtcNow)
				return false;

			Data.expandEndTime = null;
			Data.expandLevel++;
			return true;
		}

		/// <summary>
		/// Called once from the constructor, after SetupData and Data are set.
		/// </summary>
		protected virtual void OnDataInitialized()
		{
		}

		private class Expansion : ISkippable
		{
			private readonly Room room;

			public Expansion(Room room)
			{
				this.room = room;
			}

			public float TimeLeft
			{
				get { return Math.Max(0f, (float)(room.Data.expandEndTime.Value - DateTime.UtcNow).TotalSeconds); }
			}

			public float TotalTime
			{
				get
				{
					var seconds = room.SetupData.ExpandSeconds;
					return room.ExpandLevel < seconds.Length ? seconds[room.ExpandLevel] : TimeLeft;
				}
			}

			public SkipMode SkipMode
			{
				get { return room.Data.skipMode; }
			}
		}
	}
}
