namespace GalraLio.MyGym.Modules.Xmas.Logic
{
	using System;
	using Data;

	/// <summary>
	/// The Christmas event's dates, filled from the remote configuration.
	/// </summary>
	public class XmasTimeline
	{
		[RemoteConfiguration.ConfigJsonProperty(Key = "Xmas_Start")]
		public DateTime Start { get; set; }

		[RemoteConfiguration.ConfigJsonProperty(Key = "Xmas_End")]
		public DateTime End { get; set; }

		/// <summary>
		/// True from Start (UTC) until End.
		/// </summary>
		public bool ItsTimeToModifyQuestsRewards
		{
			get
			{
				var now = DateTime.UtcNow;
				return now >= Start && now < End;
			}
		}
	}
}
