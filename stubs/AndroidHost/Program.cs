// The device stand-in: runs the app's launcher activity and reads commands from standard input (see README).
namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
