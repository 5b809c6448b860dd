/*
 * Runs the built scanner program end to end as a child process and checks what it prints and its
 * exit code. Each test makes a fresh mission folder under the temp folder and writes the files it
 * needs there. It then pipes menu answers into the program's standard input and checks the printed
 * lines. Every folder is recorded as it is made and deleted recursively in Dispose. xUnit creates
 * and disposes one class instance per test, so each test cleans up only its own folders.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace MissionScanner.Tests
{
    // Each test starts the built program as its users do, from a mission folder that the test writes
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Holds the folders that missionFolder created, so Dispose can remove them after the test.
        /// </summary>
        private readonly List<string> folders = new List<string>();

        public void Dispose()
        {
            foreach (string folder in folders)
                Directory.Delete(folder, true);
        }

        // Create an empty mission folder under the temp folder
        private string missionFolder()
        {
            // A GUID in the "N" format (32 hex digits, no dashes) gives each test its own folder,
            // even when tests run in parallel.
            string folder = Path.Combine(Path.GetTempPath(), "mission-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            folders.Add(folder);
            return folder;
        }

        // Write a file of the mission, creating its subfolders
        private static void write(string folder, string name, string text)
        {
            string path = Path.Combine(folder, name);
            // For a name such as "scripts/ai/setup.sqf" this creates "scripts/ai". CreateDirectory
            // does nothing when the folder already exists, so top-level files work too.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        // Run the program in the folder with the menu answers, returning its output lines and exit code
        private static (List<string> lines, int code) run(string folder, string answers, string pathFirst = null)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet");
            // The program's dll is expected next to the test assembly and is started through the
            // dotnet host.
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "MissionScanner.dll"));
            // The program is started inside the mission folder, and every scan expectation below
            // depends on the files the test wrote there.
            info.WorkingDirectory = folder;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            // Putting the stubs folder ahead of the inherited PATH lets a stub command there be
            // found before any real one of the same name.
            if (pathFirst != null)
                info.Environment["PATH"] = pathFirst + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            using (Process program = Process.Start(info))
            {
                // All answers are written at once and input is then closed, so the program reaches
                // end of input instead of waiting for more.
                program.StandardInput.Write(answers);
                program.StandardInput.Close();
                // Output is read to the end before WaitForExit, because a full output pipe could
                // otherwise block the child while the test waits for it.
                string output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                // Splitting on '\n' leaves an empty last item when the output ends with a newline.
                // Lines are then compared exactly.
                return (new List<string>(output.Split('\n')), program.ExitCode);
            }
        }

        [Fact]
        public void menuAnswersAboutFeatureWrongAnswerAndExit()
        {
            // The last answer, 6, exits. The earlier answers must bring out the about text, the
            // not-implemented notice and the wrong-answer message asserted below.
            var (lines, code) = run(missionFolder(), "4\n3\n5\n6\n");
            Assert.Equal("Arma 3 Mission Scanner [Version 1.0 alpha]", lines[0]);
            Assert.Contains("Enter 6 to exit.", lines);
            Assert.Contains("V 1.0 Alpha", lines);
            Assert.Contains("Software written by RenlaNor-", lines);
            Assert.Contains("Feature not implemented yet...", lines);
            Assert.Contains("Unexpected response my friend!", lines);
            // The last three pieces of the split are the farewell, "exit" and the empty string
            // after the final newline.
            Assert.Equal(new[] { "Have a great day...", "exit", "" }, lines.GetRange(lines.Count - 3, 3));
            Assert.Equal(1, code);
        }

        [Fact]
        public void tenAnswersWithoutExitReturnTwo()
        {
            // Ten empty answers, none of them valid. The expected ten wrong-answer messages and
            // exit code 2 show the program stops asking after ten replies.
            var (lines, code) = run(missionFolder(), "\n\n\n\n\n\n\n\n\n\n");
            Assert.Equal(10, lines.FindAll(line => line == "Unexpected response my friend!").Count);
            Assert.Equal(2, code);
        }

        [Fact]
        public void wikiAddressGoesToTheBrowser()
        {
            // Goes five levels up from the test output folder to a stubs folder, whose command
            // prints the address it was given.
            string stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "stubs"));
            var (lines, code) = run(missionFolder(), "2\n6\n", stubs);
            Assert.Contains("xdg-open: http://www.unitedoperations.net/wiki/Category:ArmA_3", lines);
            // The menu is printed twice, once at start and once after the wiki choice returns to
            // it.
            Assert.Equal(2, lines.FindAll(line => line == "Enter 6 to exit.").Count);
            Assert.Equal(1, code);
        }

        [Fact]
        public void scanReportsMissionContents()
        {
            string folder = missionFolder();
            // The mission.sqm contains a briefing name, a player group, a respawn marker and a
            // logic named cse_main. These are matched by the metadata, player, respawn and module
            // lines below.
            write(folder, "mission.sqm", "class Mission\n{\n briefingName=\"Op Dawn\";\n class Groups { class Item0 { player=\"PLAY CDG\"; }; };\n"
                + " class Markers { class Item0 { name=\"respawn_west\"; }; };\n class Logics { class Item0 { vehicle=\"cse_main\"; }; };\n};\n");
            write(folder, "description.ext", "author = \"Ren\";\nOnLoadName = \"Dawn\";\nloadScreen = \"img.paa\";\nrespawn = 3;\nclass CfgSounds {};\n");
            write(folder, "init.sqf", "[] execVM \"scripts\\ai\\setup.sqf\";\n");
            write(folder, "scripts/ai/setup.sqf", "[] call fn_x;\n[] spawn { sleep 1; };\n");
            write(folder, "sound/a.ogg", "ogg");
            // The program's own files are left out of the code count
            write(folder, "MissionScanner.log", ";;;");

            var (lines, code) = run(folder, "1\n6\n");
            // Each expected line must match exactly, including doubled spaces and quoted values as
            // they appear in the files. The file total of 6 includes the log file.
            foreach (string expected in new[] {
                "METADATA mission.sqm Mission Name: =\"Op Dawn\"",
                "METADATA mission.sqm  Mission Description: not found!",
                "METADATA description.ext Mission Author:  = \"Ren\"",
                "METADATA description.ext Mission OnLoadName:  = \"Dawn\"",
                "METADATA description.ext Mission OnLoadMission: not found!",
                "Player count = 1",
                "GameObjects = 3",
                "Function calls (execVM execute virtual machine) = 1",
                "Function calls (call) = 1",
                "Function spawns (spawn/async/thread) = 3",
                "Total files (all file paths in mission directory) = 6",
                "Lines of code not counting mission.sqm = 9",
                "DEPENDENCY PASSED (CRITICAL): init.sqf detected!",
                "DEPENDENCY PASSED (CRITICAL): mission.sqm detected!",
                "DEPENDENCY PASSED (CRITICAL): description.ext detected!",
                "DEPENDENCY PASSED (CRITICAL): respawn markers detected!",
                "MODULE DETECTED (Combat Medical System): cse_main in mission.sqm.",
                "MODULE NOT DETECTED (Combat Medical System): cse_sys_medical in mission.sqm!",
                "Content PASSED: ogg files detected!",
                "Content PASSED: texture files detected!",
                "Content may have FAILED: jpg files not detected!",
                "Content PASSED: loadscreen image call detected!",
                "Content PASSED: respawn detected!",
                "Content PASSED: custom sound definitions detected!" })
                Assert.Contains(expected, lines);
            Assert.Equal(1, code);
        }

        [Fact]
        public void scanReachesNestedFoldersOfEverySiblingAndReadsSettingsAsWritten()
        {
            string folder = missionFolder();
            write(folder, "description.ext", "disabledAI = 0;\n");
            write(folder, "init.sqf", "// database\n");
            // Two sibling branches each go three folders deep. The execVM count of 2 and the file
            // total of 4 show that both branches are walked.
            write(folder, "scripts/a/b/c/x.sqf", "[] execVM \"x.sqf\";\n");
            write(folder, "scripts/d/e/f/y.sqf", "[] execVM \"y.sqf\";\n");

            var (lines, code) = run(folder, "1\n6\n");
            Assert.Contains("Function calls (execVM execute virtual machine) = 2", lines);
            Assert.Contains("Total files (all file paths in mission directory) = 4", lines);
            // "disabledAI = 0" is read as written and gives the "ai not disabled" line.
            Assert.Contains("Content may have FAILED: ai not disabled!", lines);
            Assert.Contains("Content may have FAILED: no respawn detected!", lines);
            Assert.Equal(1, code);
        }

        [Fact]
        public void scanOfManyNestedFoldersEndsBeforeTheWatchdog()
        {
            string folder = missionFolder();
            for (int i = 0; i < 80; i++)
            {
                // i / 4 and i % 4 spread the 80 files over 20 top folders with 4 subfolders each.
                // For example, i = 6 goes to t1/b2. Each file sits five folders below its top
                // folder.
                write(folder, "t" + i / 4 + "/b" + i % 4 + "/c/d/e/f/s.sqf", "x;\n");
                // Adds an empty sibling chain beside each file's path, so the walk must also visit
                // folders that hold no files.
                Directory.CreateDirectory(Path.Combine(folder, "t" + i / 4, "b" + i % 4, "g", "d", "e"));
            }

            var (lines, code) = run(folder, "1\n6\n");
            Assert.Contains("Total files (all file paths in mission directory) = 80", lines);
            // The scan must finish without printing the program's timeout message.
            Assert.DoesNotContain("The program is taking too long to execute! Exiting out!", lines);
            Assert.Equal(1, code);
        }

        [Fact]
        public void scanOfEmptyFolderFailsDependencies()
        {
            var (lines, code) = run(missionFolder(), "1\n6\n");
            // With neither file present, all five metadata lookups report "not found!": two from
            // mission.sqm and three from description.ext.
            Assert.Equal(5, lines.FindAll(line => line.StartsWith("METADATA") && line.EndsWith("not found!")).Count);
            Assert.Contains("DEPENDENCY FAILED (CRITICAL): init.sqf!", lines);
            Assert.Contains("DEPENDENCY FAILED (CRITICAL): mission.sqm!", lines);
            Assert.Contains("DEPENDENCY FAILED (CRITICAL): description.ext!", lines);
            Assert.Contains("DEPENDENCY FAILED (CRITICAL): no respawn markers detected!", lines);
            Assert.Contains("Have a great day...", lines);
            Assert.Equal(1, code);
        }

        [Fact]
        public void scanOfMoreThan1024FilesShutsDown()
        {
            string folder = missionFolder();
            // 1025 empty files, one more than 1024.
            for (int i = 0; i < 1025; i++)
                File.WriteAllText(Path.Combine(folder, "f" + i + ".sqf"), "");
            // Only the scan answer is sent, because the program shuts down after the scan. The
            // test expects exit code 0 in that case.
            var (lines, code) = run(folder, "1\n");
            Assert.Contains("Exception! Shutting down! Press any key to exit!", lines);
            Assert.Equal(0, code);
        }
    }
}
