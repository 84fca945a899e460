/*
 * Per-frame hook; installers give the order of implementers through UpdateablesOrder, one call per
 * frame.
 */
namespace JALTEVIO.Framework
{
    public interface iUpdateable
    {
        void Update();
    }
}
