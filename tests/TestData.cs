using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace pipeline_for_miRNA_identification.Tests
{
    /// <summary>
    /// Shared by the tests: new result folders, seeded random sequence and the built exe.
    /// </summary>
    public static class TestData
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "miRNA_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string RandomSeq(Random random, int length)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                sb.Append("ACGT"[random.Next(4)]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes a one-record FASTA file named Chr with 60 bases a line and returns its path.
        /// </summary>
        public static string WriteFasta(string path, string sequence)
        {
            StringBuilder fasta = new StringBuilder(">Chr generated\n");
            for (int i = 0; i < sequence.Length; i += 60)
            {
                fasta.Append(sequence.Substring(i, Math.Min(60, sequence.Length - i)) + "\n");
            }
            File.WriteAllText(path, fasta.ToString());
            return path;
        }

        public static string U(string seq)
        {
            return seq.Replace('T', 'U');
        }

        public static string ReverseComplement(string seq)
        {
            return new miRNA_Find_Class("").SeqReverse(seq);
        }

        /// <summary>
        /// Starts the built exe under mono the way a user does, with this process's environment.
        /// </summary>
        public static string RunExe(params string[] args)
        {
            // xunit shadow-copies assemblies, so the exe is found by its CodeBase, where its files lie.
            string arguments = "\"" + new Uri(typeof(miRNA_Find_Class).Assembly.CodeBase).LocalPath + "\"";
            foreach (string arg in args)
            {
                arguments += " \"" + arg + "\"";
            }
            ProcessStartInfo start = new ProcessStartInfo("mono", arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            Process p = Process.Start(start);
            string output = p.StandardOutput.ReadToEnd();
            string error = p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0)
            {
                throw new Exception("exe failed: " + output + error);
            }
            return output;
        }
    }
}
