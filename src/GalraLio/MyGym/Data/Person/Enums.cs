/*
 * Holds the animation indices and movement styles used for people. Social animations are grouped
 * in blocks of one hundred, with the plain reactions from 0 and dialog, applause and gesture from
 * 100, 200 and 300.
 */
namespace GalraLio.MyGym.Data.Person {
	public enum AnimationSocial {
		Victory         = 0,
		VictoryJump     = 1,
		Greeting        = 2,
		Support         = 3,
		Refuse          = 4,
		Expect          = 5,
		Facepalm        = 6,
		/// <summary>
		/// In each hundred block the round value is the Random entry, and the numbered variants
		/// follow it by one.
		/// </summary>
		Dialog_Random   = 100,
		Dialog_1        = 101,
		Dialog_2        = 102,
		Dialog_3        = 103,
		Dialog_4        = 104,
		Dialog_5        = 105,
		Applaud_Random  = 200,
		Applaud_1       = 201,
		Applaud_2       = 202,
		Applaud_3       = 203,
		Gesture_Random  = 300,
		Gesture_1       = 301,
		Gesture_2       = 302,
		Gesture_3       = 303
	}

	public enum AnimationIdleComplete {
		/// <summary>
		/// Random is -1. CharacterPortrait passes it as the selector index, where it is below every
		/// valid clip position.
		/// </summary>
		Random      = -1,
		Default     = 0,
		Passive_0   = 1,
		Passive_1   = 2,
		Passive_2   = 3,
		Passive_3   = 4,
		Active_0    = 5,
		Active_1    = 6,
		Active_2    = 7,
		Active_3    = 8,
		Active_4    = 9
	}

	/// <summary>
	/// Its values match the first six entries of AnimationIdleComplete, so a passive index means
	/// the same number in either enum.
	/// </summary>
	public enum AnimationIdlePassive {
		Random      = -1,
		Default     = 0,
		Passive_0   = 1,
		Passive_1   = 2,
		Passive_2   = 3,
		Passive_3   = 4
	}

	public enum AnimationSalesman {
		Greeting    = 0,
		Sadness     = 1,
		Idle_0      = 2,
		Idle_1      = 3,
		Idle_2      = 4,
		Idle_3      = 5,
		Idle_4      = 6,
		Happiness   = 7
	}

	public enum AnimationWalking {
		/// <summary>
		/// Auto takes value 0, so the three explicit gaits here sit one above their counterparts in
		/// MovementMode.
		/// </summary>
		Auto            = 0,
		Walking         = 1,
		WalkingFast     = 2,
		Running         = 3
	}

	public enum AnimationChair {
		/// <summary>
		/// The in and out clips wrap five cycle variants, so the cycles take values 1 to 5.
		/// </summary>
		Chair_anim_in       = 0,
		Chair_anim_cycle_0  = 1,
		Chair_anim_cycle_1  = 2,
		Chair_anim_cycle_2  = 3,
		Chair_anim_cycle_3  = 4,
		Chair_anim_cycle_4  = 5,
		Chair_anim_out      = 6
	}
}
