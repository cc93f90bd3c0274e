// The start: builds the scene, then runs one command a line from standard input. Its argument, if any, is the file
// where PlayerPrefs are kept between runs.
using System;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefsFile = args.Length > 0 ? args[0] : null;
            Prefs.Load(prefsFile);
            CommandRunner runner = new CommandRunner();
            runner.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    foreach (string output in runner.Run(line))
                        Console.WriteLine(output);
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine(e.Message);
                }
                Prefs.Save(prefsFile);
            }
        }
    }
}
