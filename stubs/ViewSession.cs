// Stand-in for the Awesome.Iiko.ViewSession library, the session of iikoFront screens, which this machine has none of:
// Initialize and Shutdown do nothing.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
