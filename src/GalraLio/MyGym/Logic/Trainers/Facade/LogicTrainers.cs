using GalraLio.MyGym.Core.Strange.Entities;
using GalraLio.MyGym.Logic.FacadesBase;
using GalraLio.MyGym.Logic.PlayerProfile;

namespace GalraLio.MyGym.Logic.Trainers.Facade
{
	/// <summary>
	/// Trainers can be hired from the level set in the gameplay settings.
	/// </summary>
	public class LogicTrainers : LogicComponent
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }

		[Inject]
		public InspectorSettings<GameplaySetup> Settings { get; set; }

		public CanUseFeatureResult CanUseMyFeature
		{
			get { return CanUseFeatureResult.ForLevel(PlayerProfile.level, Settings.Data.trainersLevel); }
		}
	}
}
