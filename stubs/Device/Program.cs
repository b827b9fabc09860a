// Stands in for the phone's launcher and its user: starts the app on the phone stand-in, then takes
// one command a line from standard input (see Phone.cs) and prints the screen after each. When the
// input is not a terminal, each command is echoed as "> COMMAND" before what it prints.
using System;

namespace SELRIREN.Stubs.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (var phone = Phone.Start(Console.Out))
            {
                string line;
                while (!phone.HasQuit && (line = Console.In.ReadLine()) != null)
                {
                    if (Console.IsInputRedirected && line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
                        phone.Print("> " + line.Trim());
                    phone.Run(line);
                }
            }
            return 0;
        }
    }
}
