// The phone: a console program that does the host's part. It starts the app on the stand-in for
// Android, then reads the user's commands from standard input, one a line (a line that starts with #
// is a comment), and prints the screen after each. The app's own console output is its log: it goes
// to standard error.
using System;
using System.IO;
using Android;

namespace Phone
{
    public static class Program
    {
        public static void Main()
        {
            TextWriter screen = Console.Out;
            Console.SetOut(Console.Error);
            var device = new Device(typeof(ZenveLin.Android.ZenveLinAndroid).Assembly);
            device.Launch();
            screen.WriteLine(device.Screen());
            string line;
            while ((line = Console.In.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim() == "" || line.TrimStart().StartsWith("#"))
                    continue;
                if (Console.IsInputRedirected)
                    screen.WriteLine("> " + line);
                screen.WriteLine(device.Execute(line));
            }
        }
    }
}
