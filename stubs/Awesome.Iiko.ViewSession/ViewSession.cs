// Stand-in for the maker's view library (Awesome.Iiko.ViewSession): the session is open from Initialize until Shutdown.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static bool IsOpen { get; private set; }

        public static void Initialize()
        {
            IsOpen = true;
        }

        public static void Shutdown()
        {
            IsOpen = false;
        }
    }
}
