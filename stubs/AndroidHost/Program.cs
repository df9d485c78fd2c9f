// The device stand-in: starts the app (its [Application] class, then its launcher activity) and reads commands from
// standard input, one a line, printing the screen after each (see README and DeviceShell).
using System;
using System.Reflection;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var shell = new DeviceShell(Assembly.Load("Sitemaster.Droid"));
            Console.Out.Write(shell.Start());
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.Out.WriteLine("> " + line);
                if (line == "quit")
                {
                    break;
                }
                Console.Out.Write(shell.Run(line));
            }
            return 0;
        }
    }
}
