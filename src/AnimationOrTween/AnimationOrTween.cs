using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the AnimationOrTween should play.
	/// </summary>

	public enum Direction {
		/// <summary>
		/// Opposite signs for the two directions; Toggle, as 0, is the default.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do when the animation gets disabled.
	/// </summary>

	public enum DisableCondition {
		/// <summary>
		/// -1 and 1 match Direction.Reverse and Direction.Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do when the animation gets enabled and a target direction is set.
	/// </summary>

	public enum EnableCondition {
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
