/*
 * Callbacks that send an object to a JsonWriter, untyped internally and generic publicly.
 */
namespace LitJson {
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
