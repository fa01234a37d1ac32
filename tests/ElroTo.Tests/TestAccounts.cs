/*
 * Writes the accounts file named by SKYLIB_ACCOUNTS and points the phone's address book through
 * PHONE_ADDRESSBOOK, before any test runs. Eventually is the polling helper that the test files
 * and PhoneSession use to wait for the app or the far ends.
 */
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
        /// <summary>
        /// A module initializer runs once, when the test assembly is loaded and before any of its
        /// other code, so both variables are set before the first Phone starts.
        /// </summary>
        [ModuleInitializer]
        internal static void Write()
        {
            // The folder is named by the process id, so concurrent test runs write their own
            // files; a run in the same process reuses the folder and overwrites the file.
            var folder = Path.Combine(Path.GetTempPath(), "elroto-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, "accounts.txt");
            // Each line gives the account, password and full name, then a comma-separated contact
            // list, which may be empty, and an optional e-mail. Contacts are listed on both sides,
            // as hal lists ida and ida lists hal.
            File.WriteAllLines(file, new[]
            {
                "ann | annpass | Ann Archer | ben, cat, +15550123 | ann@mail.example",
                "ben | benpass | Ben Baker | ann",
                "cat | catpass | Cat Cooper | ann",
                "dan | danpass | Dan Dawson | | dan@mail.example",
                "hal | halpass | Hal Hughes | ida, jon, kim, lea, max, ned, oli, pam, rex, sam, tia",
                "ida | idapass | Ida Irving | hal",
                "jon | jonpass | Jon Jones | hal",
                "kim | kimpass | Kim Kelly | hal",
                "lea | leapass | Lea Lewis | hal",
                "max | maxpass | Max Moore | hal",
                "ned | nedpass | Ned Nolan | hal",
                "oli | olipass | Oli Owens | hal",
                "pam | pampass | Pam Price | hal",
                "rex | rexpass | Rex Reed | hal",
                "sam | sampass | Sam Scott | hal",
                "tia | tiapass | Tia Tate | hal",
                "abe | abepass | Abe Ames | | abe@mail.example | gb",
                "bea | beapass | Bea Bloom | dee",
                "cyd | cydpass | Cyd Quirke | | cyd@mail.example",
                "dee | deepass | Dee Dunn | bea",
                "uma | umapass | Uma Usher | vic, wes",
                "vic | vicpass | Vic Vance | uma",
                "wes | wespass | Wes Webb | uma",
                "xia | xiapass | Xia Xu | yan, zed",
                "yan | yanpass | Yan Yates | xia",
                "zed | zedpass | Zed Zane | xia",
                "amy | amypass | Amy Abbot | bob",
                "bob | bobpass | Bob Bower | amy",
                "cara | carapass | Cara Cole | cody",
                "cody | codypass | Cody Crane | cara",
                "ines | inespass | Ines Irving | ivan",
                "ivan | ivanpass | Ivan Ives | ines",
                "vera | verapass | Vera Vance | vito",
                "vito | vitopass | Vito Vane | vera",
                "pia | piapass | Pia Page |",
                "tara | tarapass | Tara Tate | tom",
                "tom | tompass | Tom Todd | tara",
                "una | unapass | Una Upton | val",
                "val | valpass | Val Vance | una",
                "wil | wilpass | Wil Walsh | xan",
                "xan | xanpass | Xan Xu | wil",
                "yul | yulpass | Yul Young |",
                "kai | kaipass | Kai Kerr |",
                "pip | pippass | Pip Prior |",
                "roo | roopass | Roo Rowe |",
                "sol | solpass | Sol Stone |",
                "taz | tazpass | Taz Tully |",
                "gil | gilpass | Gil Grant |",
                "pete | petepass | Pete Park | quin",
                "quin | quinpass | Quin Quist | pete",
                "lou | loupass | Lou Lane | moe",
                "moe | moepass | Moe Marsh | lou",
                "nia | niapass | Nia Nash |",
                "ole | olepass | Ole Olsen |",
                "hugo | hugopass | Hugo Hale | hana",
                "hana | hanapass | Hana Hart | hugo",
            });
            Environment.SetEnvironmentVariable("SKYLIB_ACCOUNTS", file);
            // The address book comes from the test output folder rather than the temporary one.
            Environment.SetEnvironmentVariable("PHONE_ADDRESSBOOK", Path.Combine(AppContext.BaseDirectory, "addressbook.txt"));
        }

        /// <summary>Waits until the condition holds; false if it still does not after the timeout.</summary>
        internal static bool Eventually(Func<bool> condition, double seconds = 5)
        {
            var clock = Stopwatch.StartNew();
            // Checks every 20 ms until the time is up, so the 5-second default allows at most
            // about 250 checks.
            while (clock.Elapsed < TimeSpan.FromSeconds(seconds))
            {
                if (condition())
                {
                    return true;
                }

                Thread.Sleep(20);
            }

            // One last check after the timeout means a condition that turns true at the very end
            // still counts, and a timeout of zero still checks once.
            return condition();
        }
    }
}
