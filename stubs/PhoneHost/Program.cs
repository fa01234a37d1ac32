// The program's start (stand-in for the phone): starts the app and runs the user's commands, from standard input or
// from the files named on the command line, printing the screen after each.
namespace PhoneHost
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public static class Program
    {
        private const string Help =
            "commands: tap NAME | type NAME TEXT | key NAME KEY | appbar TEXT | select NAME INDEX | back | network on|off | lock | unlock | deactivate | " +
            "activate [tombstoned] | answer OK|Cancel | photo FILE | wait SECONDS | quit\n" +
            "far end: as USER login | as USER say CONTACT TEXT | as USER call CONTACT | as USER answer | as USER hangup | " +
            "as USER request CONTACT TEXT | as USER accept CONTACT | as USER reply TEXT | as USER mood TEXT | as USER sees CONTACT";

        /// <summary>Starts the app. Arguments: [--fresh] (a newly installed app: empty isolated store) [FILE ...] (commands; else standard input).</summary>
        public static int Main(string[] args)
        {
            var files = args.Where(a => a != "--fresh").Select(Path.GetFullPath).ToList();
            var phone = new Phone();
            if (args.Contains("--fresh"))
            {
                phone.Reinstall();
            }

            phone.Start();
            Console.Write(phone.Screen());
            IEnumerable<string> lines = files.Count > 0 ? files.SelectMany(File.ReadLines) : ReadInput();
            foreach (var line in lines)
            {
                if (line.Trim().StartsWith("#"))
                {
                    continue;
                }

                Console.WriteLine("> " + line);
                if (line.Trim() == "quit")
                {
                    break;
                }

                try
                {
                    Console.Write(phone.Run(line));
                }
                catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException || e is IOException)
                {
                    Console.WriteLine("? " + e.Message);
                    Console.WriteLine(Help);
                }
            }

            phone.Close();
            return 0;
        }

        private static IEnumerable<string> ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                yield return line;
            }
        }
    }
}
