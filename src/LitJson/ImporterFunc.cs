/*
 * Callbacks that convert one input value into a result, untyped internally and generic publicly.
 */
namespace LitJson {
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
