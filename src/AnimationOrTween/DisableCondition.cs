namespace AnimationOrTween
{
	/// <summary>
	/// Whether the panel should be automatically disabled after the tween finishes.
	/// </summary>

	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
}
