/*
 * Tests single pipeline steps in-process: each test builds a fresh result folder, writes the input
 * files or dictionary entries that a step reads, and calls that step on a new miRNA_Find_Class, or
 * a short chain of steps in pipeline order. It then checks the temp files or public fields the
 * step leaves. Inputs are seeded random sequences and hand-drawn dot-bracket structures, so every
 * expected coordinate can be traced by hand from the fixture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace pipeline_for_miRNA_identification.Tests
{
    /// <summary>
    /// The steps called in-process on files that each test writes into a new result folder.
    /// </summary>
    public class StepTests
    {
        /// <summary>
        /// A 100-character hairpin: a 36-bp stem from index 5, k paired with 89 - k, around an
        /// 8-nt loop.
        /// </summary>
        static string Stem36 = new string('.', 5) + new string('(', 36) + new string('.', 8) + new string(')', 36) + new string('.', 15);

        /// <summary>
        /// Steps read and write under folder/temp, which is created here before any step runs.
        /// </summary>
        static string NewResult()
        {
            string folder = TestData.NewFolder();
            Directory.CreateDirectory(folder + "/temp");
            return folder;
        }

        /// <summary>
        /// WriteAllLines ends every line with a line break, the last one included; passing no lines
        /// writes an empty file, which the tests use for a strand with no records.
        /// </summary>
        static void Write(string folder, string name, params string[] lines)
        {
            File.WriteAllLines(folder + "/temp/" + name, lines);
        }

        static string[] Read(string folder, string name)
        {
            return File.ReadAllLines(folder + "/temp/" + name);
        }

        /// <summary>
        /// The 25,000 bases split into 10,000-base segments named by 1-based inclusive spans, plus
        /// a shorter last one. The only junction window spans 500 bases on each side of position
        /// 10,000, and no window appears at the 20,000 boundary. Minus entries add _RC and hold the
        /// reverse complement of the same span.
        /// </summary>
        [Fact]
        public void Chromosome_split_MakesSegmentsJunctionWindowsAndReverseComplements()
        {
            string folder = NewResult();
            string chromosome = TestData.RandomSeq(new Random(1), 25000);
            miRNA_Find_Class find1 = new miRNA_Find_Class(folder);

            // The file is written in lowercase while the expectations use the original letters, so
            // the split has to restore the case.
            find1.Chromosome_split(TestData.WriteFasta(folder + "/chr.fa", chromosome.ToLower()));

            Assert.Equal(new[] { "Chr_1-10000", "Chr_10001-20000", "Chr_20001-25000" }, find1.Genome_dic_plus.Keys);
            Assert.Equal(chromosome.Substring(10000, 10000), find1.Genome_dic_plus["Chr_10001-20000"]);
            Assert.Equal(new[] { "Chr_9501-10500" }, find1.Gap1000_plus.Keys);
            Assert.Equal(chromosome.Substring(9500, 1000), find1.Gap1000_plus["Chr_9501-10500"]);
            Assert.Equal(TestData.ReverseComplement(chromosome.Substring(20000)), find1.Genome_dic_minus["Chr_20001-25000_RC"]);
            Assert.Equal(TestData.ReverseComplement(chromosome.Substring(9500, 1000)), find1.Gap1000_minus["Chr_9501-10500_RC"]);
            // Each text file holds one name-tab-sequence line per entry, in key order; index 2 is
            // the third segment.
            Assert.Equal("Chr_20001-25000\t" + chromosome.Substring(20000), Read(folder, "Genome_dic_plus.txt")[2]);
            Assert.Equal("Chr_1-10000_RC\t" + find1.Genome_dic_minus["Chr_1-10000_RC"], Read(folder, "Genome_dic_minus.txt")[0]);
            Assert.Equal("Chr_9501-10500\t" + chromosome.Substring(9500, 1000), Read(folder, "Gap1000_plus.txt").Single());
            Assert.Equal("Chr_9501-10500_RC\t" + find1.Gap1000_minus["Chr_9501-10500_RC"], Read(folder, "Gap1000_minus.txt").Single());
        }

        [Fact]
        public void Chromosome_split_ShortTailEndsOrAddsNoJunctionWindow()
        {
            // A 300-base tail paired with the segment before it: the window ends with the tail.
            string folder = NewResult();
            string chromosome = TestData.RandomSeq(new Random(1), 10300);
            miRNA_Find_Class find1 = new miRNA_Find_Class(folder);
            find1.Chromosome_split(TestData.WriteFasta(folder + "/chr.fa", chromosome));
            Assert.Equal(chromosome.Substring(9500), find1.Gap1000_plus["Chr_9501-10300"]);
            Assert.Equal(TestData.ReverseComplement(chromosome.Substring(9500)), find1.Gap1000_minus["Chr_9501-10300_RC"]);

            // A 300-base unpaired tail adds no window.
            folder = NewResult();
            find1 = new miRNA_Find_Class(folder);
            find1.Chromosome_split(TestData.WriteFasta(folder + "/chr.fa", TestData.RandomSeq(new Random(1), 20300)));
            Assert.Equal(new[] { "Chr_1-10000", "Chr_10001-20000", "Chr_20001-20300" }, find1.Genome_dic_plus.Keys);
            Assert.Equal(new[] { "Chr_9501-10500" }, find1.Gap1000_plus.Keys);
        }

        /// <summary>
        /// Dataset ids are file names with Normalization and whatever follows it dropped:
        /// GSM2Normalization gives GSM2, and GSM3Normalization2 gives GSM3.
        /// </summary>
        [Fact]
        public void PARE_Analysis_More_MatchesEveryFileOfTheFolderWithItsDatasetId()
        {
            string folder = NewResult();
            string segment = TestData.RandomSeq(new Random(2), 300);
            Dictionary<string, string> segments = new Dictionary<string, string>();
            segments.Add("Chr_1-300", segment);
            segments.Add("Chr_301-600", TestData.RandomSeq(new Random(3), 300));
            Directory.CreateDirectory(folder + "/PARE_data");
            File.WriteAllText(folder + "/PARE_data/GSM1.txt", segment.Substring(10, 20) + "\t5\n");
            File.WriteAllText(folder + "/PARE_data/GSM2Normalization.txt", segment.Substring(50, 20) + "\t7\n");
            File.WriteAllText(folder + "/PARE_data/GSM3Normalization2.txt", segment.Substring(90, 20) + "\t9\n");
            Directory.CreateDirectory(folder + "/PARE");

            new miRNA_Find_Class(folder).PARE_Analysis_More(segments, "", folder + "/PARE_data", folder + "/PARE");

            // Each row holds the segment, read, count, 1-based start (Substring(10) gives 11),
            // segment length and dataset id.
            string[] expected = {
                "Chr_1-300\t" + segment.Substring(10, 20) + "\t5\t11\t300\tGSM1",
                "Chr_1-300\t" + segment.Substring(50, 20) + "\t7\t51\t300\tGSM2",
                "Chr_1-300\t" + segment.Substring(90, 20) + "\t9\t91\t300\tGSM3" };
            // Both sides are sorted because the folder's files may be read in any order; the first
            // line of each result file is a header and is skipped. A segment with no hit still
            // gets a file that holds only that header.
            Assert.Equal(expected.OrderBy(row => row), File.ReadAllLines(folder + "/PARE/Chr_1-300.txt").Skip(1).OrderBy(row => row));
            Assert.Single(File.ReadAllLines(folder + "/PARE/Chr_301-600.txt"));
        }

        [Fact]
        public void PARE_CutSite_Prediction_KeepsTopTwelveSitesThatPassTheRatio()
        {
            string folder = TestData.NewFolder();
            string segment = TestData.RandomSeq(new Random(3), 400);
            miRNA_Find_Class find1 = new miRNA_Find_Class(folder);
            Dictionary<string, string> segments = new Dictionary<string, string>();
            segments.Add("Chr_1-400", segment);
            // Site 11 heads the count order but averages 10 over six rows; 41 is second; ten sites
            // of 40 follow; 301, 13th, would pass the ratio.
            string reads = string.Empty;
            // Each read is the 20 bases starting at sites[i] - 1, so each listed site is the
            // read's 1-based start.
            int[] counts = { 60, 0, 0, 0, 0, 0, 50, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 30 };
            int[] sites = { 11, 11, 11, 11, 11, 11, 41, 71, 91, 111, 131, 151, 171, 191, 211, 231, 251, 301 };
            for (int i = 0; i < counts.Length; i++)
            {
                reads += segment.Substring(sites[i] - 1, 20) + "\t" + counts[i] + "\n";
            }
            File.WriteAllText(folder + "/GSM1.txt", reads);
            Directory.CreateDirectory(folder + "/PARE");

            find1.PARE_Analysis(segments, "", folder + "/GSM1.txt", folder + "/PARE");
            // The result maps each segment name to its kept sites joined by '/'.
            string[] found = find1.PARE_CutSite_Prediction(folder + "/PARE", 0.9)["Chr_1-400"].Split('/');

            Assert.Contains("41", found);
            Assert.Contains("71", found);
            Assert.DoesNotContain("11", found);
            Assert.DoesNotContain("301", found);
        }

        /// <summary>
        /// Plus sites add the span's start minus one: 250 in 10001-20000 gives 10250, and 500 and
        /// 750 in 9501-10500 give 10000 and 10250. Minus sites are the span's end minus the site
        /// plus two: 10000 - 100 + 2 = 9902, 10500 - 599 + 2 = 9903, and 10500 - 100 + 2 = 10402.
        /// </summary>
        [Fact]
        public void Change_to_Absolute_CutSites_in_Chromosome_MapsBothStrandsUniqueAndAscending()
        {
            string folder = NewResult();
            miRNA_Find_Class find1 = new miRNA_Find_Class(folder);
            find1.Relative_CutSite_Plus.Add("Chr_1-10000", "250/30");
            find1.Relative_CutSite_Plus.Add("Chr_10001-20000", "250");
            find1.Relative_CutSite_Gap1000_plus.Add("Chr_9501-10500", "500/750");
            find1.Relative_CutSite_Minus.Add("Chr_1-10000_RC", "100");
            find1.Relative_CutSite_Minus.Add("Chr_10001-20000_RC", "");
            find1.Relative_CutSite_Gap1000_minus.Add("Chr_9501-10500_RC", "599/100");

            // The value 10250, reached from both a segment and a window, is kept once, and the
            // empty entry adds nothing. Each strand ends up sorted ascending and is written
            // '/'-joined on the first line of its file.
            find1.Change_to_Absolute_CutSites_in_Chromosome();

            Assert.Equal(new long[] { 30, 250, 10000, 10250 }, find1.Absolute_CutSites_Plus);
            Assert.Equal(new long[] { 9902, 9903, 10402 }, find1.Absolute_CutSites_Minus);
            Assert.Equal("30/250/10000/10250", Read(folder, "Chromosome_CutSites_Plus.txt")[0]);
            Assert.Equal("9902/9903/10402", Read(folder, "Chromosome_CutSites_Minus.txt")[0]);
        }

        /// <summary>
        /// Each site gives two windows: 30 bases on one side and the given length, 50, on the
        /// other. Plus site 20: CutIn3p runs from 20 - 50, clipped to 1, up to 20 + 30 = 50;
        /// CutIn5p runs from 20 - 30, clipped to 1, up to 20 + 50 = 70. Minus site 500 gives
        /// 450-530 and 470-550, written as reverse complements with the larger coordinate first.
        /// </summary>
        [Fact]
        public void Cut_premiRNA_from_Genome_CutsTwoWindowsAroundEachSite()
        {
            string folder = NewResult();
            string chromosome = TestData.RandomSeq(new Random(6), 1000);
            Write(folder, "Chromosome_CutSites_Plus.txt", "20");
            Write(folder, "Chromosome_CutSites_Minus.txt", "500");

            new miRNA_Find_Class(folder).Cut_premiRNA_from_Genome(TestData.WriteFasta(folder + "/chr.fa", chromosome), 50);

            Assert.Equal(new[] { ">Chr(1-50)_CutIn3p_20", chromosome.Substring(0, 50), ">Chr(1-70)_CutIn5p_20", chromosome.Substring(0, 70) },
                Read(folder, "premiRNAs_plus.txt"));
            Assert.Equal(new[] {
                ">Chr(530-450)_minus_CutIn5p_500", TestData.ReverseComplement(chromosome.Substring(449, 81)),
                ">Chr(550-470)_minus_CutIn3p_500", TestData.ReverseComplement(chromosome.Substring(469, 81)) },
                Read(folder, "premiRNAs_minus.txt"));
        }

        /// <summary>
        /// Cut index 30 (1030 - 1000, and 1109 - 1079) falls in oneArm's run of '(' at 5-40, while
        /// every 11-character unit of mixed holds both '(' and ')'. An energy suffix is kept as
        /// written, and a line without one passes too.
        /// </summary>
        [Fact]
        public void SecondSturctureScreen_KeepsOneArmRegionsAndDropsMixedOnes()
        {
            string folder = NewResult();
            string mixed = string.Concat(Enumerable.Repeat("((((...))))", 10));
            string sequence = new string('A', 110);
            string oneArm = Stem36 + "..........";
            Write(folder, "SecondStruResult_plus.txt", ">Chr(1000-1109)_CutIn5p_1030", sequence, oneArm + " (-40.00)", ">Chr(2000-2109)_CutIn5p_2030", sequence, mixed);
            Write(folder, "SecondStruResult_minus.txt", ">Chr(1109-1000)_minus_CutIn5p_1079", sequence, oneArm, ">Chr(2109-2000)_minus_CutIn5p_2079", sequence, mixed);

            new miRNA_Find_Class(folder).SecondSturctureScreen(0.6);

            Assert.Equal(new[] { ">Chr(1000-1109)_CutIn5p_1030", sequence, oneArm + " (-40.00)" }, Read(folder, "SecondStru_plus_ScreenResult.txt"));
            Assert.Equal(new[] { ">Chr(1109-1000)_minus_CutIn5p_1079", sequence, oneArm }, Read(folder, "SecondStru_minus_ScreenResult.txt"));
        }

        /// <summary>
        /// The precursor is given with U, yet the result file shows it with T. The hit at
        /// Substring(10, 21) is recorded with the 0-based MatchSite 10, and the second precursor,
        /// which has no hit, gets no file.
        /// </summary>
        [Fact]
        public void sRNA_Match_PremiRNA_WritesZeroBasedHitsOnlyForPrecursorsWithHits()
        {
            string folder = NewResult();
            string hit = TestData.RandomSeq(new Random(7), 60);
            Write(folder, "SecondStru_plus_ScreenResult.txt", ">Chr(1-60)_CutIn5p_20", hit.Replace('T', 'U'), Stem36, ">Chr(100-159)_CutIn5p_120", TestData.RandomSeq(new Random(8), 60), Stem36);
            Write(folder, "SecondStru_minus_ScreenResult.txt");
            File.WriteAllText(folder + "/GSM9.txt", hit.Substring(10, 21) + "\t12\n");
            miRNA_Find_Class find1 = new miRNA_Find_Class(folder);
            find1.Creat_sRNA_Match_Fold();

            find1.sRNA_Match_PremiRNA(folder + "\\GSM9.txt");

            Assert.Equal(new[] { "Chr(1-60)_CutIn5p_20.txt" }, new DirectoryInfo(folder + "/temp/sRNA_MatchResultFold_plus").GetFiles().Select(file => file.Name));
            Assert.Equal(new[] { ">Chr(1-60)_CutIn5p_20", hit, "", "GSM\tHTS_Seq\tHTS_Count\tMatchSite", "GSM9\t" + hit.Substring(10, 21) + "\t12\t10" },
                Read(folder, "sRNA_MatchResultFold_plus/Chr(1-60)_CutIn5p_20.txt"));
        }

        /// <summary>
        /// Indices 0-17 and 19 open pairs, 20-28 form the loop and 29-47 close them, so 19 pairs
        /// with 29 and 0 with 47. Slice B's partner is expected from 30, one past 29, up to 49, two
        /// past 47.
        /// </summary>
        [Fact]
        public void miRNAduplex_Position_analysis_GivesThePartnerOfASliceEndingOneAfterItsLastPair()
        {
            string folder = NewResult();
            string structure = "((((((((((((((((((.(.........)))))))))))))))))))..........";
            string sequence = TestData.RandomSeq(new Random(4), structure.Length);
            // Cut index 18 makes slice B the first 21 bases, whose last pair is at 19.
            Write(folder, "SecondStru_plus_ScreenResult.txt", ">Chr(100-157)_CutIn5p_118", sequence, structure);
            Write(folder, "SecondStru_minus_ScreenResult.txt");

            new miRNA_Find_Class(folder).miRNAduplex_Position_analysis();

            Assert.Contains("5P-Position_B:0-20\t30-49", Read(folder, "miRNAduplex_Position_plus.txt"));
        }

        /// <summary>
        /// In Stem36, index k pairs with 89 - k. The reads at 8 and 9 lie inside slice A, 7-33, and
        /// 80 beats 50. The read at 20 ends at 40, past 33. The reads at 60 fall in the partner
        /// range 58-84, and the 12-base read falls in slice B; none of these yields a candidate
        /// row.
        /// </summary>
        [Fact]
        public void search_miRNA_from_sRNA_PicksTheMostAbundantReadInsideEachSearchedRange()
        {
            string folder = NewResult();
            string sequence = TestData.RandomSeq(new Random(9), 100);
            // Cut index 10: slice A is 7-33 with partner 58-84; slice B is 0-12, too short to search.
            Write(folder, "SecondStru_plus_ScreenResult.txt", ">Chr(1000-1099)_CutIn5p_1010", sequence, Stem36);
            Write(folder, "SecondStru_minus_ScreenResult.txt");
            Directory.CreateDirectory(folder + "/temp/sRNA_MatchResultFold_plus");
            Write(folder, "sRNA_MatchResultFold_plus/Chr(1000-1099)_CutIn5p_1010.txt", ">Chr(1000-1099)_CutIn5p_1010", sequence, "", "GSM\tHTS_Seq\tHTS_Count\tMatchSite",
                "GSM9\t" + sequence.Substring(8, 21) + "\t50\t8",
                "GSM9\t" + sequence.Substring(9, 21) + "\t80\t9",
                "GSM9\t" + sequence.Substring(20, 21) + "\t500\t20",
                "GSM9\tATATATATATATATATATATA\t900\t60",
                "GSM9\t" + sequence.Substring(60, 21) + "\t40\t60",
                "GSM9\t" + sequence.Substring(0, 12) + "\t70\t0");
            miRNA_Find_Class find1 = new miRNA_Find_Class(folder);

            find1.miRNAduplex_Position_analysis();
            find1.search_miRNA_from_sRNA();

            // Partner ranges follow the k to 89 - k pairing: slice A 7-33 gives 89 - 31 = 58 up to
            // 89 - 7 + 2 = 84, and slice B 0-12 gives 79 up to 91.
            Assert.Equal(new[] { "5P-Position_A:7-33\t58-84", "5P-Position_B:0-12\t79-91" }, Read(folder, "miRNAduplex_Position_plus.txt").Skip(2).Take(2));
            // The candidate row lists the precursor, read, count, 0-based site and searched range,
            // and the file ends with an empty line.
            Assert.Equal(new[] { "Chr(1000-1099)_CutIn5p_1010\t" + sequence.Substring(9, 21) + "\t80\t9\t7-33\t10", "" }, Read(folder, "miRNAcandidates_plus.txt").Skip(1));
        }

        /// <summary>
        /// Plus record: the precursor is trimmed to Stem36's stem, indices 5-84, so the span
        /// becomes 1005-1084 and every position drops by 5 (11-31 becomes 6-26, and 11 becomes 6).
        /// _plus_ enters the id, T becomes U, and 21 dashes start under index 5, the miRNA.
        /// </summary>
        [Fact]
        public void Shorten_premiRNA_TrimsToTheArmsOnBothStrandsAndLeadsWithTheMoreAbundantSequence()
        {
            string folder = NewResult();
            string plus = TestData.RandomSeq(new Random(10), 100);
            string minus = TestData.RandomSeq(new Random(11), 100);
            string small = TestData.RandomSeq(new Random(12), 60);
            string smallStructure = new string('.', 5) + new string('(', 12) + "...." + new string(')', 12) + new string('.', 27);
            Write(folder, "miRNAcandidates_withStar.txt", "title",
                ">Chr(1000-1099)_CutIn5p_1010\t" + plus.Substring(10, 21) + "_100\t11-31\t" + plus.Substring(58, 21) + "_20\t59-79\t11", plus, Stem36, "",
                ">Chr(2099-2000)_minus_CutIn5p_2070\t" + minus.Substring(10, 21) + "_10\t11-31\t" + minus.Substring(58, 21) + "_90\t59-79\t11", minus, Stem36, "",
                ">Chr(3000-3059)_CutIn5p_3010\t" + small.Substring(10, 21) + "_50\t11-31\t" + small.Substring(21, 12) + "_5\t22-33\t11", small, smallStructure, "");

            new miRNA_Find_Class(folder).Shorten_premiRNA();

            // Minus record: the star's 90 outweighs the miRNA's 10, so the star leads. The trim
            // keeps indices 6-83, giving 2099 - 6 = 2093 down to 2099 - 83 = 2016, positions shift
            // by 6, and the dashes sit under the star at 58 - 6 = 52. The third record, with a
            // 12-base star, yields no output.
            Assert.Equal(new[] { "title",
                ">Chr(1005-1084)_plus_CutIn5p_1010\t" + TestData.U(plus.Substring(10, 21)) + "_100\t6-26\t" + TestData.U(plus.Substring(58, 21)) + "_20\t54-74\t6",
                TestData.U(plus.Substring(5, 80)), Stem36.Substring(5, 80), "     " + new string('-', 21), "",
                ">Chr(2093-2016)_minus_CutIn5p_2070\t" + TestData.U(minus.Substring(58, 21)) + "_90\t53-73\t" + TestData.U(minus.Substring(10, 21)) + "_10\t5-25\t5",
                TestData.U(minus.Substring(6, 78)), Stem36.Substring(6, 78), new string(' ', 52) + new string('-', 21), "" },
                Read(folder, "miRNA_FindResult.txt"));
        }


        /// <summary>
        /// Relative sites on plus count up from the span start as site - start + 1, so 1010 in
        /// 1000-1079 gives 11. On minus they count down from the larger coordinate as start - site
        /// + 2, so 6050 in 6080-6001 gives 32. The combined 31 is 1030 measured from 1000, the
        /// first record's start, not from 1002.
        /// </summary>
        [Fact]
        public void CombineSamilarPremiRNA_FoldsRecordsOfOnePrecursor()
        {
            string folder = NewResult();
            string[] ids = {
                // The third shares cut site 1010 with the first, which has taken 1030 from the
                // nested second; the third has more reads and keeps both sites.
                ">Chr(1000-1079)_plus_CutIn5p_1010\tM1_20\t6-26\tS1_5\t54-74\t11",
                ">Chr(1005-1074)_plus_CutIn5p_1030\tM1_20\t1-21\tS1_5\t49-69\t26",
                ">Chr(1002-1077)_plus_CutIn3p_1010\tM3_50\t4-24\tS3_8\t52-72\t9",
                // Sites within 6 nt with the same miRNA: the one closest to a duplex end stays.
                ">Chr(4995-5074)_plus_CutIn5p_5004\tM4_30\t6-26\tS4_6\t54-74\t10",
                ">Chr(4999-5078)_plus_CutIn5p_5006\tM4_30\t6-26\tS4_6\t54-74\t8",
                ">Chr(4997-5076)_plus_CutIn5p_5002\tM4_30\t6-26\tS4_6\t54-74\t12",
                // A nested minus span adds its site, relative to the larger coordinate.
                ">Chr(6080-6001)_minus_CutIn5p_6070\tM7_40\t6-26\tS7_9\t54-74\t12",
                ">Chr(6075-6010)_minus_CutIn5p_6050\tM7_40\t2-22\tS7_9\t50-70\t27" };
            // Each record takes five lines (id, sequence, structure, mark line and a blank), the
            // layout that Shorten_premiRNA writes.
            Write(folder, "miRNA_FindResult.txt", ids.SelectMany(id => new[] { id, "ACGU", "(..)", " -", "" }).ToArray());

            new miRNA_Find_Class(folder).CombineSamilarPremiRNA();

            // Combined ids drop the CutIn5p or CutIn3p tag and join their sites with '/', and
            // every id line ends with a tab.
            Assert.Equal(new[] {
                ">Chr(1002-1077)_plus_1010/1030\tM3_50\t4-24\tS3_8\t52-72\t9/31\t",
                ">Chr(4999-5078)_plus_5006\tM4_30\t6-26\tS4_6\t54-74\t8\t",
                ">Chr(6080-6001)_minus_6070/6050\tM7_40\t6-26\tS7_9\t54-74\t12/32\t" },
                Read(folder, "miRNA_combineResult.txt").Where(line => line.StartsWith(">")));
        }

        /// <summary>
        /// AGO reads are given with T while the records use U, and each count becomes AGO/control,
        /// with a read missing from a file counted as 0.
        /// </summary>
        [Fact]
        public void AGO_enrichment_Analysis_KeepsRecordsWhoseMiRNAOrStarPasses()
        {
            string folder = NewResult();
            string[] ids = {
                ">Chr(1-80)_plus_100\tUGACAGAAGAGAGUGAGCAC_100\t6-25\tGCUCACUUUUUUUUGUCAAA_20\t56-75\t6\tath-miR156a-5p\t-",
                ">Chr(201-280)_plus_300\tUUUGGAUUGAAGGGAGCUCUA_90\t6-26\tAGAGCUUCCUUCAAUCCAAAC_9\t55-75\t6\tath-miR159a\t-",
                ">Chr(401-480)_plus_500\tUCGGACCAGGCUUCAUUCCCC_80\t6-26\tGGAAUGAAGCUUGGUUUGAUU_8\t55-75\t6\tath-miR166a-3p\t-" };
            Write(folder, "miRNA_annonation.txt", new[] { "title" }.Concat(ids.SelectMany(id => new[] { id, "ACGU", "(..)", " -" })).ToArray());
            // With control 0 only the AGO count decides: 60 passes and 40 does not. The second
            // record's miRNA fails 100 against 2 x 80, but its star passes 70 against 2 x 30.
            File.WriteAllText(folder + "/AGO.txt", "TGACAGAAGAGAGTGAGCAC\t60\nTTTGGATTGAAGGGAGCTCTA\t100\nAGAGCTTCCTTCAATCCAAAC\t70\nTCGGACCAGGCTTCATTCCCC\t40\nGGAATGAAGCTTGGTTTGATT\t10\n");
            File.WriteAllText(folder + "/control.txt", "TTTGGATTGAAGGGAGCTCTA\t80\nAGAGCTTCCTTCAATCCAAAC\t30\n");

            new miRNA_Find_Class(folder).AGO_enrichment_Analysis(folder + "/AGO.txt", folder + "/control.txt", 2, 50);

            // The third record is left out because its miRNA has 40 and its star 10, both under
            // 50. A kept record keeps the three lines that follow it.
            Assert.Equal(new[] { "id\tsRNA_Count\tMatchStart-MatchEnd\tmiRNA*_count\tmiRNA*MatchStart-miRNA*MatchEnd\tRelativeCutSite\tmiRNA_annotation\tmiRNA*_annonation",
                ">Chr(1-80)_plus_100\tUGACAGAAGAGAGUGAGCAC_60/0\t6-25\tGCUCACUUUUUUUUGUCAAA_0/0\t56-75\t6\tath-miR156a-5p\t-", "ACGU", "(..)", " -",
                ">Chr(201-280)_plus_300\tUUUGGAUUGAAGGGAGCUCUA_100/80\t6-26\tAGAGCUUCCUUCAAUCCAAAC_70/30\t55-75\t6\tath-miR159a\t-", "ACGU", "(..)", " -" },
                Read(folder, "miRNA_AGO_enriched.txt"));
        }
    }
}
