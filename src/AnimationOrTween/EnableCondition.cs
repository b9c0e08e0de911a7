namespace AnimationOrTween
{
	/// <summary>
	/// Animation tweening is able to enable the objects before playing.
	/// This enum defines what it will do when a tween is played.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Don't do anything to the object before playing the tweens.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the game object and all children before tweening.
		/// </summary>

		EnableThenPlay = 1,

		/// <summary>
		/// Ignore the object's enabled/disabled state at all times.
		/// </summary>

		IgnoreDisabledState = 2,
	}
}
