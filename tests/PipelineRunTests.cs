using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace pipeline_for_miRNA_identification.Tests
{
    /// <summary>
    /// One `run` of the exe on a generated 25 kb chromosome with planted miRNA hairpins, their
    /// PARE reads and their miRNA and miRNA* reads: one on each strand, the stretch around the
    /// minus one soft-masked (lowercase), and one on plus whose miRNA opens the stem, so that its
    /// miRNA* ends outside the trimmed precursor.
    /// </summary>
    public class PipelineRun
    {
        public string Folder;
        public string Result;
        public string Output;
        public string PlusMiRNA = "TGACAGAAGAGAGTGAGCAC";
        public string PlusStar;
        public int PlusSite;
        public string MinusMiRNA = "TCGGACCAGGCTTCATTCCCC";
        public string MinusStar;
        public int MinusSite;
        public string OpeningMiRNA = "TTTGGATTGAAGGGAGCTCTA";
        public string OpeningStar;
        public int OpeningSite;

        public PipelineRun()
        {
            Random random = new Random(5);
            Folder = TestData.NewFolder();
            Result = Folder + "/result";
            StringBuilder chromosome = new StringBuilder(TestData.RandomSeq(random, 5000));
            PlusSite = chromosome.Length + 9;
            chromosome.Append(Hairpin(random, PlusMiRNA, 8, out PlusStar));
            chromosome.Append(TestData.RandomSeq(random, 15000 - chromosome.Length));
            string minus = Hairpin(random, MinusMiRNA, 8, out MinusStar);
            // The minus strand's 5' end of the miRNA lies at chromosome.Length + minus.Length - 8;
            // the code counts minus cut sites one past it.
            MinusSite = chromosome.Length + minus.Length - 7;
            chromosome.Append(TestData.ReverseComplement(minus));
            // Unpaired A's lead into the stem that the miRNA opens; its flank has no T to pair them.
            chromosome.Append(TestData.RandomSeq(random, 20995 - chromosome.Length) + "AAAAA");
            OpeningSite = chromosome.Length + 1;
            chromosome.Append(Hairpin(random, OpeningMiRNA, 0, out OpeningStar));
            chromosome.Append(TestData.RandomSeq(random, 25000 - chromosome.Length));
            string masked = chromosome.ToString(0, 14800) + chromosome.ToString(14800, 500).ToLower() + chromosome.ToString(15300, 9700);

            TestData.WriteFasta(Folder + "/chr.fa", masked);
            File.WriteAllText(Folder + "/GSM100.txt", PlusMiRNA + "\t50\n" + MinusMiRNA.Substring(0, 20) + "\t40\n" + OpeningMiRNA.Substring(0, 20) + "\t30\n");
            File.WriteAllText(Folder + "/GSM200.txt", PlusMiRNA + "\t100\n" + PlusStar + "\t20\n" + MinusMiRNA + "\t80\n" + MinusStar + "\t15\n" + OpeningMiRNA + "\t60\n" + OpeningStar + "\t12\n");
            Output = Run(Result);
        }

        public string Run(string result)
        {
            return TestData.RunExe("run", result, Folder + "/chr.fa", Folder + "/GSM100.txt", Folder + "/GSM200.txt", "Arabidopsis thaliana", "3", "150", "0.6");
        }

        public string Annotation()
        {
            return File.ReadAllText(Result + "/temp/miRNA_annonation.txt");
        }

        /// <summary>
        /// A 33-bp stem around an 18-nt loop with the miRNA lead bases into the 5' arm, and 10
        /// bases after it. Three G-C pairs under the miRNA become G-U, so the other strand does not
        /// hold the miRNA too. The miRNA* pairs with it with 2-nt 3' overhangs.
        /// </summary>
        static string Hairpin(Random random, string miRNA, int lead, out string star)
        {
            string arm5 = TestData.RandomSeq(random, lead) + miRNA + TestData.RandomSeq(random, 33 - lead - miRNA.Length);
            char[] arm3 = TestData.ReverseComplement(arm5).ToCharArray();
            int changed = 0;
            for (int k = lead + 2; k < lead + miRNA.Length - 2 && changed < 3; k++)
            {
                if (arm5[k] == 'G')
                {
                    arm3[32 - k] = 'T';
                    changed++;
                }
            }
            string hairpin = arm5 + TestData.RandomSeq(random, 18) + new string(arm3) + TestData.RandomSeq(random, 10).Replace('T', 'C');
            // arm5[k] pairs with hairpin[83 - k]; the star runs from the partner of the miRNA's
            // third-last base to 2 past the partner of its first.
            star = hairpin.Substring(83 - (lead + miRNA.Length - 3), miRNA.Length);
            return hairpin;
        }
    }

    public class PipelineRunTests : IClassFixture<PipelineRun>
    {
        PipelineRun run;

        public PipelineRunTests(PipelineRun run)
        {
            this.run = run;
        }


        [Fact]
        public void Run_FindsAndAnnotatesThePlantedMiRNAs()
        {
            Assert.Contains("miRNA annotation", run.Output);
            Assert.Matches(Record("plus", run.PlusSite, run.PlusMiRNA + "_100", run.PlusStar + "_20", "ath-miR156a-5p/ath-miR156b-5p"), run.Annotation());
            Assert.Matches(Record("minus", run.MinusSite, run.MinusMiRNA + "_80", run.MinusStar + "_15", "ath-miR166a-3p"), run.Annotation());
        }

        static Regex Record(string strand, int site, string miRNA, string star, string annotation)
        {
            return new Regex("^>Chr\\(\\d+-\\d+\\)_" + strand + "_" + site + "\t" + TestData.U(miRNA) + "\t\\d+-\\d+\t" + TestData.U(star) + "\t\\d+-\\d+\t\\d+\t" + annotation + "\t-\r?$", RegexOptions.Multiline);
        }

        [Fact]
        public void Annotation_LeavesOutARecordWhosePrecursorLacksTheStar()
        {
            string combined = File.ReadAllText(run.Result + "/temp/miRNA_combineResult.txt");
            Assert.Contains("_plus_" + run.OpeningSite + "\t" + TestData.U(run.OpeningMiRNA) + "_60\t", combined);
            Assert.DoesNotContain("_plus_" + run.OpeningSite + "\t", run.Annotation());
        }

        [Fact]
        public void Ago_KeepsAnEnrichedMiRNA()
        {
            File.WriteAllText(run.Folder + "/AGO.txt", run.PlusMiRNA + "\t300\n");
            File.WriteAllText(run.Folder + "/control.txt", run.PlusMiRNA + "\t10\n");
            TestData.RunExe("ago", run.Result, run.Folder + "/AGO.txt", run.Folder + "/control.txt", "2", "50");
            string enriched = File.ReadAllText(run.Result + "/temp/miRNA_AGO_enriched.txt");
            Assert.Contains("_plus_" + run.PlusSite + "\t" + TestData.U(run.PlusMiRNA) + "_300/10\t", enriched);
        }

        [Fact]
        public void Run_OnAFinishedFolder_ReportsTheStepAndChangesNothing()
        {
            string before = run.Annotation();
            string step = new miRNA_Find_Class(run.Result).GetAnalysisStepInform();
            Assert.Equal(step, run.Run(run.Result).Trim());
            Assert.Equal(before, run.Annotation());
            Assert.Equal(step, new miRNA_Find_Class(run.Result).GetAnalysisStepInform());
        }

        [Fact]
        public void Clear_DeletesTempAndKeepsTheUsersFiles()
        {
            string result = run.Folder + "/cleared";
            run.Run(result);
            File.WriteAllText(result + "/notes.txt", "kept");
            TestData.RunExe("clear", result);
            Assert.False(Directory.Exists(result + "/temp"));
            Assert.Equal("kept", File.ReadAllText(result + "/notes.txt"));
            Assert.Equal("New Project!", new miRNA_Find_Class(result).GetAnalysisStepInform());
        }
    }
}
