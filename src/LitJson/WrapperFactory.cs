/*
 * Parameterless callback that hands back an IJsonWrapper instance whenever one is asked for.
 */
namespace LitJson {
	public delegate IJsonWrapper WrapperFactory ();
}
