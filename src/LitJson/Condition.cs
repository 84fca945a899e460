/*
 * Internal LitJson context values, visible only inside this assembly, numbered zero to four.
 */
namespace LitJson {
	internal enum Condition {
		InArray = 0,
		InObject = 1,
		NotAProperty = 2,
		Property = 3,
		Value = 4
	}
}
