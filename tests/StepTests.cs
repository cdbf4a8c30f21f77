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
        [Fact]
        public void PARE_CutSite_Prediction_KeepsTopTwelveSitesThatPassTheRatio()
        {
            string folder = TestData.NewFolder();
            Random random = new Random(3);
            string segment = TestData.RandomSeq(random, 400);
            miRNA_Find_Class find1 = new miRNA_Find_Class(folder);
            Dictionary<string, string> segments = new Dictionary<string, string>();
            segments.Add("Chr_1-400", segment);
            // B heads the count order but averages 10 over six rows; X is second; ten sites of 40
            // follow; C, 13th, would pass the ratio.
            string reads = string.Empty;
            int[] counts = { 60, 0, 0, 0, 0, 0, 50, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 30 };
            int[] sites = { 11, 11, 11, 11, 11, 11, 41, 71, 91, 111, 131, 151, 171, 191, 211, 231, 251, 301 };
            for (int i = 0; i < counts.Length; i++)
            {
                reads += segment.Substring(sites[i] - 1, 20) + "\t" + counts[i] + "\n";
            }
            File.WriteAllText(folder + "/GSM1.txt", reads);
            Directory.CreateDirectory(folder + "/PARE");

            find1.PARE_Analysis(segments, "", folder + "/GSM1.txt", folder + "/PARE");
            string[] found = find1.PARE_CutSite_Prediction(folder + "/PARE", 0.9)["Chr_1-400"].Split('/');

            Assert.Contains("41", found);
            Assert.Contains("71", found);
            Assert.DoesNotContain("11", found);
            Assert.DoesNotContain("301", found);
        }

        [Fact]
        public void miRNAduplex_Position_analysis_GivesThePartnerOfASliceEndingOneAfterItsLastPair()
        {
            string folder = TestData.NewFolder();
            Directory.CreateDirectory(folder + "/temp");
            string structure = "((((((((((((((((((.(.........)))))))))))))))))))..........";
            string sequence = TestData.RandomSeq(new Random(4), structure.Length);
            // Cut index 18 makes slice B the first 21 bases, whose last pair is at 19.
            File.WriteAllText(folder + "/temp/SecondStru_plus_ScreenResult.txt", ">Chr1(100-157)_CutIn5p_118\n" + sequence + "\n" + structure + "\n");
            File.WriteAllText(folder + "/temp/SecondStru_minus_ScreenResult.txt", "");

            new miRNA_Find_Class(folder).miRNAduplex_Position_analysis();

            Assert.Contains("5P-Position_B:0-20\t30-49", File.ReadAllText(folder + "/temp/miRNAduplex_Position_plus.txt"));
        }
    }
}
