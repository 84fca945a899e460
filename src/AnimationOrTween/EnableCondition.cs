/*
 * How a disabled target is handled; DoNothing is zero, so unset fields default to it.
 */
namespace AnimationOrTween
{
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, IgnoreDisabledState = 2, }
}
