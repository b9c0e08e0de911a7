namespace AnimationOrTween
{
	/// <summary>
	/// Animation tweens can disable the game objects when they finish.
	/// This enum defines when animation should disable objects.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
