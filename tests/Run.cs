/*
 * Provides the helpers behind the tests. It finds the repository root by walking up from the test
 * binaries, copies the stubs/host tree to a fresh temporary directory, and lets a test change that
 * copy. It then runs stubs/privoto.sh with bash and returns standard output with \n line ends,
 * deleting the copy afterwards. Section and Has then cut the output by adapter and match label and
 * value rows regardless of spacing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Tests
{
    // Runs PrivoTo (through stubs/privoto.sh) and ZenteRo under Mono, as their users do.
    static class Run
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Walks up from Bin until a directory holds stubs/privoto.sh. With no such directory it
        /// reaches the file-system root, whose Parent is null, and fails there.
        /// </summary>
        public static readonly string Root = FindRoot();
        /// <summary>
        /// Lazy runs the unmodified survey once, on first use, and hands every later caller the
        /// same string.
        /// </summary>
        public static readonly Lazy<string> SampleSurvey = new Lazy<string>(() => PrivoTo());

        /// <summary>
        /// The test fixtures treat the first GUID as the device behind Ethernet 1 and the second as
        /// the device behind Ethernet 4.
        /// </summary>
        public const string Intel = "{A3F2C1D4-5B6E-4F70-8192-A3B4C5D6E7F1}";
        public const string Emulex = "{D605F4E7-8E91-42A3-B4C5-D6E7F8091A24}";

        static string FindRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(Bin);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "privoto.sh")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        public static string TempDir()
        {
            // The "N" format gives 32 hex digits without dashes, so parallel runs get separate
            // directories.
            string dir = Path.Combine(Path.GetTempPath(), "privoto-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // PrivoTo's output on a copy of stubs/host, after change has been made to the copy
        public static string PrivoTo(Action<string> change = null)
        {
            string host = TempDir();
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "stubs", "host"), "*", SearchOption.AllDirectories))
            {
                // Strips the source root prefix to keep each file's relative path inside the copy.
                string copy = host + file.Substring(Path.Combine(Root, "stubs", "host").Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // The change runs after the copy is complete and before the program starts, so it can
            // edit or delete any file.
            change?.Invoke(host);
            try
            {
                return Process("bash", "\"" + Path.Combine(Root, "stubs", "privoto.sh") + "\"", host,
                    new Dictionary<string, string> { { "STANDIN_HOST", host }, { "PRIVOTO_EXE", Path.Combine(Bin, "PrivoTo.exe") } });
            }
            finally
            {
                // The copy is deleted even when starting or reading the process throws.
                Directory.Delete(host, true);
            }
        }

        // Mono reads a double-quoted argument as a shell does: a backslash is doubled to stay one
        public static string RunZenteRo(string workDir, params string[] args)
        {
            // MONO_IOMAP is set only for the ZenteRo run, not for the PrivoTo script.
            return Process("mono", "\"" + Path.Combine(Bin, "ZenteRo.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a.Replace("\\", "\\\\") + "\"")), workDir,
                new Dictionary<string, string> { { "MONO_IOMAP", "all" } });
        }

        static string Process(string file, string arguments, string workDir, Dictionary<string, string> environment)
        {
            ProcessStartInfo start = new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = workDir,
            };
            foreach (var variable in environment)
            {
                start.EnvironmentVariables[variable.Key] = variable.Value;
            }
            using (Process process = System.Diagnostics.Process.Start(start))
            {
                // Reads all output before waiting. Waiting first could stall on a child blocked by
                // a full output pipe. Standard error is not redirected.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Replace("\r\n", "\n");
            }
        }

        public static void Replace(string file, string oldText, string newText)
        {
            // Replaces every occurrence. A missing oldText leaves the file unchanged without any
            // error.
            File.WriteAllText(file, File.ReadAllText(file).Replace(oldText, newText));
        }

        // A miniport answer, as the hex text the kernel32 stand-in reads
        public static void Answer(string host, string guid, uint oid, byte[] data)
        {
            // The file is named by the OID in eight upper-case hex digits, such as 00010247. Its
            // content is space-separated hex, so {0x80, 1, 40, 0} becomes "80 01 28 00".
            File.WriteAllText(Path.Combine(host, "ndis", guid, oid.ToString("X8")), BitConverter.ToString(data).Replace("-", " "));
        }

        // The survey of one adapter: from its header to its elapsed time
        public static string Section(string survey, string connection)
        {
            // The three spaces after the bracket match only the section header, not the one-space
            // team member lines. A missing name leaves start at -1, and Substring throws.
            int start = survey.IndexOf("[" + connection + "]   ");
            return survey.Substring(start, survey.IndexOf("NIC Elapsed Time", start) - start);
        }

        // True where the text holds a line "name   value", whatever the spaces between
        public static bool Has(string text, string name, object value)
        {
            // Trimming lets an empty name match a value-only line. Collapsing runs of spaces lets
            // "ifOutDiscards" with padding match "ifOutDiscards 12000".
            string line = (name + " " + value).Trim();
            return text.Split('\n').Any(l => Regex.Replace(l.Trim(), " +", " ") == line);
        }
    }
}
