/*
 * Late per-frame hook; installers give the order of implementers through LateUpdateablesOrder.
 */
namespace JALTEVIO.Framework
{
    public interface iLateUpdateable
    {
        void LateUpdate();
    }
}
