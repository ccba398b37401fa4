/*
 * Decor tutorial sequence, needed once the player reaches the decor start level. Init reports
 * false when no fitness room has a name.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using System;
	using System.Linq;
	using GalraLio.MyGym.Data.Estate;
	using PlayerProfile;
	using Rooms.Facade;
	using Data;
	
	public class DecorTutorialSequence : TutorialSequence
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }
		
		[Inject]
		public IRoomManager RoomManager { get; set; }
		
		public override bool IsNeeded
		{
			get { return PlayerProfile.level >= DecorStartLevel; }
		}
		
		public override string Id
		{
			get { return "TutorBuyDecorQuest"; }
		}
		
		private int DecorStartLevel
		{
			get
			{
				// Lowest levelRequirement among Decor estate types, with non-decor entries counted
				// as int.MaxValue and the result raised to at least 8. Decor requirements 6 and 10
				// give max(8, 6) = 8. With no decor types the result is int.MaxValue, so IsNeeded
				// stays false. An empty estateTypes makes Min throw.
				return Math.Max(8, DataTables.instance.estateTypes.Min(d => d.Value.itemType == EstateItemType.Decor ? d.Value.levelRequirement : int.MaxValue));
			}
		}
		
		public override bool Init()
		{
			return RoomManager.GetRoomNameOfType(Data.Room.RoomType.FitnessRoom) != null;
		}
	}
}
