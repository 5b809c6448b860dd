/*
 * Scans the folder the program is started in and prints a text report on the mission content found
 * there. Main shows a menu up to ten times. Choosing the test calls runTesting, which starts a
 * ten-second watchdog task and then testAll on the calling thread. testAll collects folders up to
 * seven levels deep, turns them into full paths and bare names, then runs keyWordAnalyzer for
 * metadata values and runFileAnalyzer for counts and for dependency, module and content checks,
 * all by reading whole files as text. The watchdog and the scan share the static programRunning
 * and runNumber fields, and any exception during a run ends the process after the user presses
 * Enter.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Threading;

namespace ConsoleApplication1
{
    /// <summary>
    /// All state lives in static fields, and every method except parseTextInFile is static, so the
    /// menu loop, the scan and the watchdog thread read and write the same flags.
    /// </summary>
    class Program
    {

        // variables
        #region
        private static int testScore = 0;
        /// <summary>
        /// When true, testAll and defineAllDirectoriesInMissionFolder print trail messages and
        /// their intermediate lists. In testAll this also calls debugInformation, which clears
        /// programRunning, so that run's watchdog no longer ends the process.
        /// </summary>
        public static bool DEBUG = false;
        /// <summary>
        /// When true, Thread.Sleep pauses of 40 to 200 ms are inserted between report sections so
        /// the output appears step by step; only timing changes, never results.
        /// </summary>
        public static bool PAUSES = false;
        /// <summary>
        /// testAll sets this to true before scanning and to false at its end. timeOperation reads
        /// it after ten seconds and exits the process only if it is still true, so every normal
        /// path out of testAll has to clear it.
        /// </summary>
        public static bool programRunning = false;
        /// <summary>
        /// runTesting increments this before each watchdog starts. Each watchdog keeps the value it
        /// saw and compares it later, so a watchdog left over from an earlier run cannot end a
        /// later one.
        /// </summary>
        private static int runNumber = 0;
        #endregion

        // main program
        static int Main(string[] args)
        {
            // Print exit when the console is closing
            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
            // The window is sized before the banner so that the first output lands in the resized
            // window; on non-Windows systems adjustWindow returns without changing anything.
            adjustWindow();
            Console.WriteLine("Arma 3 Mission Scanner [Version 1.0 alpha]");
            Console.WriteLine("Copyright 2014 All rights reserved.");
            Console.WriteLine("");
            Console.WriteLine("");
            // Any answer, valid or not, uses up one of ten rounds. After the tenth round the loop
            // ends and Main returns 2, while entering 6 returns 1 at once.
            for (int i = 0; i < 10; i++)
            {
                testScore = 0;
                // The menu is printed in cyan. writeTextColored restores whatever colour was
                // current when it was called, so cyan stays in effect for later plain
                // Console.WriteLine output until this line runs again.
                Console.ForegroundColor = ConsoleColor.Cyan;
                Console.WriteLine("Enter 1 to initiate test.");
                Console.WriteLine("Enter 2 to launch online wiki.");
                Console.WriteLine("Enter 3 to generate script files.");
                Console.WriteLine("Enter 4 to learn about this software.");
                Console.WriteLine("Enter 6 to exit.");
                Console.WriteLine("");

                // Gets user input and stores in string
                string Input = Console.ReadLine();

                // Checks user input against the menu options
                if (Input == "1")
                {
                    // Runs a full scan of the current working directory. When the scan finishes
                    // normally, control comes back here and the menu is shown again.
                    runTesting();
                }
                else if (Input == "6")
                {
                    writeTextColored("Have a great day...", ConsoleColor.White);
                    // The short pause lets the farewell line be read before Main returns 1 and the
                    // ProcessExit handler prints its own line.
                    Thread.Sleep(500);
                    return 1;
                }
                else if (Input == "2")
                {
                    // UseShellExecute = true passes the address to the operating system so the
                    // default browser opens it; without it, .NET would try to start the string as
                    // an executable file.
                    Process.Start(new ProcessStartInfo("http://www.unitedoperations.net/wiki/Category:ArmA_3") { UseShellExecute = true });
                }
                else if (Input == "4")
                {
                    writeTextColored("", ConsoleColor.White);
                    writeTextColored("V 1.0 Alpha", ConsoleColor.White);
                    writeTextColored("Software written by RenlaNor-", ConsoleColor.White);
                    writeTextColored("", ConsoleColor.White);
                    writeTextColored("This program is in alpha stage, there are likely many problems with it.", ConsoleColor.White);
                    writeTextColored("I sincerely apologize for any inconveniences or bugs with this software.", ConsoleColor.White);
                    writeTextColored("I will be releasing updated versions very soon.", ConsoleColor.White);
                    writeTextColored("", ConsoleColor.White);
                }
                else if (Input == "3")
                {
                    Console.WriteLine("");
                    // Option 3 prints a notice and nothing else, then the loop moves on to its
                    // next round.
                    writeTextColored("Feature not implemented yet...", ConsoleColor.DarkMagenta);
                    Console.WriteLine("");
                }
                else
                {
                    Console.WriteLine("");
                    // Menu matching is exact and case-sensitive, so input such as " 1" or "1 "
                    // ends up here. At end of input Console.ReadLine returns null, which matches
                    // no option and also ends up here.
                    writeTextColored("Unexpected response my friend!", ConsoleColor.Red);
                    Console.WriteLine("");
                }
            }
            // The process exit code is 2 when all ten rounds are used up, against 1 after choosing
            // 6.
            return 2;
        }

        // Adjust window attributes
        private static void adjustWindow()
        {
            // Only a Windows console window can be moved and sized
            if (!OperatingSystem.IsWindows())
                return;
            // Places the window at the top-left corner of the screen buffer before the buffer and
            // window are resized.
            Console.SetWindowPosition(0, 0);
            // The buffer is set before the window because the window has to fit inside the buffer.
            // At most 122 by 54 fits inside 200 by 300, so the next call cannot exceed it.
            Console.SetBufferSize(200, 300);
            // Math.Min caps each side at the largest size the screen allows, because asking for
            // more throws ArgumentOutOfRangeException. For example, on a screen that allows 100
            // columns the width becomes 100 instead of 122.
            Console.SetWindowSize(Math.Min(122, Console.LargestWindowWidth), Math.Min(54, Console.LargestWindowHeight));
        }

        // Output debug information
        private static void debugInformation(string[] list)
        {
            // Prints every entry, null slots included as empty text after the prefix, with a 10 ms
            // pause each. For the 1024-slot directory list the pauses alone come to about 10.24
            // seconds.
            foreach (string line in list)
            {
                Console.WriteLine("debug information : " + line);
                Thread.Sleep(10);
                // Runs once per line and clears the flag the watchdog checks. After the first
                // line, the watchdog for the current run finds programRunning false and does
                // nothing.
                programRunning = false;
            }
        }

        // Output debug trail info
        private static void debugTrail(string phrase)
        {
            // Trail lines are printed in red through writeTextColored, so the current colour comes
            // back afterwards.
            writeTextColored("DEBUG TRAIL : " + phrase, ConsoleColor.Red);
        }

        // This program will initiate all tests / analysis on the mission and its contents
        private static void testAll()
        {
            // Run debugging trail
            if (DEBUG)
                debugTrail("debug 1 before directoriesList definition");

            // Declare program execution
            programRunning = true;

            // This array contains a list of all directory paths for files within the mission folder that is executing
            string[] directoriesList = defineAllDirectoriesInMissionFolder();

            // Run debugging trail
            if (DEBUG)
                debugTrail("debug 2 after directoriesList definition");

            // Run debugging information
            if (DEBUG)
                debugInformation(directoriesList);

            //Output spacing
            if (PAUSES)
                Thread.Sleep(200);

            // Run debugging trail
            if (DEBUG)
                debugTrail("debug 1 before allFilePaths definition");

            // This array contains a list of all file paths within the mission folder that is executing
            string[] allFilePaths = recognizeAllFilePaths(directoriesList);

            // Run debugging trail
            if (DEBUG)
                debugTrail("debug 1 after allFilePaths definition");

            // Run debugging trail
            if (DEBUG)
                debugTrail("debug 1 before allFileNames definition");

            // This array contains a list of all file names file names only within the mission folder that is executing
            string[] allFileNames = recognizeFileNamesOnly(directoriesList);

            // Run debugging trail
            if (DEBUG)
                debugTrail("debug 1 after allFileNames definition");

            // Output all file names
            if (DEBUG)
                foreach (string line in allFileNames)
                    Console.WriteLine("o in allfilenames is " + line);

            // Output all file paths
            if (DEBUG)
                foreach (string line in allFilePaths)
                    Console.WriteLine("o in allfilepaths is " + line);

            // Analyze the keywords in the metadata of the mission
            keyWordAnalyzer(allFilePaths);

            // Analyze files cumulatively
            runFileAnalyzer(allFilePaths);

            // Declare program isnt running so it doesnt shutdown by the timer
            programRunning = false;
        }

        // Returns metadata from the mission folder
        private static void returnKeyWordFromAllFilePaths(string[] listOfAllFilePaths, string firstWord, string secondWord, string descriptionText)
        {
            // Holds the text of the file being checked. A file of zero or one character is treated
            // as empty, and returnKeyWordValue returns an empty value for any text under three
            // characters.
            string checkString = "";
            // Stays true only if no file produced a value. In that case a single yellow "not
            // found!" line is printed after the loop.
            bool notFound = true;

            // Start analyzing each file for key words
            foreach (string theFile in listOfAllFilePaths)
            {
                // Check if file path is valid
                if (theFile != null)
                {
                    // Check if file is valid
                    if (File.ReadAllText(theFile).Length > 1)
                        checkString = File.ReadAllText(theFile);
                    else
                        checkString = "";

                    // Found and print the keyword(s)
                    string keyWordValue = returnKeyWordValue(checkString, firstWord, secondWord);

                    // Check if a keywordis found
                    if (keyWordValue.Length > 1)
                    {
                        // Each file with a match prints its own line, so a key present in several
                        // files is reported several times. A value must be longer than one
                        // character to count; a match of just "1" is ignored.
                        writeTextColored(descriptionText + keyWordValue, ConsoleColor.Magenta);
                        notFound = false;
                    }
                }


            }
            // Check if the key value has not been found
            if (notFound == true)
                writeTextColored(descriptionText + "not found!", ConsoleColor.Yellow);




        }

        // Analyzes keywords in the mission description
        private static void keyWordAnalyzer(string[] listOfAllFilePaths)
        {
            // The separator line opens the metadata section of the report; the five lookups below
            // each scan every file again.
            menuBlock(ConsoleColor.White);

            if (PAUSES)
                Thread.Sleep(40);
            // Each lookup takes the text between the key and the next semicolon on the same line
            // and prints it after the label exactly as found. For example, briefingName = "Night
            // Raid"; yields the value = "Night Raid", with the equals sign and quotes included.
            returnKeyWordFromAllFilePaths(listOfAllFilePaths, "briefingName", ";", "METADATA mission.sqm Mission Name: ");

            if (PAUSES)
                Thread.Sleep(40);
            returnKeyWordFromAllFilePaths(listOfAllFilePaths, "briefingDescription", ";", "METADATA mission.sqm  Mission Description: ");

            if (PAUSES)
                Thread.Sleep(40);
            // The key is matched case-sensitively and anywhere in the text, so "author" also
            // matches inside longer words. For example, authorName = x; yields Name = x.
            returnKeyWordFromAllFilePaths(listOfAllFilePaths, "author", ";", "METADATA description.ext Mission Author: ");

            if (PAUSES)
                Thread.Sleep(40);
            returnKeyWordFromAllFilePaths(listOfAllFilePaths, "OnLoadName", ";", "METADATA description.ext Mission OnLoadName: ");

            if (PAUSES)
                Thread.Sleep(40);
            // The trailing space in the key means only "OnLoadMission" followed by a space
            // matches; OnLoadMission= written without a space is reported as not found.
            returnKeyWordFromAllFilePaths(listOfAllFilePaths, "OnLoadMission ", ";", "METADATA description.ext Mission OnLoadMission: ");

            if (PAUSES)
                Thread.Sleep(40);
        }

        // This program will return an array with all names of all files inside mission folder
        private static string[] recognizeFileNamesOnly(string[] list)
        {
            // count is the next free slot in noEmptyValues and ends up as the number of names
            // stored.
            int count = 0;
            // Names from the working directory and all listed folders share 1024 slots. More files
            // than that throw IndexOutOfRangeException, which runTesting catches before shutting
            // down.
            string[] noEmptyValues = new string[1024];
            string[] localArray = new string[1024];

            // Get all current files in program execution folder
            string current = Directory.GetCurrentDirectory();
            // Files directly in the working directory come first, because the directory list
            // covers only its subfolders.
            localArray = Directory.GetFiles(current);
            foreach (string file in localArray)
            {
                // Add file to files array if its not an empty value
                if (file != null)
                {
                    // Only the last path segment is kept, so files with the same name in different
                    // folders appear once for each folder.
                    noEmptyValues[count] = Path.GetFileName(file);
                    count++;
                }
            }

            // Get all files in all directories
            foreach (string dir in list)
            {
                // Check if directory exists
                if (dir != null)
                {
                    // Only files directly inside each folder are read. Nested folders contribute
                    // through their own entries in the list, and null slots in the 1024-slot list
                    // are skipped by the check above.
                    localArray = Directory.GetFiles(dir);

                    // Export all files into list directory
                    foreach (string file in localArray)
                    {
                        // Add file to files array if its not an empty value
                        if (file != null)
                        {

                            noEmptyValues[count] = Path.GetFileName(file);
                            count++;
                        }

                    }
                }
            }
            // copyArray drops the unused null slots and any one-character names, giving an array
            // exactly as long as the names it keeps.
            return copyArray(noEmptyValues);
        }

        // This program will return an array with all paths of all files inside mission folder
        private static string[] recognizeAllFilePaths(string[] list)
        {
            // The same traversal as recognizeFileNamesOnly, in the same order, but storing full
            // paths that File.ReadAllText can open directly.
            int count = 0;
            // The 1024-slot capacity is shared by the working directory and every listed folder,
            // so more files than that throw IndexOutOfRangeException.
            string[] noEmptyValues = new string[1024];
            string[] localArray = new string[1024];

            // Get all current files in program execution folder
            string current = Directory.GetCurrentDirectory();
            // GetCurrentDirectory returns an absolute path, and GetFiles prefixes each result with
            // the folder it was given, so every stored path is absolute.
            localArray = Directory.GetFiles(current);
            foreach (string file in localArray)
            {
                // Add file to files array if its not an empty value
                if (file != null)
                {
                    // Each full path keeps the folder it came from, so files with the same name in
                    // different folders stay distinguishable here.
                    noEmptyValues[count] = file;
                    count++;
                }
            }
            // Get all files in all directories
            foreach (string dir in list)
            {
                // Check if directory exists
                if (dir != null)
                {
                    // Directory.GetFiles throws if a listed folder has been removed since it was
                    // collected; the exception reaches runTesting's catch.
                    localArray = Directory.GetFiles(dir);

                    // Export all files into list directory
                    foreach (string file in localArray)
                    {
                        // Add file to files array if its not an empty value
                        if (file != null)
                        {

                            noEmptyValues[count] = file;
                            count++;
                        }

                    }
                }
            }


            // copyArray compacts the result so runFileAnalyzer's total file count equals this
            // array's length.
            return copyArray(noEmptyValues);
        }



        // This program will exit if the analysis is still running after ten seconds
        private static async void timeOperation()
        {
            // Remember which run this watchdog times
            int run = runNumber;
            // 100 rounds of 100 ms give the ten-second limit. The method never awaits, so it runs
            // start to finish on the thread-pool thread the Task was given, keeping that thread
            // asleep the whole time.
            for (int t = 0; t < 100; t++)
            {
                Thread.Sleep(100);

            }
            // programRunning is cleared at the end of testAll. A watchdog that wakes after a
            // finished run, or during a later run, therefore does nothing.
            if (programRunning && run == runNumber)
            {
                // Reached only if the same run is still marked as in progress after ten seconds,
                // which is also the case after testAll has thrown, because programRunning then
                // stays true.
                Console.WriteLine("The program is taking too long to execute! Exiting out!");
                Thread.Sleep(1000);
                // Environment.Exit ends the whole process from the watchdog thread, stopping the
                // scan partway, after a one-second pause so the message can be read.
                Environment.Exit(0);
            }
        }



        /// <summary>
        /// Starts the watchdog and then runs the scan on the calling thread; the two coordinate
        /// only through programRunning and runNumber.
        /// </summary>
        static void runTesting()
        {
            // Incremented before the watchdog starts, so the watchdog reads this run's number when
            // it begins.
            runNumber++;
            // timeOperation is used as the Task's action. Because it never awaits, the Task
            // finishes only after the ten-second wait. Nothing waits for it, so the menu goes on
            // while it sleeps.
            Task watchdog = new Task(timeOperation);
            watchdog.Start();

            // The try block covers every file read and regex call made by the scan, so any IO,
            // index or pattern exception lands in the catch.
            try
            {
                // all testing
                testAll();
            }
            // catch
            catch (Exception err)
            {
                // The exception message fills the {0} slot, so the line reads "Error reading from"
                // followed by the message and an exclamation mark.
                Console.WriteLine("Error reading from {0}!", err.Message);
                Console.WriteLine("Exception! Shutting down! Press any key to exit!");
                // ReadLine waits for Enter, not for any key, before exit code 0 ends the process.
                // The watchdog may end it first, because programRunning is still true after the
                // exception.
                Console.ReadLine();
                Thread.Sleep(300);
                Environment.Exit(0);
            }

        }



        // This program will run when the console is closing
        private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            // Runs on normal process shutdown, which includes Environment.Exit and returning from
            // Main, so "exit" is the last line printed in those cases.
            Console.WriteLine("exit");
        }


        // Checks array for string to check if string exists. 
        private static bool checkFileContents(string[] list, string checkPhrase)
        {
            // Reads every non-null file in full and uses an ordinal, case-sensitive substring
            // search. It keeps reading the remaining files after a match, so each call costs one
            // full read per file.
            bool result = false;
            foreach (string file in list)
                if (file != null)
                    if (checkPhrase != null)
                        if (File.ReadAllText(file).Contains(checkPhrase))
                            result = true;

            // return
            return result;
        }
        // Check for files
        private static bool checkKeywordInNameOnly(string[] list, string checkPhrase)
        {
            // Tests the path text, not the file contents, so a phrase in a folder name also
            // counts. For example, ".ogg" matches any path containing that text anywhere.
            bool result = false;
            foreach (string file in list)
                if (file != null)
                    if (checkPhrase != null)
                        if (file.Contains(checkPhrase))
                            result = true;
            return result;
        }
        // Check to see if string is in line
        private static bool checkLineForCheckPhrase(string file, string checkPhrase)
        {
            // Reads the whole file, so the phrase may appear anywhere in it, not only on one line;
            // a missing file throws from File.ReadAllText.
            if (File.ReadAllText(file).Contains(checkPhrase))
                return true;
            else return false;
        }
        // Return value of keyword checked .. This method is probably not neccesary in this application
        private static bool checkForCheckPhrase(string checkString, string checkPhrase)
        {

            int count = 0;
            // checkPhrase is a regular expression, so characters such as '.' or '(' act as pattern
            // syntax, and a pattern that does not parse throws ArgumentException.
            foreach (Match match in Regex.Matches(checkString, checkPhrase))
                count++;
            // The result is true as soon as the pattern matched at least once.
            if (count > 0)
                return true;
            else return false;
        }

        // This method will protocheck file contents in mission analysis and return amount of occurances of the check phrase
        // Returns number of occurances of words
        private static int protoCheckFileContents(string[] listOfStrings, string checkPhrase, string avoidPhrase)
        {
            // The running total of matches across all files not excluded by avoidPhrase.
            int countCheckKeywords = 0;
            // Iterate through list of strings
            foreach (string file in listOfStrings)
            {
                string analyzedCode = "";
                if (file != null)
                {
                    // The avoid test runs on the path, a space and the contents joined together,
                    // so avoidPhrase excludes a file whether it appears in the path or in the
                    // text. An excluded file adds nothing and prints a notice instead.
                    if (!checkForCheckPhrase(file + " " + File.ReadAllText(file), avoidPhrase))
                    {
                        // The file is read a second time here to count the matches.
                        analyzedCode = File.ReadAllText(file);
                        // Counts every non-overlapping regex match, including matches inside
                        // longer words. For example, "spawn" also matches in "respawn", so a file
                        // containing "respawn" once and "spawn" once adds 2.
                        foreach (Match match in Regex.Matches(analyzedCode, checkPhrase))
                            countCheckKeywords++;
                    }
                    else writeTextColored("FOUND AN AVOID PHRASE!" + avoidPhrase, ConsoleColor.Magenta);
                }


            }
            // The sum over all counted files; it is 0 when every file is excluded or none matches.
            return countCheckKeywords;
        }


        // Returns number of occurances of words
        private static bool checkForKeyword(string checkString, string checkPhrase)
        {
            int countCheckKeywords = 0;

            // Same regex test as checkForCheckPhrase: the result is true when checkPhrase matches
            // at least once in checkString.
            foreach (Match match in Regex.Matches(checkString, checkPhrase))
                countCheckKeywords++;

            if (countCheckKeywords > 0)
                return true;
            else return false;

        }

        // This method will analyze all files and count the occurances of the check phrase
        private static int checkFileForContentExcludingPhrase(string[] listOfStrings, string checkPhrase, string avoidPhrase)
        {
            int countCheckKeywords = 0;
            string analyzedCode = "";

            // Iterate through list of strings
            foreach (string file in listOfStrings)
            {
                if (file != null)
                {
                    // Each non-null file is read in full; a missing path throws and the exception
                    // reaches runTesting.
                    analyzedCode = File.ReadAllText(file);
                    // MatchCollection.Count runs the search to the end, so each file adds its full
                    // number of non-overlapping matches.
                    countCheckKeywords += Regex.Matches(analyzedCode, checkPhrase).Count;

                }
            }
            return countCheckKeywords;
        }


        // This method will analyze and return all files and count lines of code
        private static int countPhraseInFiles(string[] listOfStrings, string checkPhrase)
        {
            int countCheckKeywords = 0;

            // Iterate through list of strings
            string analyzedCode = "";
            foreach (string file in listOfStrings)
            {
                // Skips the null slots that reducer leaves where paths were excluded.
                if (file != null)
                {
                    analyzedCode = File.ReadAllText(file);
                    // With ";" as the pattern this counts semicolons, which runFileAnalyzer
                    // reports as lines of code. For example, a = 1; b = 2; written on one line
                    // adds 2.
                    countCheckKeywords += Regex.Matches(analyzedCode, checkPhrase).Count;

                }
            }

            return countCheckKeywords;
        }



        /// This returns an array of all paths in the mission folders directory
        private static string[] defineAllDirectoriesInMissionFolder()
        {
            // Integer to count how large directories array will be 
            int dirCount = 0;

            // Create a directory list of all directories
            string startDir = Directory.GetCurrentDirectory();

            // Declare local function variables
            string[] dirsAll = new string[1024];
            // Reused for each top-level folder to hold its direct children, the second level below
            // the working directory.
            string[] dirsAll1 = new string[1024];
            // The working list of found folders, fixed at 1024 slots; more folders than that throw
            // IndexOutOfRangeException.
            string[] altDirectoriesList = new string[1024];

            // Get first directory that the current working directory is in
            dirsAll = Directory.GetDirectories(startDir);

            // Test iterate through folders to catch all sub folders that may exist inside listing of all directories
            foreach (string val in dirsAll)
            {
                // dirCount is incremented before the path is stored, so the first folder goes into
                // slot 1 and slot 0 stays null. Every consumer skips null slots.
                dirCount++;
                altDirectoriesList[dirCount] = val;
            }
            // Each top-level folder is walked six further levels through dirsAll1 to dirsAll6.
            // Folders up to seven levels below the working directory are collected; deeper ones
            // are not.
            foreach (string directory in dirsAll)
            {
                // Each top-level folder collects its own nested folders
                string[] dirsAll2 = new string[0];
                // Each level array starts empty for every top-level folder and grows through
                // Concat as each parent's children are appended.
                string[] dirsAll3 = new string[0];
                string[] dirsAll4 = new string[0];
                string[] dirsAll5 = new string[0];
                string[] dirsAll6 = new string[0];
                if (directory != null)
                {
                    // The children of this top-level folder; checkAlreadyLogged keeps any path
                    // from being stored twice.
                    dirsAll1 = Directory.GetDirectories(directory);
                    foreach (string val in dirsAll1)
                    {
                        if (val != null)
                        {
                            if (!checkAlreadyLogged(val, altDirectoriesList))
                            {
                                dirCount++;
                                altDirectoriesList[dirCount] = val;
                            }
                        }
                    }
                }
                foreach (string subDirectory in dirsAll1)
                {
                    if (subDirectory != null)
                    {
                        // After each Concat the inner loop walks the whole accumulated array, so
                        // earlier entries come round again; checkAlreadyLogged stops them from
                        // being stored a second time.
                        dirsAll2 = dirsAll2.Concat(Directory.GetDirectories(subDirectory)).ToArray();
                        foreach (string val in dirsAll2)
                        {
                            if (val != null)
                            {
                                if (!checkAlreadyLogged(val, altDirectoriesList))
                                {
                                    dirCount++;
                                    altDirectoriesList[dirCount] = val;
                                }
                            }
                        }
                    }
                }
                foreach (string subDirectory in dirsAll2)
                {
                    if (subDirectory != null)
                    {
                        // The same pattern one level deeper, with the parents taken from the
                        // previous level's accumulated array.
                        dirsAll3 = dirsAll3.Concat(Directory.GetDirectories(subDirectory)).ToArray();
                        foreach (string val in dirsAll3)
                        {
                            if (val != null)
                            {
                                if (!checkAlreadyLogged(val, altDirectoriesList))
                                {
                                    dirCount++;
                                    altDirectoriesList[dirCount] = val;
                                    if (DEBUG)
                                        Console.WriteLine("DIrectories4 length is " + dirsAll3.Length);
                                    if (DEBUG)
                                        Console.WriteLine("DIRECTORIES 4 is  " + val);
                                }
                            }
                        }
                    }
                }
                foreach (string subDirectory in dirsAll3)
                {
                    if (subDirectory != null)
                    {
                        dirsAll4 = dirsAll4.Concat(Directory.GetDirectories(subDirectory)).ToArray();
                        foreach (string val in dirsAll4)
                        {
                            if (val != null)
                            {
                                if (!checkAlreadyLogged(val, altDirectoriesList))
                                {
                                    dirCount++;
                                    altDirectoriesList[dirCount] = val;
                                    if (DEBUG)
                                        Console.WriteLine("DIrectories5 length is " + dirsAll4.Length);
                                    if (DEBUG)
                                        Console.WriteLine("DIRECTORIES 5 is  " + val);
                                }
                            }
                        }
                    }
                }
                foreach (string subDirectory in dirsAll4)
                {
                    if (subDirectory != null)
                    {
                        dirsAll5 = dirsAll5.Concat(Directory.GetDirectories(subDirectory)).ToArray();
                        foreach (string val in dirsAll5)
                        {
                            if (val != null)
                            {
                                if (!checkAlreadyLogged(val, altDirectoriesList))
                                {
                                    dirCount++;
                                    altDirectoriesList[dirCount] = val;
                                    if (DEBUG)
                                        Console.WriteLine("DIrectories6 length is " + dirsAll5.Length);
                                    if (DEBUG)
                                        Console.WriteLine("DIRECTORIES 6 is  " + val);
                                }
                            }
                        }
                    }
                }
                foreach (string subDirectory in dirsAll5)
                {
                    if (subDirectory != null)
                    {
                        dirsAll6 = dirsAll6.Concat(Directory.GetDirectories(subDirectory)).ToArray();
                        foreach (string val in dirsAll6)
                        {
                            if (val != null)
                            {
                                if (!checkAlreadyLogged(val, altDirectoriesList))
                                {
                                    dirCount++;
                                    altDirectoriesList[dirCount] = val;
                                    if (DEBUG)
                                        Console.WriteLine("DIrectories7 length is " + dirsAll6.Length);
                                    if (DEBUG)
                                        Console.WriteLine("DIRECTORIES 7 is  " + val);
                                }
                            }
                        }
                    }
                }
            }
            // Counts stored entries longer than one character, only to size directoriesArray.
            int dirLength = 0;
            // Now that the maximum size of a list is known, create a clean array
            foreach (string direc in altDirectoriesList)
            {
                if (direc != null)
                {
                    if (direc.Length > 1)
                    {
                        dirLength++;
                        if (DEBUG)
                            Console.WriteLine("");
                        if (DEBUG)
                            Console.WriteLine("all directories" + direc + "directory amount is " + dirLength);
                        if (DEBUG)
                            Console.WriteLine("");
                    }
                }
            }
            if (DEBUG)
                Console.WriteLine("all directoriesdirectory amount is " + dirLength);

            // directoriesArray is filled below and then only printed in DEBUG mode.
            string[] directoriesArray = new string[dirLength];
            int k = 0;
            // Now add to the directoriesArray the right amount of directories
            foreach (string direc in altDirectoriesList)
            {
                if (direc != null)
                {
                    if (direc.Length > 1)
                    {
                        directoriesArray[k] = altDirectoriesList[k];
                        k++;
                    }
                }
            }

            // Now add to the directoriesArray the right amount of directories
            foreach (string direc in directoriesArray)
            {
                if (direc != null)
                {
                    if (DEBUG)
                        Console.WriteLine("realdirectors is " + direc);
                }
            }

            // The full 1024-slot working list is returned with its nulls, so recognizeAllFilePaths
            // and recognizeFileNamesOnly skip null entries.
            return altDirectoriesList;

        }
        // Check if something has already been logged
        private static bool checkAlreadyLogged(string what, string[] list)
        {
            // Check for valid what state
            foreach (string line in list)
            {
                // A linear scan with exact, case-sensitive equality. Each call can walk all 1024
                // slots and returns at the first equal entry.
                if (line != null)
                {
                    if (what == line)
                    {
                        return true;
                    }
                }
            }

            // Return false if not valid
            return false;
        }




        // Reducer will check each string and return an array that filters bad values
        private static string[] reducer(string[] listOfStrings, string avoidPhrase)
        {
            // count advances for every non-null input entry, excluded or not, so entries that are
            // kept stay in their positions among the non-null ones.
            int count = 0;
            // The result is always as long as the input; excluded entries and any unfilled tail
            // are left as null.
            string[] listMerger = new string[listOfStrings.Length];
            foreach (string file in listOfStrings)
            {
                if (file != null)
                {
                    // Checks for avoid phrase
                    if (file.Contains(avoidPhrase))
                    {

                    }
                    else
                    {
                        // For example, ["a.sqf", "mission.sqm", "b.sqf"] with "sqm" gives
                        // ["a.sqf", null, "b.sqf"]. Contains is case-sensitive, so "SQM" would be
                        // kept.
                        listMerger[count] = file;
                    }
                    count++;
                }
            }



            return listMerger;
        }

        // Output menu block.
        private static void menuBlock(ConsoleColor col)
        {
            // A fixed-width separator line used between report sections.
            writeTextColored("----------------------------------------------------------------------------------------------------------------------", col);

        }

        // This program will run the file analysis on the mission content
        private static void runFileAnalyzer(string[] listOfStrings)
        {
            // Null variables are all found as an empty spot in array
            int countPlayers = 0;

            // Menu block for visual textbx
            menuBlock(ConsoleColor.White);

            //### PLAYER ANALYTICS ###

            //Player Counter
            countPlayers = protoCheckFileContents(listOfStrings, "player=", "jimmyx");
            // The count is the number of "player=" matches across all files. A space on either
            // side of '=' prevents a match.
            writeTextColored("Player count = " + countPlayers, ConsoleColor.DarkCyan);

            // Spacing
            if (PAUSES)
                Thread.Sleep(100);


            // Game object counter
            int gameObjects = 0;
            // "class Item" also matches names that begin with it, such as "class Items" or "class
            // Item0", and each occurrence adds one.
            gameObjects = protoCheckFileContents(listOfStrings, "class Item", "jimmyx");
            if (gameObjects < 0)
                gameObjects = 0;
            writeTextColored("GameObjects = " + gameObjects, ConsoleColor.DarkCyan);


            if (PAUSES)
                Thread.Sleep(100);



            // EXECVM
            int execEVM = 0;
            // execVM is matched case-sensitively as a regex, including occurrences inside comments
            // or strings.
            execEVM = protoCheckFileContents(listOfStrings, "execVM", "jimmyx");
            writeTextColored("Function calls (execVM execute virtual machine) = " + execEVM, ConsoleColor.DarkCyan);

            if (PAUSES)
                Thread.Sleep(100);

            //CALL
            int calls = 0;
            // "call" also matches inside longer words, such as callExtension, and every occurrence
            // adds one.
            calls = protoCheckFileContents(listOfStrings, "call", "jimmyx");
            writeTextColored("Function calls (call) = " + calls, ConsoleColor.DarkCyan);

            if (PAUSES)
                Thread.Sleep(100);

            // SPAWNS
            int spawns = 0;
            // "spawn" is also counted inside "respawn" and similar words.
            spawns = protoCheckFileContents(listOfStrings, "spawn", "jimmyx");
            writeTextColored("Function spawns (spawn/async/thread) = " + spawns, ConsoleColor.DarkCyan);

            if (PAUSES)
                Thread.Sleep(100);

            //GENERIC FILE COUNT
            int genericFileCount = 0;
            genericFileCount = protoCheckFileContents(listOfStrings, "spawn", "jimmyx");
            // The reported total is the length of the compacted path array, that is, every file
            // found that copyArray kept.
            writeTextColored("Total files (all file paths in mission directory) = " + listOfStrings.Length, ConsoleColor.DarkCyan);

            //### LINES OF CODE LOGGING ###
            string[] startFilter = new string[listOfStrings.Length];
            // Paths containing "sqm" are nulled first, then paths containing "Scanner", so the
            // semicolon count below skips those files.
            startFilter = reducer(listOfStrings, "sqm");
            startFilter = reducer(startFilter, "Scanner");
            if (PAUSES)
                Thread.Sleep(100);

            int startFilterCount = 0;
            // Semicolons across the remaining files are reported as the line count.
            startFilterCount = countPhraseInFiles(startFilter, ";");

            // Write line count
            writeTextColored("Lines of code not counting mission.sqm = " + startFilterCount, ConsoleColor.DarkCyan);
            menuBlock(ConsoleColor.White);

            // DEPENDENCY ANALYSIS
            // CRITICAL DEPENDENCY CHECKS
            if (checkKeywordInNameOnly(listOfStrings, "init.sqf"))
            {
                writeTextColored("DEPENDENCY PASSED (CRITICAL): init.sqf detected!", ConsoleColor.Green);
            }
            else
            {
                writeTextColored("DEPENDENCY FAILED (CRITICAL): init.sqf!", ConsoleColor.Red);
            }
            if (checkKeywordInNameOnly(listOfStrings, "mission.sqm"))
            {
                writeTextColored("DEPENDENCY PASSED (CRITICAL): mission.sqm detected!", ConsoleColor.Green);
            }
            else
            {
                writeTextColored("DEPENDENCY FAILED (CRITICAL): mission.sqm!", ConsoleColor.Red);
            }
            if (checkKeywordInNameOnly(listOfStrings, "description.ext") || checkKeywordInNameOnly(listOfStrings, "Description.ext") || checkKeywordInNameOnly(listOfStrings, "n.ext"))
            {
                writeTextColored("DEPENDENCY PASSED (CRITICAL): description.ext detected!", ConsoleColor.Green);
            }
            else
            {
                writeTextColored("DEPENDENCY FAILED (CRITICAL): description.ext!", ConsoleColor.Red);
            }
            // Each checkFileContents call reads every file again, so when no marker is present
            // this condition alone reads the whole file set four times.
            if (checkFileContents(listOfStrings, "respawn_west") || checkFileContents(listOfStrings, "respawn_east") || checkFileContents(listOfStrings, "respawn_guerrila") || checkFileContents(listOfStrings, "respawn_civilian"))
            {
                writeTextColored("DEPENDENCY PASSED (CRITICAL): respawn markers detected!", ConsoleColor.Green);
            }
            else
            {
                writeTextColored("DEPENDENCY FAILED (CRITICAL): no respawn markers detected!", ConsoleColor.Red);
            }
            menuBlock(ConsoleColor.White);

            // DEPENDENCY ANALYSIS MODULES
            // ADDON SYSTEMS IN MISSION FILES
            if (checkFileContents(listOfStrings, "cse_main"))
            {
                // The module name is searched in every file's text; the same five-part pattern
                // repeats for each module.
                writeTextColored("MODULE DETECTED (Combat Medical System): cse_main in mission.sqm.", ConsoleColor.Cyan);
            }
            else
            {
                writeTextColored("MODULE NOT DETECTED (Combat Medical System): cse_main in mission.sqm!", ConsoleColor.Yellow);
            }
            if (checkFileContents(listOfStrings, "cse_sys_medical"))
            {
                writeTextColored("MODULE DETECTED (Combat Medical System): cse_sys_medical in mission.sqm.", ConsoleColor.Cyan);
            }
            else
            {
                writeTextColored("MODULE NOT DETECTED (Combat Medical System): cse_sys_medical in mission.sqm!", ConsoleColor.Yellow);
            }
            if (checkFileContents(listOfStrings, "cse_sys_backblast"))
            {
                writeTextColored("MODULE DETECTED (Combat Medical System): cse_sys_backblast in mission.sqm.", ConsoleColor.Cyan);
            }
            else
            {
                writeTextColored("MODULE NOT DETECTED (Combat Medical System): cse_sys_backblast in mission.sqm!", ConsoleColor.Yellow);
            }
            if (checkFileContents(listOfStrings, "cse_sys_nightvision"))
            {
                writeTextColored("MODULE DETECTED (Combat Medical System): cse_sys_nightvision in mission.sqm.", ConsoleColor.Cyan);
            }
            else
            {
                writeTextColored("MODULE NOT DETECTED (Combat Medical System): cse_sys_nightvision in mission.sqm!", ConsoleColor.Yellow);
            }
            if (checkFileContents(listOfStrings, "cse_sys_weaponrest"))
            {
                writeTextColored("MODULE DETECTED (Combat Medical System): cse_sys_weaponrest in mission.sqm.", ConsoleColor.Cyan);
            }
            else
            {
                writeTextColored("MODULE NOT DETECTED (Combat Medical System): cse_sys_weaponrest in mission.sqm!", ConsoleColor.Yellow);
            }


            // CONTENT ANALYSIS
            menuBlock(ConsoleColor.White);

            // .ogg and .jpg are looked for in paths, while .paa is looked for inside file
            // contents, so textures are detected only when some file's text contains ".paa".
            if (checkKeywordInNameOnly(listOfStrings, ".ogg"))
            {
                writeTextColored("Content PASSED: ogg files detected!", ConsoleColor.DarkGreen);
            }
            else
            {
                writeTextColored("Content may have FAILED: ogg files not detected!", ConsoleColor.Yellow);
            }
            if (checkFileContents(listOfStrings, ".paa"))
            {
                writeTextColored("Content PASSED: texture files detected!", ConsoleColor.DarkGreen);
            }
            else
            {
                writeTextColored("Content may have FAILED: texture files not detected!", ConsoleColor.Yellow);
            }
            if (checkKeywordInNameOnly(listOfStrings, ".jpg"))
            {
                writeTextColored("Content PASSED: jpg files detected!", ConsoleColor.DarkGreen);
            }
            else
            {
                writeTextColored("Content may have FAILED: jpg files not detected!", ConsoleColor.Yellow);
            }
            // Passes when some positive form appears and none of the four explicit false or 0
            // forms does. Because bare "disabledAi" and "disabledAI" are among the alternatives,
            // any mention in those casings satisfies the first half. For example, "disabledAI = 1"
            // passes, but a file set that also contains "disabledAI = 0" fails.
            if (((checkFileContents(listOfStrings, "disabledai = 1")) || (checkFileContents(listOfStrings, "disabledAi = 1")) || (checkFileContents(listOfStrings, "disabledAi = true")) || (checkFileContents(listOfStrings, "disabledAi")) || (checkFileContents(listOfStrings, "disabledAI")))
                && !((checkFileContents(listOfStrings, "disabledAi = false")) || (checkFileContents(listOfStrings, "disabledAi = 0")) || (checkFileContents(listOfStrings, "disabledAI = false")) || (checkFileContents(listOfStrings, "disabledAI = 0"))))
            {
                writeTextColored("Content PASSED: ai disabled!", ConsoleColor.DarkGreen);
            }
            else
                writeTextColored("Content may have FAILED: ai not disabled!", ConsoleColor.Yellow);
            // The two casings are tested separately because Contains is case-sensitive; a space
            // before '=' is required.
            if (checkFileContents(listOfStrings, "loadScreen =") || (checkFileContents(listOfStrings, "loadscreen =")))
            {
                writeTextColored("Content PASSED: loadscreen image call detected!", ConsoleColor.DarkGreen);
            }
            else
            {
                writeTextColored("Content may have FAILED: no loading screen image call detected!", ConsoleColor.Yellow);
            }
            // Matches with or without a space before '=' but not with a space after "respawn="
            // only; both tests read every file.
            if (checkFileContents(listOfStrings, "respawn =") || checkFileContents(listOfStrings, "respawn="))
            {
                writeTextColored("Content PASSED: respawn detected!", ConsoleColor.DarkGreen);
            }
            else
            {
                writeTextColored("Content may have FAILED: no respawn detected!", ConsoleColor.Yellow);
            }
            // Looks for the literal text "class CfgSounds" in any file.
            if (checkFileContents(listOfStrings, "class CfgSounds"))
            {
                writeTextColored("Content PASSED: custom sound definitions detected!", ConsoleColor.DarkGreen);
            }
            else
            {
                writeTextColored("Content may have FAILED: no custom sound definitions!", ConsoleColor.Yellow);
            }
            menuBlock(ConsoleColor.White);
        }





        // Copy arrays
        private static string[] copyArray(string[] arrayToCopy)
        {
            // Two passes: the first counts the entries worth keeping so the result can be
            // allocated at exactly that size.
            int count = 0;
            // Copy all file names
            foreach (string arrayCopy in arrayToCopy)
            {
                if (arrayCopy != null)
                {
                    // Keeps only strings longer than one character. For example, ["C:\m\init.sqf",
                    // null, "x", ""] gives a single entry.
                    if (arrayCopy.Length > 1)
                    {
                        count++;
                    }
                }
            }

            // Declare new array
            string[] returnArray = new string[count];
            // count is reset here and reused as the write index for the second pass.
            count = 0;

            // Iterate through old array and give the right amount of variables for the new array.
            foreach (string copyOf in arrayToCopy)
            {
                if (copyOf != null)
                {
                    if (copyOf.Length > 1)
                    {
                        returnArray[count] = copyOf;
                        count++;
                    }
                }
            }


            // Return array
            return returnArray;
        }

        // Prints text with a certain colors for all text after it
        static private void writeTextColored(string what, ConsoleColor shade)
        {
            // The current colour is saved and restored so only this line changes colour; Main's
            // cyan menu colour therefore survives calls made with other shades.
            ConsoleColor original = Console.ForegroundColor;
            Console.ForegroundColor = shade;
            Console.WriteLine(what);
            Console.ForegroundColor = original;
        }

        // Returns the value that stands between two keywords
        static private string returnKeyWordValue(string theSentenceToSearch, string firstKeyWord, string secondKeyWord)
        {
            // Text shorter than three characters returns an empty value without running the regex.
            if (theSentenceToSearch.Length < 3)
                return "";
            try
            {
                // Both keywords go into the pattern unescaped, so pattern characters in them act
                // as syntax. (.+?) is lazy and '.' stops at line breaks, so the value runs up to
                // the first following second keyword on the same line. With no match,
                // Groups[1].Value is empty.
                return Regex.Match(theSentenceToSearch, firstKeyWord + "(.+?)" + secondKeyWord).Groups[1].Value;
            }
            catch
            {
                // Any failure, such as a pattern that does not parse, yields an empty value, which
                // callers treat as not found.
                return "";
            }
        }


        // Tokenizer
        static void checkLexicalAnalyzer(string[] list)
        {
            // Analyze names chars 
            string[] printArray;
            int val;
            foreach (string line in list)
            {
                if (line != null)
                {
                    // Splitting on each non-word character gives empty tokens between adjacent
                    // separators. For example, "a = 1;" gives "a", "", "", "1", "".
                    printArray = Regex.Split(line, @"\W");
                    foreach (string token in printArray)
                    {
                        if (token != null)
                        {
                            // Every token is printed, the empty ones as blank lines.
                            Console.WriteLine(token);
                            if (int.TryParse(token, out val))
                            {
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// This is an instance method, so it needs a Program object, unlike the rest of the class.
        /// It reads the whole file and prints a line when the domain text appears anywhere in it,
        /// case-sensitively.
        /// </summary>
        private void parseTextInFile(string filePath, string domain)
        {
            if (File.ReadAllText(filePath).Contains(domain))
            {
                Console.WriteLine("There is a match");
            }
        }
    }
}
