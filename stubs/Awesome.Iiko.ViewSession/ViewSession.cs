// Stand-in for the Awesome.Iiko.ViewSession library, which shows the plug-in's windows inside the
// host and no registry serves. No host window exists here, so both calls do nothing.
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
