/*
 * Paired setup and teardown hooks, Initialize and UnInitialize, for services that installers put
 * in order.
 */
namespace JALTEVIO.Framework
{
    public interface Iinitializeable
    {
        void Initialize();
        void UnInitialize();
    }
}
