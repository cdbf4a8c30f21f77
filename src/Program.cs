/*
 * Dispatches on the first argument to work on one result folder through miRNA_Find_Class: run
 * chains every analysis step, ago filters an earlier run's annotation by AGO enrichment, and clear
 * deletes the temporary files. Within run, each group of calls writes files that the next group
 * reads, so the calls must keep their order. After each group, Step saves a progress label that a
 * later instance on the same folder reads back.
 */
using System;
using System.IO;

namespace pipeline_for_miRNA_identification
{
    /// <summary>
    /// The start: runs the steps of miRNA_Find_Class in the order that their files need.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // Any folder that does not report "New Project!" gets its state printed and nothing
            // else, so a rerun leaves finished results untouched.
            if (args.Length == 9 && args[0] == "run")
            {
                miRNA_Find_Class find1 = new miRNA_Find_Class(args[1]);
                if (find1.GetAnalysisStepInform() != "New Project!")
                {
                    Console.WriteLine(find1.GetAnalysisStepInform());
                    return;
                }
                string Chromosome_path = args[2];
                string PARE_Data = args[3];
                // double.Parse uses the current culture and throws on bad text; args[7] and
                // args[8] are parsed only mid-run, after earlier steps have already written and
                // recorded their results.
                double ratio = double.Parse(args[6]);

                find1.Creat_PARE_Result_Fold();
                find1.Chromosome_split(Chromosome_path);
                Step(find1, "Chromosome split");

                // A directory is read file by file, each file tagged with a dataset id taken from
                // its name; a file path is read as one dataset.
                if (Directory.Exists(PARE_Data))
                {
                    find1.PARE_Analysis_More(find1.Genome_dic_plus, find1.Genome_dic_plus_path, PARE_Data, find1.PARE_Result_Fold_plus);
                    find1.PARE_Analysis_More(find1.Genome_dic_minus, find1.Genome_dic_minus_path, PARE_Data, find1.PARE_Result_Fold_minus);
                    find1.PARE_Analysis_More(find1.Gap1000_plus, find1.Gap1000_plus_path, PARE_Data, find1.PARE_Result_Fold_Gap1000_plus);
                    find1.PARE_Analysis_More(find1.Gap1000_minus, find1.Gap1000_minus_path, PARE_Data, find1.PARE_Result_Fold_Gap1000_minus);
                }
                else
                {
                    find1.PARE_Analysis(find1.Genome_dic_plus, find1.Genome_dic_plus_path, PARE_Data, find1.PARE_Result_Fold_plus);
                    find1.PARE_Analysis(find1.Genome_dic_minus, find1.Genome_dic_minus_path, PARE_Data, find1.PARE_Result_Fold_minus);
                    find1.PARE_Analysis(find1.Gap1000_plus, find1.Gap1000_plus_path, PARE_Data, find1.PARE_Result_Fold_Gap1000_plus);
                    find1.PARE_Analysis(find1.Gap1000_minus, find1.Gap1000_minus_path, PARE_Data, find1.PARE_Result_Fold_Gap1000_minus);
                }
                Step(find1, "PARE matching");

                // Each call returns segment names mapped to '/'-joined relative sites; all four
                // must be set before the conversion, which writes the site files that the cutting
                // step reads.
                find1.Relative_CutSite_Plus = find1.PARE_CutSite_Prediction(find1.PARE_Result_Fold_plus, ratio);
                find1.Relative_CutSite_Minus = find1.PARE_CutSite_Prediction(find1.PARE_Result_Fold_minus, ratio);
                find1.Relative_CutSite_Gap1000_plus = find1.PARE_CutSite_Prediction(find1.PARE_Result_Fold_Gap1000_plus, ratio);
                find1.Relative_CutSite_Gap1000_minus = find1.PARE_CutSite_Prediction(find1.PARE_Result_Fold_Gap1000_minus, ratio);
                find1.Change_to_Absolute_CutSites_in_Chromosome();
                Step(find1, "Cut sites");

                // args[7] is how far each cut window reaches on one side of its site, with 30
                // bases on the other side; args[8] is the threshold for the structure screen.
                find1.Cut_premiRNA_from_Genome(Chromosome_path, int.Parse(args[7]));
                find1.RNAFold_Analysis_plus();
                find1.RNAFold_Analysis_minus();
                find1.SecondSturctureScreen(double.Parse(args[8]));
                Step(find1, "Secondary structure");

                // The match folder must exist before reads are matched into it.
                find1.Creat_sRNA_Match_Fold();
                find1.sRNA_Match_PremiRNA(args[4]);
                find1.miRNAduplex_Position_analysis();
                find1.search_miRNA_from_sRNA();
                find1.screen_miRNA_with_miRNAstar();
                Step(find1, "miRNA duplexes");

                find1.Shorten_premiRNA();
                find1.CombineSamilarPremiRNA();
                find1.miRNA_annonation(args[5]);
                Step(find1, "miRNA annotation");
            }
            else if (args.Length == 6 && args[0] == "ago")
            {
                // There is no step check here; args[4] is the fold and args[5] the minimum AGO
                // count.
                miRNA_Find_Class find1 = new miRNA_Find_Class(args[1]);
                find1.AGO_enrichment_Analysis(args[2], args[3], int.Parse(args[4]), int.Parse(args[5]));
                Step(find1, "AGO enrichment");
            }
            else if (args.Length == 2 && args[0] == "clear")
            {
                new miRNA_Find_Class(args[1]).ClearTempFiles();
            }
            else
            {
                Console.WriteLine("usage: run RESULT_FOLDER CHROMOSOME_FASTA PARE_DATA SRNA_FILE SPECIES SIGNAL_TO_NOISE_RATIO LONGEST_MIRNA_LENGTH MATCH_PERCENT | ago RESULT_FOLDER AGO_FILE CONTROL_FILE FOLD AGO_COUNT | clear RESULT_FOLDER");
            }
        }

        static void Step(miRNA_Find_Class find1, string StepInfor)
        {
            find1.RecordStepInform(StepInfor);
            Console.WriteLine(find1.GetAnalysisStepInform());
        }
    }
}
