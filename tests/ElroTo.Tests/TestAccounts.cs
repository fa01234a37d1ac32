namespace ElroTo.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;

    /// <summary>
    /// The tests' own accounts on the engine's network, and a fresh settings store, set before anything starts.
    /// </summary>
    internal static class TestAccounts
    {
        [ModuleInitializer]
        internal static void Write()
        {
            var folder = Path.Combine(Path.GetTempPath(), "elroto-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, "accounts.txt");
            File.WriteAllLines(file, new[]
            {
                "ann | annpass | Ann Archer | ben, cat, gus, +15550123 | ann@mail.example",
                "ben | benpass | Ben Baker | ann, gus",
                "cat | catpass | Cat Cooper | ann",
                "dan | danpass | Dan Dawson | | dan@mail.example",
                "eve | evepass | Eve Evans | fay",
                "fay | faypass | Fay Foster | eve",
                "gus | guspass | Gus Green | ann, ben",
                "pia | piapass | Pia Park | quin",
                "quin | quinpass | Quin Quist | pia",
            });
            Environment.SetEnvironmentVariable("SKYLIB_ACCOUNTS", file);
            Environment.SetEnvironmentVariable("PHONE_ADDRESSBOOK", Path.Combine(AppContext.BaseDirectory, "addressbook.txt"));
        }

        /// <summary>Waits until the condition holds; false if it still does not after the timeout.</summary>
        internal static bool Eventually(Func<bool> condition, double seconds = 5)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < TimeSpan.FromSeconds(seconds))
            {
                if (condition())
                {
                    return true;
                }

                Thread.Sleep(20);
            }

            return condition();
        }
    }
}
