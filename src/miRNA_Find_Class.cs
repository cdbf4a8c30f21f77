/*
 * Finds microRNA precursors in one chromosome using files under ResultFoldPath\temp. The
 * chromosome is tiled into 10,000-base segments with reverse complements and junction windows.
 * PARE reads are matched to each segment to call cut sites, and windows cut around each site are
 * folded by RNAfold.exe. Folds with a one-sided stem beside the site are matched against small RNA
 * reads, and the best read per duplex arm is kept with its partner strand; precursors are then
 * trimmed, merged, annotated and filtered for AGO enrichment. Each step reads files an earlier one
 * wrote, so calls must follow that chain, and the caller must fill the Relative_CutSite_* tables
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace pipeline_for_miRNA_identification
{
    /// <summary>
    /// Holds every path of one run, the in-memory genome and cut-site tables, and the steps that
    /// pass data between temp files. Paths are plain strings joined with backslashes, so the layout
    /// assumes Windows-style separators. Only Creat_PARE_Result_Fold and Creat_sRNA_Match_Fold
    /// create folders.
    /// </summary>
    public class miRNA_Find_Class
    {
        #region 
        //1 几个文件夹路径
        public string ResultFoldPath = String.Empty;
        string ParameterFilePath = String.Empty;//记录参数
        string AnalysisStepInforPath = String.Empty;//记录分析进度
        /// <summary>
        /// Root of all intermediate output; ClearTempFiles deletes it recursively, including the
        /// RNAfold.exe copy that Creat_PARE_Result_Fold places there.
        /// </summary>
        string tempFoldPath = String.Empty;

        /// <summary>
        /// Text copies of the four segment tables that Chromosome_split builds, one
        /// 'key&lt;TAB&gt;sequence' line per entry, the same layout PARE_Analysis loads when it is
        /// handed an empty dictionary.
        /// </summary>
        public string Genome_dic_plus_path = String.Empty;
        public string Genome_dic_minus_path = String.Empty;
        public string Gap1000_plus_path = String.Empty;
        public string Gap1000_minus_path = String.Empty;
        /// <summary>
        /// Creat_PARE_Result_Fold creates each of these four folders, PARE_Analysis fills them with
        /// one file per segment key, and PARE_CutSite_Prediction reads a whole folder back.
        /// </summary>
        public string PARE_Result_Fold_plus = String.Empty;//若选择1000gap，则用1000gap序列；不选择则用genome序列
        public string PARE_Result_Fold_minus = String.Empty;
        public string PARE_Result_Fold_Gap1000_plus = String.Empty;
        public string PARE_Result_Fold_Gap1000_minus = String.Empty;
        /// <summary>
        /// Each holds a single line of sorted absolute cut sites joined by '/'.
        /// Change_to_Absolute_CutSites_in_Chromosome writes it and Cut_premiRNA_from_Genome reads
        /// it; an empty line means no windows are cut.
        /// </summary>
        string PlusCutSite_SavePath = String.Empty;
        string MinusCutSite_SavePath = String.Empty;

        /// <summary>
        /// Windows cut around each cut site, two lines per window (header, sequence). The folding
        /// scripts pass these files to RNAfold.exe by bare file name, so they must stay inside the
        /// temp folder.
        /// </summary>
        string premiRNAs_plus_SavePath = String.Empty;
        string premiRNAs_minus_SavePath = String.Empty;
        /// <summary>
        /// RNAfold output for the windows. The .bat scripts write these file names as fixed text,
        /// so a changed path here would no longer match what SecondSturctureScreen finds.
        /// </summary>
        string SecondStruResult_plus_path = String.Empty;
        string SecondStruResult_minus_path = String.Empty;
        /// <summary>
        /// Windows whose fold has a one-sided paired stretch near the cut site, three lines per
        /// window. Later steps look up a precursor's sequence and structure in these files by
        /// header name.
        /// </summary>
        string SecondStru_plus_ScreenResult_path = String.Empty;
        string SecondStru_minus_ScreenResult_path = String.Empty;

        /// <summary>
        /// Candidate duplex ranges per window, written by miRNAduplex_Position_analysis as one
        /// five-line block per window.
        /// </summary>
        string miRNAduplex_Position_plus_path = String.Empty;
        string miRNAduplex_Position_minus_path = String.Empty;
        /// <summary>
        /// One file per screened window with at least one small RNA hit, named after the window
        /// header; searchPath finds files here by that name.
        /// </summary>
        string sRNA_MatchResultFold_plus_path = String.Empty;
        string sRNA_MatchResultFold_minus_path = String.Empty;
        /// <summary>
        /// Tab-separated candidate rows, the best read per enabled duplex range, grouped per window
        /// and separated by blank lines.
        /// </summary>
        string miRNAcandidates_plus_Path = String.Empty;
        string miRNAcandidates_minus_Path = String.Empty;
        /// <summary>
        /// The remaining files follow the later steps in the order those steps produce them:
        /// candidates with a partner strand, trimmed precursors, merged precursors, annotated
        /// precursors, and the AGO-filtered subset.
        /// </summary>
        string miRNAcandidates_withStar_path = String.Empty;
        string miRNA_FindResult_path = String.Empty;
        string miRNA_combineResult_path = String.Empty;
        string miRNA_annonation_path = String.Empty;
        string miRNA_AGO_enriched_path = String.Empty;

        //2 静态数据结果
        public Dictionary<string, string> Genome_dic_plus = new Dictionary<string, string>();
        /// <summary>
        /// Together with the plus table above, filled by Chromosome_split. Plus keys read
        /// 'chromosome_start-end' in 1-based inclusive coordinates. Minus keys add '_RC' and hold
        /// the reverse complement of the same segment. Entries are only added, so splitting the
        /// same chromosome twice in one instance throws on a duplicate key.
        /// </summary>
        public Dictionary<string, string> Genome_dic_minus = new Dictionary<string, string>();
        /// <summary>
        /// Windows that straddle each paired segment boundary, keyed like the segments; the minus
        /// table holds their reverse complements under '_RC' keys.
        /// </summary>
        public Dictionary<string, string> Gap1000_plus = new Dictionary<string, string>();
        public Dictionary<string, string> Gap1000_minus = new Dictionary<string, string>();
        /// <summary>
        /// Per-segment cut sites stored as '/'-joined positions relative to the segment sequence.
        /// This class only reads them, in Change_to_Absolute_CutSites_in_Chromosome, and their
        /// shape matches the dictionary PARE_CutSite_Prediction returns.
        /// </summary>
        public Dictionary<string, string> Relative_CutSite_Plus = new Dictionary<string, string>();
        public Dictionary<string, string> Relative_CutSite_Minus = new Dictionary<string, string>();
        public Dictionary<string, string> Relative_CutSite_Gap1000_plus = new Dictionary<string, string>();
        public Dictionary<string, string> Relative_CutSite_Gap1000_minus = new Dictionary<string, string>();

        /// <summary>
        /// Deduplicated, ascending chromosome coordinates. They are never cleared, so repeated
        /// conversions accumulate into the same lists.
        /// </summary>
        public List<long> Absolute_CutSites_Plus = new List<long>();
        public List<long> Absolute_CutSites_Minus = new List<long>();

        /// <summary>
        /// Reference table stored next to the executable. miRNA_annonation expects each record's
        /// sequence on the line right after its header.
        /// </summary>
        string miRNA_dic_path = AppDomain.CurrentDomain.BaseDirectory + "miRNA_dic.txt";

        #endregion

        #region
        /// <summary>
        /// Only derives paths from the result folder and creates nothing on disk, so
        /// Creat_PARE_Result_Fold must run before any step that writes into temp.
        /// </summary>
        public miRNA_Find_Class(string ResultFoldPath1)
        {
            ResultFoldPath = ResultFoldPath1;
            ParameterFilePath = ResultFoldPath + "\\temp\\ParameterFile.txt";//记录参数
            AnalysisStepInforPath = ResultFoldPath + "\\temp\\AnalysisStepInformation.txt";//记录分析进度
            tempFoldPath = ResultFoldPath + "\\temp";

            Genome_dic_plus_path = ResultFoldPath + "\\temp\\Genome_dic_plus.txt";
            Genome_dic_minus_path = ResultFoldPath + "\\temp\\Genome_dic_minus.txt";
            Gap1000_plus_path = ResultFoldPath + "\\temp\\Gap1000_plus.txt";
            Gap1000_minus_path = ResultFoldPath + "\\temp\\Gap1000_minus.txt";

            PARE_Result_Fold_plus = ResultFoldPath + "\\temp\\PARE_Result_Fold_plus";//若选择1000gap，则用1000gap序列；不选择则用genome序列
            PARE_Result_Fold_minus = ResultFoldPath + "\\temp\\PARE_Result_Fold_minus";
            PARE_Result_Fold_Gap1000_plus = ResultFoldPath + "\\temp\\PARE_Result_Fold_Gap1000_plus";
            PARE_Result_Fold_Gap1000_minus = ResultFoldPath + "\\temp\\PARE_Result_Fold_Gap1000_minus";

            PlusCutSite_SavePath = ResultFoldPath + "\\temp\\Chromosome_CutSites_Plus.txt";
            MinusCutSite_SavePath = ResultFoldPath + "\\temp\\Chromosome_CutSites_Minus.txt";

            premiRNAs_plus_SavePath = ResultFoldPath + "\\temp\\premiRNAs_plus.txt";
            premiRNAs_minus_SavePath = ResultFoldPath + "\\temp\\premiRNAs_minus.txt";
            SecondStruResult_plus_path = ResultFoldPath + "\\temp\\SecondStruResult_plus.txt";
            SecondStruResult_minus_path = ResultFoldPath + "\\temp\\SecondStruResult_minus.txt";
            SecondStru_plus_ScreenResult_path = ResultFoldPath + "\\temp\\SecondStru_plus_ScreenResult.txt";
            SecondStru_minus_ScreenResult_path = ResultFoldPath + "\\temp\\SecondStru_minus_ScreenResult.txt";

            miRNAduplex_Position_plus_path = ResultFoldPath + "\\temp\\miRNAduplex_Position_plus.txt";
            miRNAduplex_Position_minus_path = ResultFoldPath + "\\temp\\miRNAduplex_Position_minus.txt";
            sRNA_MatchResultFold_plus_path = ResultFoldPath + "\\temp\\sRNA_MatchResultFold_plus";
            sRNA_MatchResultFold_minus_path = ResultFoldPath + "\\temp\\sRNA_MatchResultFold_minus";
            miRNAcandidates_plus_Path = ResultFoldPath + "\\temp\\miRNAcandidates_plus.txt";
            miRNAcandidates_minus_Path = ResultFoldPath + "\\temp\\miRNAcandidates_minus.txt";
            miRNAcandidates_withStar_path = ResultFoldPath + "\\temp\\miRNAcandidates_withStar.txt";
            miRNA_FindResult_path = ResultFoldPath + "\\temp\\miRNA_FindResult.txt";
            miRNA_combineResult_path = ResultFoldPath + "\\temp\\miRNA_combineResult.txt";
            miRNA_annonation_path = ResultFoldPath + "\\temp\\miRNA_annonation.txt";
            miRNA_AGO_enriched_path = ResultFoldPath + "\\temp\\miRNA_AGO_enriched.txt";
        }
        #endregion

        //miRNA1 计算AGO数据富集的miRNAs
        #region
        public void AGO_enrichment_Analysis(string AGO_data_path, string Control_data_path, int fold, int AGO_count)
        {
            // Keeps each annotated block in which the miRNA or its partner is enriched: the AGO
            // count is at least fold times the control count and at least AGO_count. With fold 2
            // and AGO_count 10, an AGO count of 30 against a control of 12 passes, because 30 ≥ 24
            // and 30 ≥ 10. A control count of 0 lets any AGO count of 10 or more pass.
            string outputTitle = "id\tsRNA_Count\tMatchStart-MatchEnd\tmiRNA*_count\tmiRNA*MatchStart-miRNA*MatchEnd\tRelativeCutSite\tmiRNA_annotation\tmiRNA*_annonation";
            // The output is created, and so emptied, before the annotation file is opened.
            StreamWriter sw1 = new StreamWriter(miRNA_AGO_enriched_path);
            sw1.WriteLine(outputTitle);
            
            StreamReader sr1 = new StreamReader(miRNA_annonation_path);
            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine();
                // Only header lines start a block. The three lines after each header (sequence,
                // structure, marker) are read here so the loop never treats them as headers.
                if (line1.Contains(">"))
                {
                    // Columns 1 and 3 hold 'sequence_count'; only the sequence before the first
                    // '_' is used as the lookup key.
                    string miRNAid = line1.Split('\t')[1].Split('_')[0];
                    string miRNAstarid = line1.Split('\t')[3].Split('_')[0];
                    string line11 = sr1.ReadLine();
                    string line2 = sr1.ReadLine();
                    string line3=sr1.ReadLine();


                    // Each lookup rescans its whole data file, so one block costs four full passes
                    // over the two libraries. A sequence absent from a library counts as 0.
                    double AGO_miRNA_count=Search_sRNA_Count(miRNAid, AGO_data_path);
                    double Control_miRNA_count=Search_sRNA_Count(miRNAid, Control_data_path);

                    double AGO_miRNAstar_count=Search_sRNA_Count(miRNAstarid, AGO_data_path);
                    double Control_miRNAstar_count=Search_sRNA_Count(miRNAstarid, Control_data_path);

                    if ((AGO_miRNA_count >= fold * Control_miRNA_count && AGO_miRNA_count >= AGO_count)||(AGO_miRNAstar_count >= fold * Control_miRNAstar_count && AGO_miRNAstar_count >= AGO_count))
                    {
                        string[] lineSplit = line1.Split('\t');
                        // Rebuilds the header with both count columns rewritten as
                        // 'sequence_AGO/control' and copies columns 2 and 4 through 7 unchanged,
                        // so the line needs at least eight tab-separated fields.
                        string outputLine = lineSplit[0] + "\t" + lineSplit[1].Split('_')[0] + "_" + AGO_miRNA_count + "/" + Control_miRNA_count + "\t" + lineSplit[2] + "\t" + lineSplit[3].Split('_')[0] + "_" + AGO_miRNAstar_count + "/" + Control_miRNAstar_count + "\t" + lineSplit[4] + "\t" + lineSplit[5] + "\t" + lineSplit[6] + "\t"+lineSplit[7];
                        sw1.WriteLine(outputLine);
                        sw1.WriteLine(line11);
                        sw1.WriteLine(line2);
                        sw1.WriteLine(line3);
                    }
                }
            }
            sr1.Close();
            sw1.Close();

        }


        /// <summary>
        /// Returns the count in column 1 of the first line whose column 0 equals the sequence after
        /// U-to-T conversion, or 0 when no line matches. Example: 'UGAGGUAG' matches a line
        /// 'TGAGGTAG&lt;TAB&gt;12' and returns 12. Blank lines are skipped, and a matching line
        /// with no second column throws.
        /// </summary>
        public double Search_sRNA_Count(string sRNA, string data_path)
        {
            string sRNA_tChange = TUchange(sRNA);
            double count = 0;
            StreamReader sr1 = new StreamReader(data_path);  
            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine().Trim();
                if (line1.Length > 0)
                {
                    string[] inform = line1.Split('\t');
                    if (inform[0].Trim() == sRNA_tChange)
                    {
                        // Stops at the first match, so a library that lists a sequence twice
                        // contributes only its first count.
                        count = double.Parse(inform[1]);
                        break;
                    }
                }
            }
            sr1.Close();
            return count; 
        }
        #endregion

        //miRNA5 进行miRNA注释
        #region
        public void miRNA_annonation(string species)
        {
            //构建miRNA_dic
            Dictionary<string, string> miRNA_db = new Dictionary<string, string>();
            // Builds a map from exact mature sequence to record names, using only headers that
            // contain the species text anywhere. The trimmed line after a matching header is taken
            // as its whole sequence. A shared sequence keeps every name once, joined by '/':
            // records 'a' then 'b' with the same sequence give 'a/b', and a repeated 'a' leaves
            // that unchanged.
            StreamReader srr1 = new StreamReader(miRNA_dic_path);
            // Dropped before the loop, so only headers from the second line onward are examined.
            srr1.ReadLine();//第一行;
            string line1,sequenceNew,record, sequenceOld;
            string[] nameArray;
            while(!srr1.EndOfStream)
            {
                line1 = srr1.ReadLine();
                if(line1.Contains(">"))
                {
             	    if(line1.Contains(species))
                    {
                        // The record name is the first space-separated token of the header with
                        // its first character removed.
                        record = line1.Split(' ')[0].Substring(1);
                        sequenceNew = srr1.ReadLine().Trim();
				        if(miRNA_db.ContainsKey(sequenceNew))
				        {
                            sequenceOld = miRNA_db[sequenceNew];
                            nameArray = sequenceOld.Split('/');
                            bool flag = false;
                            foreach (string temp in nameArray)
                            {
                                if (temp.Trim() == record.Trim())
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag == false)
                            {
                                miRNA_db[sequenceNew]=miRNA_db[sequenceNew]+"/"+record;
                            }
				        }
				        else
				        {
                            miRNA_db.Add(sequenceNew,record);
				        }
                    }
                }
            }	
            srr1.Close();
            //miRNA注释 输出miRNA_annonation 3行
            StreamReader sr1n = new StreamReader(miRNA_combineResult_path);
            // Appends the annotations of both strands to each combined block's header, '-' when a
            // sequence is not in the map, and writes a column header first.
            StreamWriter sw1n = new StreamWriter(miRNA_annonation_path);
            string output = "id\tsRNA_Count\tMatchStart-MatchEnd\tmiRNA*_count\tmiRNA*MatchStart-miRNA*MatchEnd\tRelativeCutSite\tmiRNA_annotation\tmiRNA*_annonation";
            sw1n.WriteLine(output);
            while(!sr1n.EndOfStream)
            {
                // Lines are trimmed before the '>' test. Lookups use the text before the first '_'
                // of columns 1 and 3, which is the sequence the map is keyed on.
                line1 = sr1n.ReadLine().Trim();
                if(line1.Contains(">"))
                {
                    string miRNA = line1.Split('\t')[1].Split('_')[0] ;
                    string miRNAstar = line1.Split('\t')[3].Split('_')[0];
                    if (miRNA_db.ContainsKey(miRNA))
                    {
                        line1 = line1 + "\t"+ miRNA_db[miRNA];
                    }
                    else
                    {
                        line1 += "\t-";
                    }
                    if (miRNA_db.ContainsKey(miRNAstar))
                    {
                        line1 = line1 + "\t" + miRNA_db[miRNAstar];
                    }
                    else
                    {
                        line1 += "\t-";
                    }

                    // A block is written only when its precursor sequence contains both the miRNA
                    // and the partner as substrings. Otherwise later loop turns read its remaining
                    // lines and skip them because they lack '>'.
                    string line2 = sr1n.ReadLine();

                    if (line2.Contains(miRNA) && line2.Contains(miRNAstar))
                    {
                        sw1n.WriteLine(line1);
                        sw1n.WriteLine(line2);
                        // The structure and marker lines are copied unread; this relies on the
                        // combined file having exactly four lines per block.
                        sw1n.WriteLine(sr1n.ReadLine());
                        sw1n.WriteLine(sr1n.ReadLine());
                    }
                    
                }
            }
            sr1n.Close();
            sw1n.Close();
        }
        #endregion

        //miRNA4 合并相似的premiRNA/miRNA/isomiRNA
        #region

        private class PremiRNA_inform
        {
            /// <summary>
            /// Header token 'chromosome(start-end)_strand_arm_site' of a trimmed precursor.
            /// CombineSamilarPremiRNA splits it into the chromosome, location, strand and first
            /// absolute cut site below.
            /// </summary>
            public string PremiRNA_id = string.Empty;

            /// <summary>
            /// Parallel lists: index k of each list describes the same cut site, so every merge
            /// adds or replaces at the same index in both.
            /// </summary>
            public List<string> AbsoluteCutSites = new List<string>();
            public List<string> RelativeCutSites = new List<string>();

            /// <summary>
            /// The 'sequence_count' text is kept as written, so an equality test on miRNA_count
            /// needs the same sequence and the same count.
            /// </summary>
            public string miRNA_count = string.Empty;
            public string miRNAstar_count = string.Empty;
            /// <summary>
            /// 'start-end' positions inside the precursor. A partner location that starts with '-'
            /// is recomputed from the partner sequence's last occurrence before it is used.
            /// </summary>
            public string miRNA_Location = string.Empty;
            public string miRNAstar_Location = string.Empty;

            public string Chromosome = string.Empty;
            public string PremiRNA_Location = string.Empty;
            public string Strand = string.Empty;

            /// <summary>
            /// Seventh header column when present. The trimmed-precursor file has six columns, so
            /// this is normally empty.
            /// </summary>
            public string annonation=string.Empty;
            
            /// <summary>
            /// The block's three body lines, written back verbatim: sequence, dot-bracket
            /// structure, and the marker line of spaces and dashes under the miRNA.
            /// </summary>
            public string PremiRNA_Sequence = string.Empty;
            public string PremiRNA_SecondStructure = string.Empty;
            public string PremiRNA_mark=string.Empty;            
        }

        /// <summary>
        /// Merges precursor blocks from the trimmed-precursor file, collapses exact duplicates, and
        /// writes the combined file. Each new block is tested in three passes against earlier
        /// entries on the same chromosome and strand. Pass 1 looks for a shared absolute site. Pass
        /// 2 needs identical mature count text and a site within 6 bases. Pass 3 needs identical
        /// count text and an equal or nested location. A block matched by no pass is appended.
        /// </summary>
        public void CombineSamilarPremiRNA()
        {
            List<PremiRNA_inform> premiRNA_List2 = new List<PremiRNA_inform>();

            StreamReader sr1 = new StreamReader(miRNA_FindResult_path);
            while(!sr1.EndOfStream)
            {
                // Blocks are four lines (header, sequence, structure, marker). The file's column
                // header has no '>' and is skipped.
                string line1 = sr1.ReadLine();
                if(line1.Contains(">"))
                {
                    string line2 = sr1.ReadLine();
                    string line3 = sr1.ReadLine();
                    string line4 = sr1.ReadLine();

                    PremiRNA_inform premiRNA_inform_1 = new PremiRNA_inform();
                    premiRNA_inform_1.PremiRNA_id = line1.Split('\t')[0];
                    premiRNA_inform_1.miRNA_count = line1.Split('\t')[1];
                    premiRNA_inform_1.miRNA_Location = line1.Split('\t')[2];
                    premiRNA_inform_1.miRNAstar_count = line1.Split('\t')[3];
                    premiRNA_inform_1.miRNAstar_Location = line1.Split('\t')[4];
                    premiRNA_inform_1.RelativeCutSites.Add(line1.Split('\t')[5]);
                    if (line1.Split('\t').Length == 7)
                    {
                        premiRNA_inform_1.annonation = line1.Split('\t')[6];
                    }
                    else
                    {
                        premiRNA_inform_1.annonation = String.Empty;
                    }
                    premiRNA_inform_1.PremiRNA_Sequence = line2;
                    premiRNA_inform_1.PremiRNA_SecondStructure = line3;
                    premiRNA_inform_1.PremiRNA_mark = line4;

                    // Example: '>chr1(1001-1080)_plus_CutIn5p_1040' gives chromosome '>chr1',
                    // location '1001-1080', strand 'plus' (third token from the end) and absolute
                    // site '1040' (last token).
                    premiRNA_inform_1.Chromosome = premiRNA_inform_1.PremiRNA_id.Split('(')[0];
                    premiRNA_inform_1.PremiRNA_Location = premiRNA_inform_1.PremiRNA_id.Split('(')[1].Split(')')[0];
                    string[] temp1 = premiRNA_inform_1.PremiRNA_id.Split('_');
                    premiRNA_inform_1.Strand = premiRNA_inform_1.PremiRNA_id.Split('_')[temp1.Length - 3];
                    premiRNA_inform_1.AbsoluteCutSites.Add(premiRNA_inform_1.PremiRNA_id.Split('_')[temp1.Length-1]);

                    bool flag1 = false;
                    if (premiRNA_List2.Count == 0)
                    {
                        premiRNA_List2.Add(premiRNA_inform_1);
                    }
                    else
                    {
                        // Pass 1 compares only the new block's first absolute site with every site
                        // of each earlier entry.
                        for(int i=0;i<premiRNA_List2.Count;i++)
                        {
                            PremiRNA_inform premiRNA_inform_2 = premiRNA_List2[i];
                            if (premiRNA_inform_2.Chromosome == premiRNA_inform_1.Chromosome)
                            {
                                if (premiRNA_inform_2.Strand == premiRNA_inform_1.Strand)
                                {
                                    for (int j = 0; j < premiRNA_inform_2.AbsoluteCutSites.Count; j++)
                                    {
                                        if (premiRNA_inform_1.AbsoluteCutSites[0] == premiRNA_inform_2.AbsoluteCutSites[j])
                                        {
                                            // Set on any shared site, even when the earlier entry
                                            // wins below; in that case the new block is dropped
                                            // and nothing is added.
                                            flag1 = true;

                                            // The counts are the numbers after '_' in the
                                            // 'sequence_count' fields of both strands.
                                            double count11 = double.Parse(premiRNA_inform_1.miRNA_count.Split('_')[1]);
                                            double count12 = double.Parse(premiRNA_inform_1.miRNAstar_count.Split('_')[1]);
                                            double count21 = double.Parse(premiRNA_inform_2.miRNA_count.Split('_')[1]);
                                            double count22 = double.Parse(premiRNA_inform_2.miRNAstar_count.Split('_')[1]);

                                            // The new block wins when either of its counts is at
                                            // least both counts of the earlier entry. Example: new
                                            // counts 50 and 3 against earlier 40 and 10; 50 ≥ 40
                                            // and 50 ≥ 10, so the new block takes the earlier
                                            // entry's place.
                                            if ((count11 >= count21 && count11 >= count22) || (count12 >= count21 && count12 >= count22))
                                            {
                                                // The winner inherits the loser's other sites. Index
                                                // j is skipped because that site equals the winner's
                                                // own first site.
                                                for(int k=0;k<premiRNA_inform_2.AbsoluteCutSites.Count;k++)
                                                {
                                                    if(k!=j)
                                                    {
                                                        premiRNA_inform_1.AbsoluteCutSites.Add(premiRNA_inform_2.AbsoluteCutSites[k]);
                                                        premiRNA_inform_1.RelativeCutSites.Add(premiRNA_inform_2.RelativeCutSites[k]);
                                                    }
                                                }
                                                premiRNA_List2[i] = premiRNA_inform_1;
                                                // This break leaves only the site loop. The entry
                                                // loop continues, so the same block can also replace
                                                // later entries that share its first site.
                                                break;
                                            }
                                        }

                                    }

                                    
                                }
                            }
                        }
                        // Pass 2 runs only when no site was shared, and it requires identical
                        // mature count text.
                        if(flag1==false)
                        {
                            for(int i=0;i<premiRNA_List2.Count;i++)
                            {
                                PremiRNA_inform premiRNA_inform_2 = premiRNA_List2[i];
                                if (premiRNA_inform_2.Chromosome == premiRNA_inform_1.Chromosome)
                                {
                                    if (premiRNA_inform_2.Strand == premiRNA_inform_1.Strand)
                                    {
                                        if (premiRNA_inform_2.miRNA_count == premiRNA_inform_1.miRNA_count)
                                        {
                                            for (int j = 0; j < premiRNA_inform_2.AbsoluteCutSites.Count; j++)
                                            {
                                                // Sites within 6 bases are treated as the same
                                                // cleavage. The flag is set as soon as one such site
                                                // is found, whichever record is kept.
                                                if (Math.Abs(long.Parse(premiRNA_inform_1.AbsoluteCutSites[0]) - long.Parse(premiRNA_inform_2.AbsoluteCutSites[j])) <=6)
                                                {
                                                    flag1 =true;

                                                    // min11 becomes the new block's smallest distance
                                                    // from its first relative site to a duplex end:
                                                    // miRNA start, miRNA end plus one, partner start,
                                                    // partner end plus one. Example: site 30 with miRNA
                                                    // '10-31' gives |30-10| = 20 and |30-31-1| = 2, so
                                                    // min11 is 2 before the partner ends are tried.
                                                    int min11 = 1000;
                                                    int min12 = 100;
                                                    

                                                    if(Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[0])-int.Parse(premiRNA_inform_1.miRNA_Location.Split('-')[0]))<min11)
                                                    {
                                                        min11 = Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[0]) - int.Parse(premiRNA_inform_1.miRNA_Location.Split('-')[0]));
                                                    }
                                                    if (Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[0]) - int.Parse(premiRNA_inform_1.miRNA_Location.Split('-')[1])-1) < min11)
                                                    {
                                                        min11 = Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[0]) - int.Parse(premiRNA_inform_1.miRNA_Location.Split('-')[1])-1);
                                                    }

                                                    // A partner location that begins with '-' is
                                                    // replaced by the 1-based span of the partner
                                                    // sequence's last occurrence in the precursor.
                                                    // Example: 'GGC' found last at index 2 gives '3-5'.
                                                    if (premiRNA_inform_1.miRNAstar_Location[0] == '-')
                                                    {
                                                        int start = premiRNA_inform_1.PremiRNA_Sequence.LastIndexOf(premiRNA_inform_1.miRNAstar_count.Split('_')[0])+1;                                                      
                                                        int end = start + premiRNA_inform_1.miRNAstar_count.Split('_')[0].Length-1;
                                                        premiRNA_inform_1.miRNAstar_Location = start.ToString()+"-"+end.ToString();
                                                    }

                                                    if (Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[0]) - int.Parse(premiRNA_inform_1.miRNAstar_Location.Split('-')[0])) < min11)
                                                    {
                                                        min11 = Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[0]) - int.Parse(premiRNA_inform_1.miRNAstar_Location.Split('-')[0]));
                                                    }
                                                    if (Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[0]) - int.Parse(premiRNA_inform_1.miRNAstar_Location.Split('-')[1]) - 1) < min11)
                                                    {
                                                        min11 = Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[0]) - int.Parse(premiRNA_inform_1.miRNAstar_Location.Split('-')[1]) - 1);
                                                    }

                                                    // For each earlier site within 6 bases of the new
                                                    // one, min12 takes the earlier entry's distances to
                                                    // its own duplex ends. It is not reset between such
                                                    // sites, so it keeps the smallest value seen so far.
                                                    for(int k=0;k<premiRNA_inform_2.RelativeCutSites.Count;k++)
                                                    {
                                                        if(Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[k])-int.Parse(premiRNA_inform_1.RelativeCutSites[0]))<= 6)
                                                        {

                                                            if (Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[k]) - int.Parse(premiRNA_inform_2.miRNA_Location.Split('-')[0])) < min12)
                                                            {
                                                                min12 = Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[k]) - int.Parse(premiRNA_inform_2.miRNA_Location.Split('-')[0]));
                                                            }
                                                            if (Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[k]) - int.Parse(premiRNA_inform_2.miRNA_Location.Split('-')[1])) < min12)
                                                            {
                                                                min12 = Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[k]) - int.Parse(premiRNA_inform_2.miRNA_Location.Split('-')[1]));
                                                            }

                                                            if (premiRNA_inform_2.miRNAstar_Location[0] == '-')
                                                            {
                                                                int start = premiRNA_inform_2.PremiRNA_Sequence.LastIndexOf(premiRNA_inform_2.miRNAstar_count.Split('_')[0])+1;
                                                                int end = start + premiRNA_inform_2.miRNAstar_count.Split('_')[0].Length - 1;
                                                                premiRNA_inform_2.miRNAstar_Location = start.ToString() + "-" + end.ToString();
                                                            }

                                                            if (Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[k]) - int.Parse(premiRNA_inform_2.miRNAstar_Location.Split('-')[0])) < min12)
                                                            {
                                                                min12 = Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[k]) - int.Parse(premiRNA_inform_2.miRNAstar_Location.Split('-')[0]));
                                                            }
                                                            if (Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[k]) - int.Parse(premiRNA_inform_2.miRNAstar_Location.Split('-')[1])) < min12)
                                                            {
                                                                min12 = Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[k]) - int.Parse(premiRNA_inform_2.miRNAstar_Location.Split('-')[1]));
                                                            }

                                                            // The new block replaces the earlier entry only when
                                                            // its site lies strictly closer to a duplex end, and
                                                            // it takes over every other site of that entry.
                                                            if(min11<min12)
                                                            {
                                                                for(int t=0;t<premiRNA_inform_2.AbsoluteCutSites.Count;t++)
                                                                {
                                                                    if(t!=k)
                                                                    {
                                                                        premiRNA_inform_1.AbsoluteCutSites.Add(premiRNA_inform_2.AbsoluteCutSites[t]);
                                                                        premiRNA_inform_1.RelativeCutSites.Add(premiRNA_inform_2.RelativeCutSites[t]);
                                                                    }
                                                                }
                                                                premiRNA_List2[i] = premiRNA_inform_1;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Pass 3 puts the new block's site into the first earlier entry with the
                        // same mature count text whose location equals or nests with its own; the
                        // loop then stops.
                        if (flag1 == false)
                        {
                            for(int i=0;i<premiRNA_List2.Count;i++)
                            {
                                PremiRNA_inform premiRNA_inform_2 = premiRNA_List2[i];

                                if (premiRNA_inform_2.Chromosome == premiRNA_inform_1.Chromosome)
                                {
                                    if (premiRNA_inform_2.Strand == premiRNA_inform_1.Strand)
                                    {
                                        if (premiRNA_inform_2.miRNA_count == premiRNA_inform_1.miRNA_count)
                                        {
                                            if (premiRNA_inform_2.PremiRNA_Location == premiRNA_inform_1.PremiRNA_Location)
                                            {//当切割位点在其中，合并
                                                // With the same location, relative positions already
                                                // refer to the same precursor, so the site is
                                                // appended unchanged.
                                                premiRNA_List2[i].AbsoluteCutSites.Add(premiRNA_inform_1.AbsoluteCutSites[0]);
                                                premiRNA_List2[i].RelativeCutSites.Add(premiRNA_inform_1.RelativeCutSites[0]);
                                                flag1 = true; break;
                                            }
                                            else if (premiRNA_inform_2.Strand == "plus")
                                            {
                                                long start1 = long.Parse(premiRNA_inform_1.PremiRNA_Location.Split('-')[0]);
                                                long end1 = long.Parse(premiRNA_inform_1.PremiRNA_Location.Split('-')[1]);
                                                long start2 = long.Parse(premiRNA_inform_2.PremiRNA_Location.Split('-')[0]);
                                                long end2 = long.Parse(premiRNA_inform_2.PremiRNA_Location.Split('-')[1]);


                                                // Containment is tested on the two numbers as
                                                // written and in both directions, so a smaller
                                                // precursor inside a larger one merges, and so does
                                                // the reverse.
                                                if ((start1 <= start2 && end1 >= end2) || (start1 >= start2 && end1 <= end2))
                                                {
                                                    premiRNA_List2[i].AbsoluteCutSites.Add(premiRNA_inform_1.AbsoluteCutSites[0]);
                                                    // The relative site is recomputed against the
                                                    // earlier entry's start. Example: absolute 1040 in
                                                    // an entry starting at 1001 gives 1040 − 1001 + 1 =
                                                    // 40.
                                                    long relative = long.Parse(premiRNA_inform_1.AbsoluteCutSites[0])-long.Parse(premiRNA_inform_2.PremiRNA_Location.Split('-')[0])+1;
                                                    premiRNA_List2[i].RelativeCutSites.Add(relative.ToString());
                                                    flag1 = true; break;
                                                }
                                            }
                                            else
                                            {
                                                long start1 = long.Parse(premiRNA_inform_1.PremiRNA_Location.Split('-')[0]);
                                                long end1 = long.Parse(premiRNA_inform_1.PremiRNA_Location.Split('-')[1]);
                                                long start2 = long.Parse(premiRNA_inform_2.PremiRNA_Location.Split('-')[0]);
                                                long end2 = long.Parse(premiRNA_inform_2.PremiRNA_Location.Split('-')[1]);


                                                if ((start1 <= start2 && end1 >= end2) || (start1 >= start2 && end1 <= end2))
                                                {
                                                    premiRNA_List2[i].AbsoluteCutSites.Add(premiRNA_inform_1.AbsoluteCutSites[0]);
                                                    // Minus locations list the high coordinate first, so
                                                    // the offset counts down from that number. Example:
                                                    // an entry starting at 2080 with absolute site 2040
                                                    // gives 2080 − 2040 + 2 = 42.
                                                    long relative =long.Parse(premiRNA_inform_2.PremiRNA_Location.Split('-')[0])-long.Parse(premiRNA_inform_1.AbsoluteCutSites[0])+2;
                                                    premiRNA_List2[i].RelativeCutSites.Add(relative.ToString());
                                                    flag1 = true; break;
                                                }
                                            }
                                            
                                        }
                                    }
                                }
                            }
                        }
                        if (flag1==false)
                        {
                            // No pass matched, so the block becomes a new entry.
                            premiRNA_List2.Add(premiRNA_inform_1);
                        }
                    }
                }
            }
            sr1.Close();


            //screen
            List<PremiRNA_inform> premiRNA_List3 = new List<PremiRNA_inform>();

            // Second screen: an entry whose chromosome, strand, location and mature count text all
            // equal an already kept entry is not kept itself; its cut sites are folded into that
            // kept entry instead.
            foreach (PremiRNA_inform premiRNA_inform_1 in premiRNA_List2)
            {
                bool flag1 = false;
                foreach(PremiRNA_inform premiRNA_inform_2 in premiRNA_List3)
                {
                    if(premiRNA_inform_1.Chromosome==premiRNA_inform_2.Chromosome)
                    {
                        if(premiRNA_inform_1.Strand==premiRNA_inform_2.Strand)
                        {
                            if(premiRNA_inform_1.PremiRNA_Location==premiRNA_inform_2.PremiRNA_Location)
                            {
                                if(premiRNA_inform_1.miRNA_count==premiRNA_inform_2.miRNA_count)
                                {
                                    flag1 = true;
                                    for (int i = 0; i < premiRNA_inform_1.RelativeCutSites.Count; i++)
                                    {
                                        // A site already present is skipped. A new site within 6
                                        // bases of an existing one replaces it only when it is
                                        // closer to a duplex end. A site near none is appended to
                                        // both parallel lists.
                                        if(premiRNA_inform_2.RelativeCutSites.Contains(premiRNA_inform_1.RelativeCutSites[i])==false)
                                        {
                                            bool flag2=false;

                                            for(int j=0;j<premiRNA_inform_2.RelativeCutSites.Count;j++)
                                            {
                                                if (Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[j]) - int.Parse(premiRNA_inform_1.RelativeCutSites[i])) <= 6)
                                                {
                                                    flag2 = true;

                                                    // Recomputed for each nearby pair from the same four
                                                    // duplex ends as pass 2, including the plus one on
                                                    // end positions.
                                                    int min21 = 1000;
                                                    int min22 = 100;

                                                    if(Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[i])- int.Parse(premiRNA_inform_1.miRNA_Location.Split('-')[0]))<min21)
                                                    {
                                                        min21 = Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[i]) - int.Parse(premiRNA_inform_1.miRNA_Location.Split('-')[0]));
                                                    }
                                                    if (Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[i]) - int.Parse(premiRNA_inform_1.miRNA_Location.Split('-')[1]) - 1) < min21)
                                                    {
                                                        min21 = Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[i]) - int.Parse(premiRNA_inform_1.miRNA_Location.Split('-')[1]) - 1);
                                                    }

                                                    if (premiRNA_inform_1.miRNAstar_Location[0] == '-')
                                                    {
                                                        int start = premiRNA_inform_1.PremiRNA_Sequence.LastIndexOf(premiRNA_inform_1.miRNAstar_count.Split('_')[0]) + 1;
                                                        int end = start + premiRNA_inform_1.miRNAstar_count.Split('_')[0].Length - 1;
                                                        premiRNA_inform_1.miRNAstar_Location = start.ToString() + "-" + end.ToString();
                                                    }
                                                    if (Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[i]) - int.Parse(premiRNA_inform_1.miRNAstar_Location.Split('-')[0])) < min21)
                                                    {
                                                        min21 = Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[i]) - int.Parse(premiRNA_inform_1.miRNAstar_Location.Split('-')[0]));
                                                    }
                                                    if (Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[i]) - int.Parse(premiRNA_inform_1.miRNAstar_Location.Split('-')[1]) - 1) < min21)
                                                    {
                                                        min21 = Math.Abs(int.Parse(premiRNA_inform_1.RelativeCutSites[i]) - int.Parse(premiRNA_inform_1.miRNAstar_Location.Split('-')[1]) - 1);
                                                    }

                                                    if (Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[j]) - int.Parse(premiRNA_inform_2.miRNA_Location.Split('-')[0])) < min22)
                                                    {
                                                        min22 = Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[j]) - int.Parse(premiRNA_inform_2.miRNA_Location.Split('-')[0]));
                                                    }
                                                    if (Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[j]) - int.Parse(premiRNA_inform_2.miRNA_Location.Split('-')[1]) - 1) < min22)
                                                    {
                                                        min22 = Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[j]) - int.Parse(premiRNA_inform_2.miRNA_Location.Split('-')[1]) - 1);
                                                    }
                                                    if (premiRNA_inform_2.miRNAstar_Location[0] == '-')
                                                    {
                                                        int start = premiRNA_inform_2.PremiRNA_Sequence.LastIndexOf(premiRNA_inform_2.miRNAstar_count.Split('_')[0]) + 1;
                                                        int end = start + premiRNA_inform_2.miRNAstar_count.Split('_')[0].Length - 1;
                                                        premiRNA_inform_2.miRNAstar_Location = start.ToString() + "-" + end.ToString();
                                                    }
                                                    if (Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[j]) - int.Parse(premiRNA_inform_2.miRNAstar_Location.Split('-')[0])) < min22)
                                                    {
                                                        min22 = Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[j]) - int.Parse(premiRNA_inform_2.miRNAstar_Location.Split('-')[0]));
                                                    }
                                                    if (Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[j]) - int.Parse(premiRNA_inform_2.miRNAstar_Location.Split('-')[1]) - 1) < min22)
                                                    {
                                                        min22 = Math.Abs(int.Parse(premiRNA_inform_2.RelativeCutSites[j]) - int.Parse(premiRNA_inform_2.miRNAstar_Location.Split('-')[1]) - 1);
                                                    }

                                                    if(min21<min22)
                                                    {
                                                        // Replacement keeps list order: the replaced index
                                                        // now holds the closer site in both lists.
                                                        premiRNA_inform_2.RelativeCutSites[j] = premiRNA_inform_1.RelativeCutSites[i];
                                                        premiRNA_inform_2.AbsoluteCutSites[j] = premiRNA_inform_1.AbsoluteCutSites[i];
                                                    }
                                                }
                                            }
                                            if (flag2 == false)
                                            {
                                                premiRNA_inform_2.RelativeCutSites.Add(premiRNA_inform_1.RelativeCutSites[i]);
                                                premiRNA_inform_2.AbsoluteCutSites.Add(premiRNA_inform_1.AbsoluteCutSites[i]);
                                            }
                                            
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (flag1 == false)
                {
                    premiRNA_List3.Add(premiRNA_inform_1);
                }
            }
            


            // Each entry becomes four lines with no blank separator. The header is
            // 'chromosome(location)_strand_site1/site2...' followed by the count and location
            // columns, the '/'-joined relative sites and the annotation column. Sequence,
            // structure and marker follow.
            StreamWriter sw1 = new StreamWriter(miRNA_combineResult_path);
            
            foreach (PremiRNA_inform inform in premiRNA_List3)
            {
                string absolute = string.Empty;
                string relative = string.Empty;
                foreach (string str in inform.AbsoluteCutSites)
                {
                    // Joined with '/' in list order: sites '1040' and '1043' give '1040/1043'.
                    if (absolute.Trim().Length == 0)
                    {
                        absolute += str;
                    }
                    else
                    {
                        absolute = absolute +"/"+ str;
                    }
                }
                foreach (string str in inform.RelativeCutSites)
                {
                    if (relative.Trim().Length == 0)
                    {
                        relative += str;
                    }
                    else
                    {
                        relative = relative +"/"+ str;
                    }
                }


                // A negative partner location is resolved again here, because entries that no
                // merge touched still carry it.
                if (inform.miRNAstar_Location[0] == '-')
                {
                    int start = inform.PremiRNA_Sequence.LastIndexOf(inform.miRNAstar_count.Split('_')[0])+1;
                    int end = start + inform.miRNAstar_count.Split('_')[0].Length-1;
                    inform.miRNAstar_Location = start.ToString() + "-" + end.ToString();
                }

                sw1.WriteLine(inform.Chromosome + "(" + inform.PremiRNA_Location + ")_" + inform.Strand + "_" + absolute + "\t" + inform.miRNA_count + "\t" + inform.miRNA_Location + "\t" 
                    + inform.miRNAstar_count + "\t" + inform.miRNAstar_Location + "\t" + relative+"\t"+inform.annonation);
                sw1.WriteLine(inform.PremiRNA_Sequence);
                sw1.WriteLine(inform.PremiRNA_SecondStructure);
                sw1.WriteLine(inform.PremiRNA_mark);
                
            }
            sw1.Close();

        }

        #endregion

        //miRNA0 用于显示进程以及清除垃圾文件
        #region
        //获取分析进程,若记录分析记录的文档不存在，返回“New Project!”
        public string GetAnalysisStepInform()
        {
            // Returns the last non-blank line, so a file holding only blank lines still gives the
            // default. RecordStepInform appends one line per step, so the latest step wins.
            string step = "New Project!";
            if (File.Exists(AnalysisStepInforPath) == true)
            {
                StreamReader sr1 = new StreamReader(AnalysisStepInforPath);
                while (!sr1.EndOfStream)
                {
                    string line1 = sr1.ReadLine();
                    if (line1.Trim().Length > 0)
                    {
                        step = line1;
                    }
                }
                sr1.Close();
            }
            return step;
        }

        //删除生成的用于记录分析的temp文件夹
        public void ClearTempFiles()
        {
            // Deletes the temp folder recursively; other files in the result folder stay.
            if (Directory.Exists(tempFoldPath) == true)
            {
                // The recursive delete also removes the RNAfold.exe copy, so
                // Creat_PARE_Result_Fold must run again before any folding step.
                DirectoryInfo di1 = new DirectoryInfo(tempFoldPath);
                di1.Delete(true);
            }

        }
        #endregion

        //miRNA1 生成记录PARE数据匹配结果的Fold
        #region
        public void Creat_PARE_Result_Fold()//生成PARE结果文件夹
        {
            // RNAfold.exe is copied next to the window files because the folding scripts change
            // into this folder and call it by bare name. File.Copy without overwrite throws when
            // the copy already exists, so this runs once per fresh temp folder.
            Directory.CreateDirectory(tempFoldPath);
            File.Copy(AppDomain.CurrentDomain.BaseDirectory + "RNAfold.exe", tempFoldPath+"\\RNAfold.exe");
            Directory.CreateDirectory(PARE_Result_Fold_plus);
            Directory.CreateDirectory(PARE_Result_Fold_minus);
            Directory.CreateDirectory(PARE_Result_Fold_Gap1000_plus);
            Directory.CreateDirectory(PARE_Result_Fold_Gap1000_minus);
        }

        /// <summary>
        /// Appends one line per call; GetAnalysisStepInform reports the last non-blank one.
        /// </summary>
        public void RecordStepInform(string StepInfor)
        {
            StreamWriter sw1 = new StreamWriter(AnalysisStepInforPath, true);
            sw1.WriteLine(StepInfor);
            sw1.Close();
        }

        /// <summary>
        /// Must run before sRNA_Match_PremiRNA, whose writers fail when these folders are absent.
        /// </summary>
        public void Creat_sRNA_Match_Fold()
        {
            Directory.CreateDirectory(sRNA_MatchResultFold_plus_path);
            Directory.CreateDirectory(sRNA_MatchResultFold_minus_path);
        }
        #endregion

        //miRNA2 基因组文件的处理
        #region
        public void Chromosome_split(string Chromosome_path)
        {
            //分段处理染色体文件
            StreamReader sr1 = new StreamReader(Chromosome_path);
            // Reads a single-record FASTA: the header's first token without '>' names every key.
            // Later lines are joined into upper-case 10,000-base segments that fill the plus table
            // in order. Each segment is then mirrored into the minus table and paired into
            // junction windows, and all four tables are written out. Lines are trimmed but never
            // checked for further headers.
            string line1 = sr1.ReadLine().Trim();
            string Chromosome = line1.Split(' ')[0].Substring(1);
            int count = 0;
            string segma1 = string.Empty;
            while (!sr1.EndOfStream)
            {
                string line2 = sr1.ReadLine().Trim();
                // A line that overflows the segment is split. With 9,950 bases held and an 80-base
                // line, loc is 50, so the first 50 bases complete the segment and the remaining 30
                // start the next one.
                if (segma1.Length + line2.Length <= 10000)
                {
                    segma1 = segma1 + line2;
                }
                else
                {
                    int loc = 10000 - segma1.Length;
                    string combin = segma1 + line2.Substring(0, loc);
                    count++;
                    // Keys use 1-based inclusive coordinates: the third full segment is
                    // 'chr_20001-30000'.
                    Genome_dic_plus.Add(Chromosome + "_" + ((count - 1) * 10000 + 1).ToString() + "-" + (count * 10000).ToString(), combin.ToUpper());
                    segma1 = line2.Substring(loc);
                }
            }
            sr1.Close();

            count = count + 1;
            // The leftover tail becomes the last segment at its real length: 30,300 bases leave a
            // 300-base tail keyed 'chr_30001-30300'.
            Genome_dic_plus.Add(Chromosome + "_" + ((count - 1) * 10000 + 1).ToString() + "-" + ((count - 1) * 10000 + segma1.Length).ToString(), segma1.ToUpper());

            //反向
            int count1 = 0;
            string Gap_key = string.Empty;
            string Gap_value = string.Empty;
            foreach (KeyValuePair<string, string> kvp1 in Genome_dic_plus)
            {
                string key1 = kvp1.Key;
                string value1 = kvp1.Value;
                // Each reverse complement keeps its forward coordinates and gains '_RC', so
                // minus-strand code reads the coordinate pair from the second-to-last '_' token.
                Genome_dic_minus.Add(key1 + "_RC", SeqReverse(value1));

                count1++;
                // Pairs segments in enumeration order (1st with 2nd, 3rd with 4th). Only those
                // junctions get a 1000-base window, and an unpaired last segment, which may be
                // shorter than 500 bases, adds none.
                if (count1 % 2 == 1)
                {
                    int end = int.Parse(key1.Split('-')[1]);
                    int loc1 = key1.LastIndexOf('_');
                    // The window key spans 500 bases on either side of the segment end: a segment
                    // ending at 10000 gives 'chr_9501-10500', and its value starts with that
                    // segment's last 500 bases.
                    Gap_key = key1.Substring(0, loc1) + "_" + (end - 500 + 1).ToString() + "-" + (end + 500).ToString();
                    Gap_value = kvp1.Value.Substring(Math.Max(0, kvp1.Value.Length - 500));
                }
                else
                {
                    // A tail shorter than 500 bases shortens the window, which then ends where
                    // the tail ends.
                    Gap_value = Gap_value + kvp1.Value.Substring(0, Math.Min(500, kvp1.Value.Length));
                    if (kvp1.Value.Length < 500)
                    {
                        Gap_key = Gap_key.Substring(0, Gap_key.LastIndexOf('-') + 1) + key1.Split('-')[1];
                    }
                    // Only a completed pair writes a window. Both builders are then reset so the
                    // next odd segment starts clean.
                    Gap1000_plus.Add(Gap_key, Gap_value);
                    Gap1000_minus.Add(Gap_key + "_RC", SeqReverse(Gap_value));
                    Gap_key = string.Empty;
                    Gap_value = string.Empty;
                }
            }


            // Plain 'key<TAB>sequence' lines, written in dictionary enumeration order.
            StreamWriter sw1 = new StreamWriter(Genome_dic_plus_path);
            foreach (KeyValuePair<string, string> kvp1 in Genome_dic_plus)
            {
                sw1.WriteLine(kvp1.Key + "\t" + kvp1.Value);
            }
            sw1.Close();

            StreamWriter sw2 = new StreamWriter(Genome_dic_minus_path);
            foreach (KeyValuePair<string, string> kvp1 in Genome_dic_minus)
            {
                sw2.WriteLine(kvp1.Key + "\t" + kvp1.Value);
            }
            sw2.Close();

            StreamWriter sw3 = new StreamWriter(Gap1000_plus_path);
            foreach (KeyValuePair<string, string> kvp1 in Gap1000_plus)
            {
                sw3.WriteLine(kvp1.Key + "\t" + kvp1.Value);
            }
            sw3.Close();

            StreamWriter sw4 = new StreamWriter(Gap1000_minus_path);
            foreach (KeyValuePair<string, string> kvp1 in Gap1000_minus)
            {
                sw4.WriteLine(kvp1.Key + "\t" + kvp1.Value);
            }
            sw4.Close();



        }
        /// <summary>
        /// Returns the reverse complement. U pairs like T, and every other character, lowercase and
        /// N included, becomes '?'. Example: 'AUGc' complements to T, A, C, '?' and reverses to
        /// '?CAT'.
        /// </summary>
        public string SeqReverse(string InputSeq)
        {
            char[] output1 = new char[InputSeq.Length];
            for (int i = 0; i < InputSeq.Length; i++)
            {
                switch (InputSeq[i])
                {
                    case 'A': output1[i] = 'T'; break;
                    case 'T': output1[i] = 'A'; break;
                    case 'G': output1[i] = 'C'; break;
                    case 'C': output1[i] = 'G'; break;
                    case 'U': output1[i] = 'A'; break;
                    default: output1[i] = '?'; break;
                }
            }
            Array.Reverse(output1);
            return new string(output1);
        }


        #endregion

        //miRNA3 转录组文件的处理
        #region
        //用于存放PARE读取结果
        public void PARE_Analysis(Dictionary<string, string> cDNA_Dic, string cDNA_path, string PARE_Data_Path, string PARE_Result_Folder)
        {
            //消耗内存大
            //先读取cDNA_dic的文件，转换为string,string数组
            if (cDNA_Dic.Count == 0)
            {
                // The dictionary is filled from the file only when the caller passes it empty. The
                // loaded entries stay in the caller's dictionary, so passing the same instance
                // again skips the read. Each non-blank line must be 'key<TAB>sequence', and a
                // repeated key throws.
                StreamReader sr1 = new StreamReader(cDNA_path);
                while (!sr1.EndOfStream)
                {
                    string line1 = sr1.ReadLine().Trim();
                    if (line1.Length > 0)
                    {
                        string[] inform = line1.Split('\t');
                        cDNA_Dic.Add(inform[0], inform[1]);
                    }
                }
                sr1.Close();
            }
            //寻找所有cDNA_dic的每个字段含有cutsite的摆放在cutsite名称的文件夹下
            foreach (KeyValuePair<string, string> kvp1 in cDNA_Dic)
            {
                // One output file per segment, named after its key, so the key must be a valid
                // file name. Every read in the data file is searched in the segment, and each hit
                // becomes a row.
                string record_id = kvp1.Key;
                string sequence = kvp1.Value;
                StreamWriter sw1 = new StreamWriter(PARE_Result_Folder + "\\" + record_id + ".txt");
                sw1.WriteLine("Target_mRNA_id\tPARE_seq\tPARE_Seq_count\tPARE_Seq_5'\tTarget_mRNA_length\tGSM");

                // The read file is reopened for every segment, so run time grows with segments
                // times reads.
                StreamReader sr2 = new StreamReader(PARE_Data_Path);
                string[] pathLocArray = PARE_Data_Path.Split('\\');
                // The library id is the file name with a fixed tail removed: 18 characters when it
                // contains 'Normalization2', 17 when it contains 'Normalization', otherwise 4.
                // Example: 'S1_Normalization.txt' gives 'S1_'.
                string fileName = pathLocArray[pathLocArray.Length - 1];
                string pared_id = string.Empty;
                if (fileName.Contains("Normalization2"))
                {
                    pared_id = fileName.Substring(0, fileName.Length - 18);
                }
                else if (fileName.Contains("Normalization"))
                {
                    pared_id = fileName.Substring(0, fileName.Length - 17);
                }
                else
                {
                    pared_id = fileName.Substring(0, fileName.Length - 4);
                }



                while (!sr2.EndOfStream)
                {
                    string[] line2 = sr2.ReadLine().Split('\t');
                    string PARE_seq = line2[0].Trim();

                    // The read is used as a regular-expression pattern, which for plain A/C/G/T
                    // text is a literal search. Regex.Matches returns non-overlapping hits, so
                    // 'AAA' in 'AAAA' yields one hit, at index 0.
                    MatchCollection mc1 = Regex.Matches(sequence, PARE_seq);
                    if (mc1.Count > 0)
                    {
                        foreach (Match ma1 in mc1)
                        {
                            // Row columns are segment key, read, read count, 1-based start of the
                            // hit, segment length and library id. The read line needs a second
                            // tab-separated column.
                            sw1.WriteLine(record_id +"\t"+
                                line2[0] + "\t" + line2[1] + "\t" +
                                (ma1.Index + 1).ToString() + "\t" +
                                sequence.Length.ToString() + "\t" +
                                pared_id);

                        }
                    }
                }
                sr2.Close();
                sw1.Close();
            }

        }

        /// <summary>
        /// Same as PARE_Analysis, except that every file in the data folder is searched for each
        /// segment. Each file contributes its own library id, and all hits for a segment go into
        /// one result file.
        /// </summary>
        public void PARE_Analysis_More(Dictionary<string, string> cDNA_Dic, string cDNA_path, string PARE_Data_Folder, string PARE_Result_Folder)
        {
            //消耗内存大
            //先读取cDNA_dic的文件，转换为string,string数组
            if (cDNA_Dic.Count == 0)
            {
                StreamReader sr1 = new StreamReader(cDNA_path);
                while (!sr1.EndOfStream)
                {
                    string line1 = sr1.ReadLine().Trim();
                    if (line1.Length > 0)
                    {
                        string[] inform = line1.Split('\t');
                        cDNA_Dic.Add(inform[0], inform[1]);
                    }
                }
                sr1.Close();
            }
            //寻找所有cDNA_dic的每个字段含有cutsite的摆放在cutsite名称的文件夹下
            foreach (KeyValuePair<string, string> kvp1 in cDNA_Dic)
            {
                string record_id = kvp1.Key;
                string sequence = kvp1.Value;
                StreamWriter sw1 = new StreamWriter(PARE_Result_Folder + "\\" + record_id + ".txt");
                sw1.WriteLine("Target_mRNA_id\tPARE_seq\tPARE_Seq_count\tPARE_Seq_5'\tTarget_mRNA_length\tGSM");

                DirectoryInfo di1 = new DirectoryInfo(PARE_Data_Folder);
                // Every file in the folder is read, whatever its extension, in the order GetFiles
                // returns them.
                foreach (FileInfo fi1 in di1.GetFiles())
                {
                    StreamReader sr2 = new StreamReader(fi1.FullName);
                    string pared_id = string.Empty;
                    if (fi1.Name.Contains("Normalization2"))
                    {
                        pared_id = fi1.Name.Substring(0, fi1.Name.Length - 18);
                    }
                    else if (fi1.Name.Contains("Normalization"))
                    {
                        pared_id = fi1.Name.Substring(0, fi1.Name.Length - 17);
                    }
                    else
                    {
                        pared_id = fi1.Name.Substring(0, fi1.Name.Length - 4);
                    }



                    while (!sr2.EndOfStream)
                    {
                        string[] line2 = sr2.ReadLine().Split('\t');
                        string PARE_seq = line2[0].Trim();

                        MatchCollection mc1 = Regex.Matches(sequence, PARE_seq);
                        if (mc1.Count > 0)
                        {
                            foreach (Match ma1 in mc1)
                            {
                                sw1.WriteLine(record_id + "\t" +
                                    line2[0] + "\t" + line2[1] + "\t" +
                                    (ma1.Index + 1).ToString() + "\t" +
                                    sequence.Length.ToString() + "\t" +
                                    pared_id);

                            }
                        }
                    }
                    sr2.Close();
                }



                sw1.Close();
            }

        }

        /// <summary>
        /// Calls cut sites for each segment file. A position is kept when it ranks among the first
        /// twelve entries of some library's sorted hit list and, in some library, its mean read
        /// count per hit is at least the ratio times the mean at all other positions. Returns the
        /// file name minus its last four characters, mapped to the kept positions joined by '/', or
        /// to an empty string when none pass.
        /// </summary>
        public Dictionary<string, string> PARE_CutSite_Prediction(string PARE_Result_Folder, double Singnal_to_Noise_ratio)
        {
            // The first pass collects every library id from column 5 of every file, so each file's
            // table below has a slot for every library, even one with no hits in that file.
            List<string> gsmNameList = new List<string>();
            DirectoryInfo di1 = new DirectoryInfo(PARE_Result_Folder);
            foreach (FileInfo fil1 in di1.GetFiles())
            {
                StreamReader sr1 = new StreamReader(fil1.FullName);
                sr1.ReadLine();
                while (!sr1.EndOfStream)
                {
                    string line1 = sr1.ReadLine();
                    string[] inform1 = line1.Split('\t');
                    string gsmID1 = inform1[5];
                    if (gsmNameList.Contains(gsmID1) == false)
                    {
                        gsmNameList.Add(gsmID1);
                    }
                }
                sr1.Close();
            }




            DirectoryInfo di2 = new DirectoryInfo(PARE_Result_Folder);

            Dictionary<string, string> cutsiteDic = new Dictionary<string, string>();

            foreach (FileInfo fi1 in di2.GetFiles())
            {
                // Fresh for each file: counts hit rows per position across all libraries of this
                // segment.
                Dictionary<string, double> CutsiteDic = new Dictionary<string, double>();
                Dictionary<string, List<HTS_Infor>> gsmSequenceDic = new Dictionary<string, List<HTS_Infor>>();

                //gsm存入字典
                foreach (string gsmName1 in gsmNameList)
                {
                    gsmSequenceDic.Add(gsmName1, new List<HTS_Infor>());
                }


                StreamReader sr2 = new StreamReader(fi1.FullName);
                sr2.ReadLine();
                while (!sr2.EndOfStream)
                {
                    string line2 = sr2.ReadLine();
                    string[] inform2 = line2.Split('\t');
                    // A line with fewer than two tab-separated fields is replaced by the following
                    // line split on spaces, which must then carry the same six columns.
                    if (inform2.Length < 2)
                    {
                        string line3 = sr2.ReadLine();
                        inform2 = line3.Split(' ');
                    }

                    // Columns used: 2 is the read count, 3 the 1-based position, 4 the segment
                    // length and 5 the library id.
                    double count2 = double.Parse(inform2[2]);
                    string cutsite2 = inform2[3].Trim();
                    string gsmID2 = inform2[5];
                    int RNAlength = int.Parse(inform2[4]);

                    // Counts hit rows per position, not reads. Every key starts at 1, so the >= 1
                    // test below admits every position.
                    if (CutsiteDic.ContainsKey(cutsite2))
                    {
                        CutsiteDic[cutsite2] = CutsiteDic[cutsite2] + 1;
                    }
                    else
                    {
                        CutsiteDic.Add(cutsite2, 1);
                    }

                    HTS_Infor inform1 = new HTS_Infor();
                    inform1.Count = count2;
                    inform1.Cutsite = cutsite2;
                    inform1.mRNA_Length = RNAlength;

                    gsmSequenceDic[gsmID2].Add(inform1);
                }
                sr2.Close();

                foreach (KeyValuePair<string, List<HTS_Infor>> kvp1 in gsmSequenceDic)
                {
                    // Sort uses HTS_Infor's own ordering and Reverse flips it; the rank test below
                    // takes the first twelve entries of the flipped order.
                    kvp1.Value.Sort();
                    kvp1.Value.Reverse();

                }

                //每个位点存储一个字典，存储数据
                string CutSite_Name_output = string.Empty;
                foreach (KeyValuePair<string, double> kvp1 in CutsiteDic)//待处理位点
                {
                    if (kvp1.Value >= 1)
                    {
                        //AGO中无cutsite去噪
                        bool flag11 = false;
                        foreach (KeyValuePair<string, List<HTS_Infor>> kvp2 in gsmSequenceDic)
                        {
                            List<HTS_Infor> gsmInformList = kvp2.Value;
                            if (gsmInformList.Count < 1)
                            {
                                continue;
                            }
                            else
                            {
                                // index is the 1-based rank of the first entry at this position,
                                // or 0 when absent. A first match at i = 11 gives 12 and passes; i
                                // = 12 gives 13 and fails.
                                int index = 0;
                                for (int i = 0; i < gsmInformList.Count; i++)
                                {
                                    if (gsmInformList[i].Cutsite == kvp1.Key)
                                    {
                                        index = i+1;//判断是否在1-12之间；即前12个count最高的转录本可认为。在AGO里存在。
                                        break;
                                    }
                                }
                                if((index>0)&&(index<=12))
                                {
                                    flag11 = true;
                                    break;
                                }
                            }
                        }

                        //对照数据去噪
                        if (flag11 == true)
                        {
                            // The site survives when any single library with hits passes the
                            // signal test, just as one library is enough for the rank test above.
                            bool flag1 = false;
                            foreach (KeyValuePair<string, List<HTS_Infor>> kvp2 in gsmSequenceDic)
                            {
                                List<HTS_Infor> inform1 = kvp2.Value;
                                if (inform1.Count > 0)
                                {
                                    // For each library, countSum holds hit rows per position and
                                    // CountSumBeyondTrue the summed read counts, so their ratio is
                                    // the mean read count per hit. mRNA_Length takes the last
                                    // row's value; all rows of one file share the segment length.
                                    Dictionary<string, double> countSum = new Dictionary<string, double>();
                                    Dictionary<string, double> CountSumBeyondTrue = new Dictionary<string, double>();
                                    int mRNA_Length = 0;
                                    foreach (HTS_Infor inform2 in inform1)
                                    {
                                        mRNA_Length = inform2.mRNA_Length;
                                        if (countSum.ContainsKey(inform2.Cutsite))
                                        {
                                            countSum[inform2.Cutsite] = countSum[inform2.Cutsite] + 1;
                                        }
                                        else
                                        {
                                            countSum.Add(inform2.Cutsite, 1);
                                        }

                                        if (CountSumBeyondTrue.ContainsKey(inform2.Cutsite))
                                        {
                                            CountSumBeyondTrue[inform2.Cutsite] = CountSumBeyondTrue[inform2.Cutsite] + inform2.Count;
                                        }
                                        else
                                        {
                                            CountSumBeyondTrue.Add(inform2.Cutsite, inform2.Count);
                                        }
                                    }


                                    if (CountSumBeyondTrue.ContainsKey(kvp1.Key) && countSum.ContainsKey(kvp1.Key))
                                    {
                                        // The background range is the whole segment, from 0 up to
                                        // but excluding its length.
                                        int LocRange_Low = 0;
                                        int LocRange_High = mRNA_Length;

                                        double TrueCount = 0;

                                        double BeyondCount = 0;
                                        double BeyondRatio = 0;

                                        int keyV1 = int.Parse(kvp1.Key);

                                        // For this library, positions outside 1 to length are
                                        // ignored.
                                        if (!(keyV1 < 1 || keyV1 > mRNA_Length))
                                        {
                                            if (CountSumBeyondTrue[kvp1.Key] == 0)
                                            {
                                                BeyondRatio = 0;
                                            }
                                            else
                                            {
                                                BeyondRatio = CountSumBeyondTrue[kvp1.Key] / countSum[kvp1.Key];
                                            }


                                            // The background pools read counts and hit rows of
                                            // every other position in range.
                                            foreach (KeyValuePair<string, double> kvp4 in countSum)
                                            {
                                                if (CountSumBeyondTrue.ContainsKey(kvp4.Key) && countSum.ContainsKey(kvp4.Key))
                                                {
                                                    int locV = int.Parse(kvp4.Key);
                                                    if (locV >= LocRange_Low && locV < LocRange_High)
                                                    {
                                                        if (locV != int.Parse(kvp1.Key))
                                                        {
                                                            BeyondCount = BeyondCount + CountSumBeyondTrue[kvp4.Key];
                                                            TrueCount = TrueCount + countSum[kvp4.Key];
                                                        }
                                                    }
                                                }
                                            }

                                            double BeyondCutSiteRatio = 0;
                                            if (BeyondCount != 0)
                                            {
                                                // With no background hits the background mean stays
                                                // 0 and the site passes at any count. Example: a
                                                // site with 2 hits totalling 40 reads has a mean of
                                                // 20; other positions with 10 hits totalling 50 have
                                                // a mean of 5. At ratio 3 the bar is 15, so 20
                                                // passes.
                                                BeyondCutSiteRatio = BeyondCount / TrueCount;
                                            }

                                            if (BeyondRatio >= Singnal_to_Noise_ratio * BeyondCutSiteRatio)
                                            {
                                                flag1 = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            if (flag1 == true)
                            {
                                // Kept positions are joined with '/' in CutsiteDic enumeration
                                // order, not sorted.
                                if (CutSite_Name_output.Length == 0)
                                {
                                    CutSite_Name_output = CutSite_Name_output + kvp1.Key;
                                }
                                else
                                {
                                    CutSite_Name_output = CutSite_Name_output + "/" + kvp1.Key;
                                }
                            }
                        }
                    }
                }


                // The key is the segment key, recovered by dropping '.txt'. A segment with no kept
                // site still gets an entry holding an empty string, which the absolute conversion
                // skips.
                cutsiteDic.Add(fi1.Name.Substring(0, fi1.Name.Length - 4), CutSite_Name_output);//这样存储会有剪切位置为0的情况。输出时不考虑	


            }


            return cutsiteDic;


        }

        #endregion

        //miRNA6 对cutsites进行绝对定位，记录相连cutsites 绝对位置列表
        #region
        public void Change_to_Absolute_CutSites_in_Chromosome()
        {
            // Converts every relative site in the four tables to chromosome coordinates,
            // deduplicates and sorts per strand, and writes one '/'-joined line per strand. Plus
            // keys take the start from the last '_' token: relative 40 in 'chr_10001-20000' gives
            // 40 + 10001 − 1 = 10040, and relative 600 in window 'chr_9501-10500' gives 10100.
            List<long> temp1 = new List<long>();
            foreach (KeyValuePair<string, string> kvp1 in Relative_CutSite_Plus)
            {
                string[] Locinform = kvp1.Key.Split('_');
                string Locinform1 = Locinform[Locinform.Length - 1];
                long Loc_start = long.Parse(Locinform1.Split('-')[0]);
                if (kvp1.Value.Trim().Length > 0)
                {
                    string[] RelativeInform = kvp1.Value.Split('/');
                    foreach (string str in RelativeInform)
                    {
                        if (str.Trim().Length > 0)
                        {
                            long abs1 = long.Parse(str) + Loc_start - 1;
                            temp1.Add(abs1);
                        }

                    }
                }

            }
            foreach (long Loc1 in temp1)
            {
                // List.Contains keeps each coordinate once, so a site called both in a segment and
                // in its junction window appears a single time.
                if (Absolute_CutSites_Plus.Contains(Loc1) == false)
                {
                    Absolute_CutSites_Plus.Add(Loc1);
                }
            }

            // Junction windows use the same start-based rule, so their sites land on the
            // coordinates of the segments they span.
            temp1 = new List<long>();
            foreach (KeyValuePair<string, string> kvp1 in Relative_CutSite_Gap1000_plus)
            {
                string[] Locinform = kvp1.Key.Split('_');
                string Locinform1 = Locinform[Locinform.Length - 1];
                long Loc_start = long.Parse(Locinform1.Split('-')[0]);
                if (kvp1.Value.Trim().Length > 0)
                {
                    string[] RelativeInform = kvp1.Value.Split('/');
                    foreach (string str in RelativeInform)
                    {
                        if (str.Trim().Length > 0)
                        {
                            long abs1 = long.Parse(str) + Loc_start - 1;
                            temp1.Add(abs1);
                        }
                    }
                }
            }
            foreach (long Loc1 in temp1)
            {
                if (Absolute_CutSites_Plus.Contains(Loc1) == false)
                {
                    Absolute_CutSites_Plus.Add(Loc1);
                }
            }

            //minus
            temp1 = new List<long>();
            // Minus keys end in '_RC', so the coordinate pair is the second-to-last token and its
            // end is used: relative 40 in 'chr_10001-20000_RC' gives 20000 − 40 + 2 = 19962.
            foreach (KeyValuePair<string, string> kvp1 in Relative_CutSite_Minus)
            {
                string[] Locinform = kvp1.Key.Split('_');
                string Locinform1 = Locinform[Locinform.Length - 2];
                long Loc_end = long.Parse(Locinform1.Split('-')[1]);
                if (kvp1.Value.Trim().Length > 0)
                {
                    string[] RelativeInform = kvp1.Value.Split('/');
                    foreach (string str in RelativeInform)
                    {
                        if (str.Trim().Length > 0)
                        {
                            long abs1 = Loc_end - long.Parse(str) + 2;
                            temp1.Add(abs1);
                        }
                    }
                }

            }
            foreach (long Loc1 in temp1)
            {
                if (Absolute_CutSites_Minus.Contains(Loc1) == false)
                {
                    Absolute_CutSites_Minus.Add(Loc1);
                }
            }

            temp1 = new List<long>();
            // Minus junction windows follow the same end-based rule.
            foreach (KeyValuePair<string, string> kvp1 in Relative_CutSite_Gap1000_minus)
            {
                string[] Locinform = kvp1.Key.Split('_');
                string Locinform1 = Locinform[Locinform.Length - 2];
                long Loc_end = long.Parse(Locinform1.Split('-')[1]);
                if (kvp1.Value.Trim().Length > 0)
                {
                    string[] RelativeInform = kvp1.Value.Split('/');
                    foreach (string str in RelativeInform)
                    {
                        if (str.Trim().Length > 0)
                        {
                            long abs1 = Loc_end - long.Parse(str) + 2;
                            temp1.Add(abs1);
                        }
                    }
                }
            }
            foreach (long Loc1 in temp1)
            {
                if (Absolute_CutSites_Minus.Contains(Loc1) == false)
                {
                    Absolute_CutSites_Minus.Add(Loc1);
                }
            }

            // Sorted ascending, so each output line lists coordinates in chromosome order.
            Absolute_CutSites_Plus.Sort();
            Absolute_CutSites_Minus.Sort();


            string outPlus = string.Empty;
            string outMinus = string.Empty;
            foreach (long loc1 in Absolute_CutSites_Plus)
            {
                if (outPlus.Length == 0)
                {
                    outPlus = loc1.ToString();
                }
                else
                {
                    outPlus = outPlus + "/" + loc1.ToString();
                }
            }

            foreach (long loc1 in Absolute_CutSites_Minus)
            {
                if (outMinus.Length == 0)
                {
                    outMinus = loc1.ToString();
                }
                else
                {
                    outMinus = outMinus + "/" + loc1.ToString();
                }
            }

            // Each file gets exactly one line; an empty list writes an empty line.
            StreamWriter sw1 = new StreamWriter(PlusCutSite_SavePath);
            StreamWriter sw2 = new StreamWriter(MinusCutSite_SavePath);

            sw1.WriteLine(outPlus);
            sw2.WriteLine(outMinus);

            sw1.Close();
            sw2.Close();
        }
        #endregion

        //miRNA7 从内存中取出基因组序列，覆盖@chr采用生成的premiRNA文件
        #region

        public void Cut_premiRNA_from_Genome(string Chromosome_path, int Longest_miRNA_Length)
        {
            // The chromosome name keeps the FASTA '>' here, so every window header starts with
            // '>'. Later readers find blocks by testing for that character.
            StreamReader sr1 = new StreamReader(Chromosome_path);
            string line1 = sr1.ReadLine().Trim();
            string Chromosome = line1.Split(' ')[0];
            sr1.Close();



            StreamReader sr2 = new StreamReader(PlusCutSite_SavePath);
            StreamWriter sw2 = new StreamWriter(premiRNAs_plus_SavePath);
            // Only the first line is read, since the cut sites are all written on one line.
            line1 = sr2.ReadLine().Trim();
            if (line1.Trim().Length > 0)
            {
                string[] Locs = line1.Split('/');
                foreach (string str in Locs)
                {
                    // Each plus site yields two windows: CutIn3p from site − L to site + 30, and
                    // CutIn5p from site − 30 to site + L, where L is the longest miRNA length.
                    // Example: L 40 and site 1000 give 960-1030 and 970-1040. A start below 1 is
                    // raised to 1; ends are not limited to the chromosome length.
                    int centre = int.Parse(str);
                    int start = 0;
                    int end = 0;
                    start = centre - Longest_miRNA_Length;
                    end = centre + 30;
                    if (!(start > 0))
                    {
                        start = 1;
                    }

                    
                    // Later steps parse the 'chrom(start-end)_arm_site' layout by position, so the
                    // site number after the last '_' must stay last.
                    string outline1 = Chromosome + "(" + start.ToString() + "-" + end.ToString() + ")_CutIn3p_" + str;

                    // Each window rereads the chromosome file from the top.
                    string seq1 = Cut_Genome_Frangment(Chromosome_path, start, end);
                    sw2.WriteLine(outline1);
                    sw2.WriteLine(seq1.ToUpper());

                    // The CutIn5p window starts 30 bases before the site and is clamped to 1 in
                    // the same way.
                    start = centre - 30;
                    if (!(start > 0))
                    {
                        start = 1;
                    }
                    end = centre + Longest_miRNA_Length;

                    string outline2 = Chromosome + "(" + start.ToString() + "-" + end.ToString() + ")_CutIn5p_" + str;
                    string seq2 = Cut_Genome_Frangment(Chromosome_path, start, end);
                    sw2.WriteLine(outline2);
                    sw2.WriteLine(seq2.ToUpper());
                }
            }
            sr2.Close();
            sw2.Close();
            //minus


            StreamReader sr3 = new StreamReader(MinusCutSite_SavePath);
            StreamWriter sw3 = new StreamWriter(premiRNAs_minus_SavePath);
            line1 = sr3.ReadLine().Trim();
            if (line1.Length > 0)
            {
                string[] Locs = line1.Split('/');
                foreach (string str in Locs)
                {
                    int centre = int.Parse(str);
                    int start = 0;
                    int end = 0;

                    start = centre - Longest_miRNA_Length;
                    end = centre + 30;
                    if (!(start > 0))
                    {
                        start = 1;
                    }

                    // Minus windows span the same coordinates as the plus windows but are written
                    // as reverse complements. Their header lists the end first, and the arm labels
                    // are swapped, so the window starting at site − L is CutIn5p. Example: L 40
                    // and site 1000 give '(1030-960)_minus_CutIn5p_1000'.
                    string outline1 = Chromosome + "(" + end.ToString() + "-" + start.ToString() + ")_minus_CutIn5p_" + str;

                    // The fragment is uppercased before SeqReverse, which turns lowercase bases
                    // into '?'.
                    string seq1 = SeqReverse(Cut_Genome_Frangment(Chromosome_path, start, end).ToUpper());
                    sw3.WriteLine(outline1);
                    sw3.WriteLine(seq1.ToUpper());

                    start = centre - 30;
                    if (!(start > 0))
                    {
                        start = 1;
                    }
                    end = centre + Longest_miRNA_Length;


                    string outline2 = Chromosome + "(" + end.ToString() + "-" + start.ToString() + ")_minus_CutIn3p_" + str;
                    string seq2 = SeqReverse(Cut_Genome_Frangment(Chromosome_path, start, end).ToUpper());
                    sw3.WriteLine(outline2);
                    sw3.WriteLine(seq2.ToUpper());
                }
            }
            sr3.Close();
            sw3.Close();

        }

        private string Cut_Genome_Frangment(string Chromosome_path, int start, int end)
        {
            StreamReader sr1 = new StreamReader(Chromosome_path);
            sr1.ReadLine();
            string seq = string.Empty;
            int length = 0;
            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine().Trim();
                if (length + line1.Length < start)
                {
                    length = length + line1.Length;
                }
                else
                {
                    // When start and end fall in the same line the slice is taken directly. An end
                    // on a line's last base goes through the multi-line branch and appends an
                    // empty piece from the next line.
                    if (length + line1.Length > end)
                    {
                        int loc = start - length - 1;
                        int longth1 = end - start + 1;
                        seq = line1.Substring(loc, longth1);
                        break;
                    }
                    else
                    {
                        int loc = start - length - 1;
                        seq = seq + line1.Substring(loc);
                        length = length + line1.Length;
                        while (!sr1.EndOfStream)
                        {
                            line1 = sr1.ReadLine().Trim();
                            if (line1.Length + length <= end)
                            {
                                seq = seq + line1;
                                length = length + line1.Length;
                            }
                            else
                            {
                                loc = end - length;

                                seq = seq + line1.Substring(0, loc);
                                break;
                            }
                        }
                        sr1.Close();
                        break;
                    }
                }
            }
            sr1.Close();
            return seq;
        }
        #endregion

        //miRNA7 进行sRNA匹配,作为记录点
        #region
        public void sRNA_Match_PremiRNA(string sRNA_File_Path)
        {
            // Handles the plus, then the minus, screened windows in the same way. Each window is
            // loaded as name (header without '>') mapped to its sequence with U turned into T.
            // Every read in the small RNA file is searched in each window, and a file is written
            // for each window with hits. A duplicate window name throws on Add.
            string SecondaryStru_Path = SecondStru_plus_ScreenResult_path;
            string ResultFold = sRNA_MatchResultFold_plus_path;

            Dictionary<string, string> premiRNA_Dic = new Dictionary<string, string>();
            StreamReader sr1 = new StreamReader(SecondaryStru_Path);
            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine();
                if (line1.Contains(">"))
                {
                    string name = line1.Trim().Substring(1);
                    // The sequence is the line right after the header; the structure line after it
                    // fails the '>' test and is skipped.
                    string premiRNA = TUchange(sr1.ReadLine().Trim());
                    premiRNA_Dic.Add(name, premiRNA);
                }
            }
            sr1.Close();

            foreach (KeyValuePair<string, string> kvp1 in premiRNA_Dic)
            {
                string key1 = kvp1.Key;
                string value1 = kvp1.Value;

                MatchResult result1 = new MatchResult();
                result1.Intron_Name = key1;
                result1.Intron_seq = value1;
                string GSMname = string.Empty;
                // The library id uses the same tail-trimming rule as the PARE step.
                string[] pathInform = sRNA_File_Path.Split('\\');
                string pathNmae = pathInform[pathInform.Length - 1];


                if (pathNmae.Contains("Normalization2"))
                {
                    GSMname = pathNmae.Substring(0, pathNmae.Length - 18);
                }
                else if (pathNmae.Contains("Normalization"))
                {
                    GSMname = pathNmae.Substring(0, pathNmae.Length - 17);
                }
                else
                {
                    GSMname = pathNmae.Substring(0, pathNmae.Length - 4);
                }
                // The whole read file is scanned once per window.
                StreamReader sr2 = new StreamReader(sRNA_File_Path);
                while (!sr2.EndOfStream)
                {
                    string line2 = sr2.ReadLine();
                    string[] inform1 = line2.Split('\t');
                    MatchCollection mc1 = Regex.Matches(value1, inform1[0]);
                    if (mc1.Count > 0)
                    {
                        foreach (Match ma1 in mc1)
                        {
                            MatchInfor inform2 = new MatchInfor();
                            inform2.HTS_GSM = GSMname;
                            inform2.HTS_Seq = inform1[0];
                            inform2.HTS_Count = inform1[1];
                            // MatchSite is the 0-based Regex index, unlike the 1-based start in
                            // the PARE rows; the candidate steps compare it with 0-based ranges.
                            inform2.MatchSite = ma1.Index;
                            result1.MatchList.Add(inform2);
                        }
                    }
                }
                sr2.Close();
                // A window without hits gets no file; searchPath then returns an empty path and
                // later steps skip the window.
                if (result1.MatchList.Count > 0)
                {
                    StreamWriter sw1;

                    string fileName = result1.Intron_Name;

                    string path1 = ResultFold + "\\" + fileName + ".txt";
                    sw1 = new StreamWriter(path1);
                    // Layout: header with '>', window sequence, blank line, column header, then
                    // one row per hit. Readers skip exactly these first four lines, and
                    // Find_RNAstar_iso_Count reads the sequence from the second.
                    sw1.WriteLine(">" + result1.Intron_Name);
                    sw1.WriteLine(result1.Intron_seq);
                    sw1.WriteLine();
                    sw1.WriteLine("GSM\tHTS_Seq\tHTS_Count\tMatchSite");
                    foreach (MatchInfor inform3 in result1.MatchList)
                    {
                        sw1.WriteLine(inform3.HTS_GSM + "\t" + inform3.HTS_Seq + "\t" + inform3.HTS_Count + "\t" + inform3.MatchSite.ToString());
                    }

                    sw1.Close();
                }
            }


            //minus

            SecondaryStru_Path = SecondStru_minus_ScreenResult_path;
            // The minus pass repeats the plus steps on the minus structure file and folder.
            ResultFold = sRNA_MatchResultFold_minus_path;

            premiRNA_Dic = new Dictionary<string, string>();
            sr1 = new StreamReader(SecondaryStru_Path);
            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine();
                if (line1.Contains(">"))
                {
                    string name = line1.Trim().Substring(1);
                    string premiRNA = TUchange(sr1.ReadLine().Trim());
                    premiRNA_Dic.Add(name, premiRNA);
                }
            }
            sr1.Close();

            foreach (KeyValuePair<string, string> kvp1 in premiRNA_Dic)
            {
                string key1 = kvp1.Key;
                string value1 = kvp1.Value;

                MatchResult result1 = new MatchResult();
                result1.Intron_Name = key1;
                result1.Intron_seq = value1;
                string GSMname = string.Empty;
                string[] pathInform = sRNA_File_Path.Split('\\');
                string pathNmae = pathInform[pathInform.Length - 1];


                if (pathNmae.Contains("Normalization2"))
                {
                    GSMname = pathNmae.Substring(0, pathNmae.Length - 18);
                }
                else if (pathNmae.Contains("Normalization"))
                {
                    GSMname = pathNmae.Substring(0, pathNmae.Length - 17);
                }
                else
                {
                    GSMname = pathNmae.Substring(0, pathNmae.Length - 4);
                }
                StreamReader sr2 = new StreamReader(sRNA_File_Path);
                while (!sr2.EndOfStream)
                {
                    string line2 = sr2.ReadLine();
                    string[] inform1 = line2.Split('\t');
                    MatchCollection mc1 = Regex.Matches(value1, inform1[0]);
                    if (mc1.Count > 0)
                    {
                        foreach (Match ma1 in mc1)
                        {
                            MatchInfor inform2 = new MatchInfor();
                            inform2.HTS_GSM = GSMname;
                            inform2.HTS_Seq = inform1[0];
                            inform2.HTS_Count = inform1[1];
                            inform2.MatchSite = ma1.Index;
                            result1.MatchList.Add(inform2);
                        }
                    }
                }
                sr2.Close();
                if (result1.MatchList.Count > 0)
                {
                    StreamWriter sw1;

                    string fileName = result1.Intron_Name;

                    string path1 = ResultFold + "\\" + fileName + ".txt";
                    sw1 = new StreamWriter(path1);
                    sw1.WriteLine(">" + result1.Intron_Name);
                    sw1.WriteLine(result1.Intron_seq);
                    sw1.WriteLine();
                    sw1.WriteLine("GSM\tHTS_Seq\tHTS_Count\tMatchSite");
                    foreach (MatchInfor inform3 in result1.MatchList)
                    {
                        sw1.WriteLine(inform3.HTS_GSM + "\t" + inform3.HTS_Seq + "\t" + inform3.HTS_Count + "\t" + inform3.MatchSite.ToString());
                    }
                    sw1.Close();
                }
            }

        }
        #endregion

        //miRNA8 二级结构分析
        #region
        public void RNAFold_Analysis_plus()
        {
            // Writes RNAFold_Analysis.bat next to the window file and runs it through cmd.exe,
            // blocking until it exits. The script changes into that folder and runs RNAfold.exe
            // -noPS with the windows as standard input, redirecting the result to
            // SecondStruResult_plus.txt. Both strand methods write the same script name, so they
            // must run one after the other.
            string InputPath = premiRNAs_plus_SavePath;
            #region
            // The folder is rebuilt by joining every backslash-separated part except the last, so
            // the path must use backslashes.
            string[] tempLocArray = InputPath.Split('\\');
            string fileName = tempLocArray[tempLocArray.Length - 1];
            string folderPath = string.Empty;
            string FinalScriptPath = string.Empty;
            for (int i = 0; i < tempLocArray.Length - 1; i++)
            {
                if (i == 0)
                {
                    folderPath = tempLocArray[i];
                }
                else
                {
                    folderPath = folderPath + "\\" + tempLocArray[i];
                }
            }
            FinalScriptPath = folderPath + "\\RNAFold_Analysis.bat";

            FileStream fs1 = File.Create(FinalScriptPath);
            fs1.Close();
            //创建脚本主体：
            StreamWriter sw1 = new StreamWriter(FinalScriptPath, false, Encoding.Default);
            // The CD target is quoted, and RNAfold.exe must already be in that folder, as
            // Creat_PARE_Result_Fold arranges.
            sw1.WriteLine("CD \"" + folderPath + "\"");
            
            sw1.WriteLine("RNAfold.exe -noPS<"+fileName+"> SecondStruResult_plus.txt");

            sw1.Close();

            Process p1 = new Process();
            p1.StartInfo.FileName = "cmd.exe";
            p1.StartInfo.Arguments = "/c \"" + FinalScriptPath + "\"";
            p1.StartInfo.WorkingDirectory = folderPath;
            p1.Start();
            // Waiting for the exit means the result file is complete before the next step reads
            // it.
            p1.WaitForExit();
            p1.Close();

            #endregion
        }

        /// <summary>
        /// Same as the plus method for the minus windows; only the input path and the output name
        /// differ.
        /// </summary>
        public void RNAFold_Analysis_minus()
        {
            string InputPath = premiRNAs_minus_SavePath;
            #region
            string[] tempLocArray = InputPath.Split('\\');
            string fileName = tempLocArray[tempLocArray.Length - 1];
            string folderPath = string.Empty;
            string FinalScriptPath = string.Empty;
            for (int i = 0; i < tempLocArray.Length - 1; i++)
            {
                if (i == 0)
                {
                    folderPath = tempLocArray[i];
                }
                else
                {
                    folderPath = folderPath + "\\" + tempLocArray[i];
                }
            }
            FinalScriptPath = folderPath + "\\RNAFold_Analysis.bat";

            FileStream fs1 = File.Create(FinalScriptPath);
            fs1.Close();
            //创建脚本主体：
            StreamWriter sw1 = new StreamWriter(FinalScriptPath, false, Encoding.Default);
            sw1.WriteLine("CD \"" + folderPath + "\"");
            
            sw1.WriteLine("RNAfold.exe -noPS<" + fileName + "> SecondStruResult_minus.txt");

            sw1.Close();

            Process p1 = new Process();
            p1.StartInfo.FileName = "cmd.exe";
            p1.StartInfo.Arguments = "/c \"" + FinalScriptPath + "\"";
            p1.StartInfo.WorkingDirectory = folderPath;
            p1.Start();
            p1.WaitForExit();
            p1.Close();

            #endregion
        }
        #endregion

        //miRNA9 筛选二级结构
        #region
        public void SecondSturctureScreen(double MatchPercent)
        {
            // Keeps a folded window when the structure around its cut site is one-sided. It checks
            // a 30-character slice starting 3 before the site and one starting 26 before it; a
            // slice passes when one bracket type fills more than MatchPercent of it and the other
            // type is absent. With MatchPercent 0.6, a 30-character slice needs more than 18 '('
            // and no ')', or the reverse; dots are allowed.
            string inputPath = SecondStruResult_plus_path;
            string outPutPath = SecondStru_plus_ScreenResult_path;

            StreamReader sr1 = new StreamReader(inputPath);
            StreamWriter sw1 = new StreamWriter(outPutPath);

            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine();
                if (line1.Contains(">"))
                {
                    string line12 = sr1.ReadLine();
                    string line13 = sr1.ReadLine();
                    // range1 is the first coordinate in the header, and cutsiteLoc1 is the number
                    // after the last '_'.
                    int range1 = int.Parse(line1.Split('(')[1].Split('-')[0]);
                    int cutsiteLoc1 = int.Parse(line1.Substring(line1.LastIndexOf('_') + 1));
                    string region1 = string.Empty;
                    string region2 = string.Empty;
                    // The branch tests use the absolute site, while the slice start uses the
                    // site's offset in the window. Example: window 960-1030 with site 1000 takes
                    // slices at indexes 37 and 14.
                    if (!(cutsiteLoc1 - 4 < 0))
                    {
                        region1 = line13.Substring(cutsiteLoc1 - range1 - 3, 30);
                    }
                    else
                    {
                        region1 = line13.Substring(0, cutsiteLoc1 + 26);
                    }

                    if (!(cutsiteLoc1 - 27 < 0))
                    {
                        region2 = line13.Substring(cutsiteLoc1 - range1 - 26, 30);
                    }
                    else
                    {
                        region2 = line13.Substring(0, cutsiteLoc1 + 3);
                    }



                    bool flag1 = false;
                    double count11 = 0;
                    double count12 = 0;
                    foreach (char c1 in region1)
                    {
                        if (c1 == '(')
                        {
                            count12++;
                        }
                        if (c1 == ')')
                        {
                            count11++;
                        }
                    }
                    // Both bracket counts start from zero for each slice, and a slice passes only
                    // if one bracket kind is entirely absent.
                    if ((count12 > region1.Length * MatchPercent && count11 == 0) || (count11 > region1.Length * MatchPercent && count12 == 0))
                    {
                        flag1 = true;
                    }

                    count12 = 0;
                    count11 = 0;
                    bool flag2 = false;
                    foreach (char c1 in region2)
                    {
                        if (c1 == '(')
                            count12++;
                        if (c1 == ')')
                            count11++;
                    }
                    if ((count12 > region2.Length * MatchPercent && count11 == 0) || (count11 > region2.Length * MatchPercent && count12 == 0))
                    {
                        flag2 = true;
                    }

                    // The three lines are copied unchanged, so the header keeps the window
                    // coordinates that later steps parse.
                    if (flag1 || flag2)
                    {
                        sw1.WriteLine(line1);
                        sw1.WriteLine(line12);
                        sw1.WriteLine(line13);
                    }
                }
            }
            sr1.Close();
            sw1.Close();

            //minus
            inputPath = SecondStruResult_minus_path;
            outPutPath = SecondStru_minus_ScreenResult_path;

            sr1 = new StreamReader(inputPath);
            sw1 = new StreamWriter(outPutPath);

            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine();
                if (line1.Contains(">"))
                {
                    string line12 = sr1.ReadLine();
                    string line13 = sr1.ReadLine();
                    int range1 = int.Parse(line1.Split('(')[1].Split('-')[0]);
                    int cutsiteLoc1 = int.Parse(line1.Substring(line1.LastIndexOf('_') + 1));
                    string region1 = string.Empty;
                    string region2 = string.Empty;
                    // Minus headers list the higher coordinate first, so the site index is that
                    // coordinate minus the site plus 2: '(1030-960)' with site 1000 gives 32, and
                    // the slices start at 28 and 5.
                    int relaCutSite = range1 - cutsiteLoc1 + 2;
                    // A window whose computed site lies beyond its sequence length is skipped.
                    if (!(relaCutSite > line12.Length))
                    {
                        if (!(relaCutSite - 4 < 0))
                        {
                            region1 = line13.Substring(relaCutSite - 4, 30);
                        }
                        else
                        {
                            region1 = line13.Substring(0, relaCutSite + 27);
                        }

                        if (!(relaCutSite - 27 < 0))
                        {
                            region2 = line13.Substring(relaCutSite - 27, 30);
                        }
                        else
                        {
                            region2 = line13.Substring(0, relaCutSite + 3);
                        }

                        bool flag1 = false;
                        double count11 = 0;
                        double count12 = 0;
                        foreach (char c1 in region1)
                        {
                            if (c1 == '(')
                            {
                                count12++;
                            }
                            if (c1 == ')')
                            {
                                count11++;
                            }
                        }
                        if ((count12 > region1.Length * MatchPercent && count11 == 0) || (count11 > region1.Length * MatchPercent && count12 == 0))
                        {
                            flag1 = true;
                        }

                        count12 = 0;
                        count11 = 0;
                        bool flag2 = false;
                        foreach (char c1 in region2)
                        {
                            if (c1 == '(')
                                count12++;
                            if (c1 == ')')
                                count11++;
                        }
                        if ((count12 > region2.Length * MatchPercent && count11 == 0) || (count11 > region2.Length * MatchPercent && count12 == 0))
                        {
                            flag2 = true;
                        }

                        if (flag1 || flag2)
                        {
                            sw1.WriteLine(line1);
                            sw1.WriteLine(line12);
                            sw1.WriteLine(line13);
                        }
                    }
                }
            }
            sr1.Close();
            sw1.Close();
        }
        #endregion

        //miRNA10 miRNA候选 miRNAduplex 及对应的Position分析
        #region
        //量化二级结构的匹配效果，给出最佳的miRNA|duplex 体现A 0<=count<=h    B h<count<=2h

        public void miRNAduplex_Position_analysis()
        {
            //plus
            string output_path = miRNAduplex_Position_plus_path;
            // For each screened window, writes the header, the site offset as 'RelateCutSite:n',
            // two candidate duplex lines and a blank line. A candidate is up to 27 bases of
            // sequence, starting 3 before the site or 24 before it, paired with the partner range
            // from FindmiRNAstar. 5p windows label the candidates A and B; 3p windows label them C
            // and D.
            string inputPath = SecondStru_plus_ScreenResult_path;
            StreamReader sr1 = new StreamReader(inputPath);
            StreamWriter sw1 = new StreamWriter(output_path);

            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine();
                if (line1.Contains(">"))
                {
                    // Both lines are trimmed, but the structure line still ends with the energy
                    // text that FindmiRNAstar strips.
                    string line2 = sr1.ReadLine().Trim();
                    string line3 = sr1.ReadLine().Trim();
                    sw1.WriteLine(line1);
                    int start = int.Parse(line1.Split('(')[1].Split(')')[0].Split('-')[0]);
                    int end = int.Parse(line1.Split('(')[1].Split(')')[0].Split('-')[1]);
                    int CutsiteLoc = int.Parse(line1.Substring(line1.LastIndexOf('_') + 1));
                    // Plus offsets are the site minus the window start. Window 970-1040 with site
                    // 1000 gives 30, so slice A covers indexes 27-53 and slice B covers 6-32.
                    int relaCutSite = CutsiteLoc - start;
                    sw1.WriteLine("RelateCutSite:" + relaCutSite.ToString());

                    if (line1.Contains("CutIn5p"))
                    {
                        string cutOut1 = string.Empty;
                        if (!(CutsiteLoc - start < 3))
                        {
                            cutOut1 = line2.Substring(CutsiteLoc - start - 3);
                            if (!(cutOut1.Length < 27))
                            {
                                cutOut1 = line2.Substring(CutsiteLoc - start - 3, 27);
                            }

                            string miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                            // The printed range comes from IndexOf, the first occurrence of the
                            // slice text, which equals the slice position unless the same text
                            // occurs earlier.
                            int loc1_start = line2.IndexOf(cutOut1);
                            int loc1_end = loc1_start + cutOut1.Length - 1;
                            string loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                            sw1.WriteLine("5P-Position_A:" + loc1_inform + "\t" + miRNAstar1);
                        }
                        else
                        {
                            // Near the window start the slice is taken from index 0, with its
                            // length cut to 24 + offset for A, or offset + 3 for B.
                            cutOut1 = line2.Substring(0, 24 + relaCutSite);
                            string miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                            int loc1_start = line2.IndexOf(cutOut1);
                            int loc1_end = loc1_start + cutOut1.Length - 1;
                            string loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                            sw1.WriteLine("5P-Position_A:" + loc1_inform + "\t" + miRNAstar1);
                        }


                        if (!(CutsiteLoc - start < 24))
                        {
                            cutOut1 = line2.Substring(CutsiteLoc - start - 24, 27);
                            string miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                            int loc1_start = line2.IndexOf(cutOut1);
                            int loc1_end = loc1_start + cutOut1.Length - 1;
                            string loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                            sw1.WriteLine("5P-Position_B:" + loc1_inform + "\t" + miRNAstar1);
                        }
                        else
                        {
                            cutOut1 = line2.Substring(0, relaCutSite + 3);
                            string miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                            int loc1_start = line2.IndexOf(cutOut1);
                            int loc1_end = loc1_start + cutOut1.Length - 1;
                            string loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                            sw1.WriteLine("5P-Position_B:" + loc1_inform + "\t" + miRNAstar1);
                        }

                        


                    }
                    else
                    {
                        string cutOut1 = string.Empty;
                        // 3p windows take both slices without the short-window branches, so the
                        // offset must be at least 24.
                        cutOut1 = line2.Substring(CutsiteLoc - start - 3);
                        if (!(cutOut1.Length < 27))
                        {
                            cutOut1 = line2.Substring(CutsiteLoc - start - 3, 27);
                        }

                        string miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                        int loc1_start = line2.IndexOf(cutOut1);
                        int loc1_end = loc1_start + cutOut1.Length - 1;
                        string loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                        sw1.WriteLine("3P-position_C:" + loc1_inform + "\t" + miRNAstar1);

                        cutOut1 = line2.Substring(CutsiteLoc - start - 24, 27);
                        miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                        loc1_start = line2.IndexOf(cutOut1);
                        loc1_end = loc1_start + cutOut1.Length - 1;
                        loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                        sw1.WriteLine("3P-position_D:" + loc1_inform + "\t" + miRNAstar1);
                    }


                    sw1.WriteLine();
                }
            }
            sr1.Close();
            sw1.Close();

            //minus
            output_path = miRNAduplex_Position_minus_path;
            inputPath = SecondStru_minus_ScreenResult_path;
            sr1 = new StreamReader(inputPath);
            sw1 = new StreamWriter(output_path);

            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine();
                if (line1.Contains(">"))
                {
                    string line2 = sr1.ReadLine().Trim();
                    string line3 = sr1.ReadLine().Trim();
                    sw1.WriteLine(line1);
                    int start = int.Parse(line1.Split('(')[1].Split(')')[0].Split('-')[0]);
                    int end = int.Parse(line1.Split('(')[1].Split(')')[0].Split('-')[1]);
                    int CutsiteLoc = int.Parse(line1.Substring(line1.LastIndexOf('_') + 1));
                    // Minus offsets count down from the header's first, higher, coordinate:
                    // '(1030-960)' with site 1000 gives 1030 − 1000 + 1 = 31.
                    int relaCutSite = start - CutsiteLoc + 1;
                    sw1.WriteLine("RelateCutSite:" + relaCutSite.ToString());

                    if (line1.Contains("CutIn5p"))
                    {
                        string cutOut1 = string.Empty;
                        if (!(relaCutSite < 3))
                        {
                            cutOut1 = line2.Substring(relaCutSite - 3);
                            if (!(cutOut1.Length < 27))
                            {
                                cutOut1 = line2.Substring(relaCutSite - 3, 27);
                            }

                            string miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                            int loc1_start = line2.IndexOf(cutOut1);
                            int loc1_end = loc1_start + cutOut1.Length - 1;
                            string loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                            sw1.WriteLine("5P-Position_A:" + loc1_inform + "\t" + miRNAstar1);
                        }
                        else
                        {
                            cutOut1 = line2.Substring(0, 24 + relaCutSite);
                            string miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                            int loc1_start = line2.IndexOf(cutOut1);
                            int loc1_end = loc1_start + cutOut1.Length - 1;
                            string loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                            sw1.WriteLine("5P-Position_A:" + loc1_inform + "\t" + miRNAstar1);
                        }


                        if (!(relaCutSite < 24))
                        {
                            cutOut1 = line2.Substring(relaCutSite - 24, 27);
                            string miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                            int loc1_start = line2.IndexOf(cutOut1);
                            int loc1_end = loc1_start + cutOut1.Length - 1;
                            string loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                            sw1.WriteLine("5P-Position_B:" + loc1_inform + "\t" + miRNAstar1);
                        }
                        else
                        {
                            cutOut1 = line2.Substring(0, relaCutSite + 3);
                            string miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                            int loc1_start = line2.IndexOf(cutOut1);
                            int loc1_end = loc1_start + cutOut1.Length - 1;
                            string loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                            sw1.WriteLine("5P-Position_B:" + loc1_inform + "\t" + miRNAstar1);
                        }




                    }
                    else
                    {
                        string cutOut1 = string.Empty;
                        cutOut1 = line2.Substring(relaCutSite - 3);
                        if (!(cutOut1.Length < 27))
                        {
                            cutOut1 = line2.Substring(relaCutSite - 3, 27);
                        }

                        string miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                        int loc1_start = line2.IndexOf(cutOut1);
                        int loc1_end = loc1_start + cutOut1.Length - 1;
                        string loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                        sw1.WriteLine("3P-position_C:" + loc1_inform + "\t" + miRNAstar1);

                        cutOut1 = line2.Substring(relaCutSite - 24, 27);
                        miRNAstar1 = FindmiRNAstar(line2, line3, cutOut1);
                        loc1_start = line2.IndexOf(cutOut1);
                        loc1_end = loc1_start + cutOut1.Length - 1;
                        loc1_inform = loc1_start.ToString() + "-" + loc1_end.ToString();
                        sw1.WriteLine("3P-position_D:" + loc1_inform + "\t" + miRNAstar1);
                    }


                    sw1.WriteLine();
                }
            }
            sr1.Close();
            sw1.Close();
        }

        /// <summary>
        /// Predicts the partner strand of a duplex from the dot-bracket fold and returns its
        /// 0-based span as 'start-end'. The miRNA range is taken from the first occurrence of the
        /// miRNA in the precursor. The arm is chosen by which bracket type dominates inside that
        /// range. A negative start makes the returned text begin with '-'.
        /// </summary>
        private string FindmiRNAstar(string PremiRNA, string Structure, string miRNA)
        {
            int start = PremiRNA.IndexOf(miRNA);
            int end = start + miRNA.Length - 1;
            string sequence = PremiRNA;
            string structure = Structure.Trim();

            // Only the text before the first space is parsed, which drops the folding energy
            // printed after the brackets.
            string structureStatue = structure.Split(' ')[0].Trim();

            Stack structureStack = new Stack();

            Dictionary<int, int> structureDic1 = new Dictionary<int, int>();
            Dictionary<int, int> structureDic2 = new Dictionary<int, int>();

            // Each ')' pairs with the latest unmatched '(', so structureDic1 maps opener to closer
            // and structureDic2 maps closer to opener.
            for (int i = 0; i < structureStatue.Length; i++)
            {
                if (structureStatue[i] == '(')
                {
                    structureStack.Push(i);
                }
                if (structureStatue[i] == ')')
                {
                    int topPop = int.Parse(structureStack.Pop().ToString());
                    structureDic1.Add(topPop, i);
                    structureDic2.Add(i, topPop);
                }
            }

            bool posOrNeg = false;//miRNA positive orientation or minus orientation

            // The arm is read from the untrimmed structure at the miRNA positions. More '(' than
            // ')' means the 5' arm; a tie is handled as the 3' arm.
            string miRNAStatue = Structure.Substring(start, end - start + 1);
            int positonPair = 0;
            int minusPair = 0;
            for (int i = 0; i < miRNAStatue.Length; i++)
            {
                if (miRNAStatue[i] == '(')
                {
                    positonPair++;
                }
                if (miRNAStatue[i] == ')')
                {
                    minusPair++;
                }
            }
            if (positonPair > minusPair)
            {
                posOrNeg = true;
            }
            else
            {
                posOrNeg = false;
            }




            int miRNA_start = 0;
            int miRNA_end = 0;
            int miRNAstar_start = 0;
            int miRNAstar_end = 0;

            bool flag1 = false;
            bool flag2 = false;

            if (posOrNeg == true)
            {
                // 5' arm: the first paired base inside the miRNA fixes miRNA_start and, through
                // its partner, the partner end. The last paired base fixes miRNA_end and the
                // partner start.
                for (int i = 0; i < sequence.Length; i++)
                {
                    if (i >= start && i <= end)
                    {
                        if (flag1 == false)
                        {
                            if (structureDic1.ContainsKey(i))
                            {
                                miRNA_start = i;
                                miRNAstar_end = structureDic1[i];
                                flag1 = true;
                            }
                        }
                        else
                        {
                            if (structureDic1.ContainsKey(i))
                            {
                                miRNA_end = i;
                                miRNAstar_start = structureDic1[i];
                            }
                        }
                    }
                }

                int miRNA_dif1 = miRNA_start - start;
                int miRNA_dif2 = end - miRNA_end;
                int miRNAstar_start1 = 0;
                int miRNAstar_end1 = 0;

                // The partner end is shifted by the unpaired bases before the first pair plus 2,
                // and the partner start by the unpaired tail plus 2. Example: miRNA 10-30, first
                // pair 10 with 70, last pair 28 with 52: end = 70 + 0 + 2 = 72, tail 2 gives start
                // 52 + 2 + 2 = 56, result '56-72'.
                miRNAstar_end1 = miRNAstar_end + miRNA_dif1 + 2;

                if (!(miRNA_dif2 < 2))
                {
                    miRNAstar_start1 = miRNAstar_start + miRNA_dif2 + 2;
                }
                else
                {
                    // With 0 or 1 unpaired tail bases, the start comes from the partners of nearby
                    // earlier miRNA positions. Each listed offset is tried in turn, falling back
                    // to the last pair's partner plus a small shift.
                    if (miRNA_dif2 == 1)
                    {
                        if (structureDic1.ContainsKey(miRNA_end - 1))
                        {
                            miRNAstar_start1 = structureDic1[miRNA_end - 1];
                        }
                        else
                        {
                            miRNAstar_start1 = structureDic1[miRNA_end] + 1;
                        }
                    }
                    else
                    {
                        if (structureDic1.ContainsKey(miRNA_end - 2))
                        {
                            miRNAstar_start1 = structureDic1[miRNA_end - 2];
                        }
                        else
                        {
                            if (structureDic1.ContainsKey(miRNA_end - 3))
                            {
                                miRNAstar_start1 = structureDic1[miRNA_end - 3] - 1;
                            }
                            else
                            {
                                if (structureDic1.ContainsKey(miRNA_end - 1))
                                {
                                    miRNAstar_start1 = structureDic1[miRNA_end - 1] + 1;
                                }
                                else
                                {
                                    miRNAstar_start1 = structureDic1[miRNA_end] + 2;
                                }
                            }
                        }
                    }
                }

                return miRNAstar_start1.ToString() + "-" + miRNAstar_end1.ToString();
            }
            else
            {
                // 3' arm: positions are scanned from the 3' end. The first paired closer sets
                // miRNA_end and the partner start, and the last one reached sets miRNA_start and
                // the partner end.
                for (int i = sequence.Length - 1; i >= 0; i--)
                {
                    if (i >= start && i <= end)
                    {
                        if (flag2 == false)
                        {
                            // structureDic1.ContainsValue(i) asks whether i is a closer, the same
                            // question structureDic2.ContainsKey(i) answers, but by a linear
                            // search.
                            if (structureDic1.ContainsValue(i))
                            {
                                miRNA_end = i;
                                miRNAstar_start = structureDic2[i];
                                flag2 = true;
                            }
                        }
                        else
                        {
                            if (structureDic1.ContainsValue(i))
                            {
                                miRNA_start = i;
                                miRNAstar_end = structureDic2[i];
                            }
                        }
                    }
                }
                int miRNA_dif1 = miRNA_start - start;
                int miRNA_dif2 = end - miRNA_end;
                int miRNAstar_start1 = 0;
                int miRNAstar_end1 = 0;

                miRNAstar_end1 = miRNAstar_end + miRNA_dif1 + 2;

                if (!(miRNA_dif2 < 2))
                {
                    // Here the tail shift is subtracted from the partner start. With 0 or 1 tail
                    // bases, the start comes from the closer-keyed map at nearby positions
                    // instead.
                    miRNAstar_start1 = miRNAstar_start - miRNA_dif2 + 2;
                }
                else
                {
                    if (miRNA_dif2 == 1)
                    {
                        if (structureDic2.ContainsKey(miRNA_end - 1))
                        {
                            miRNAstar_start1 = structureDic2[miRNA_end - 1];
                        }
                        else
                        {
                            if (structureDic2.ContainsKey(miRNA_end - 2))
                            {
                                miRNAstar_start1 = structureDic2[miRNA_end - 2] - 1;
                            }
                            else
                            {
                                miRNAstar_start1 = structureDic2[miRNA_end] + 1;
                            }
                        }
                    }
                    else
                    {
                        if (structureDic2.ContainsKey(miRNA_end - 2))
                        {
                            miRNAstar_start1 = structureDic2[miRNA_end - 2];
                        }
                        else
                        {
                            if (structureDic2.ContainsKey(miRNA_end - 3))
                            {
                                miRNAstar_start1 = structureDic2[miRNA_end - 3] - 1;
                            }
                            else
                            {
                                if (structureDic2.ContainsKey(miRNA_end - 1))
                                {
                                    miRNAstar_start1 = structureDic2[miRNA_end - 1] + 1;
                                }
                                else
                                {
                                    miRNAstar_start1 = structureDic2[miRNA_end] + 2;
                                }
                            }
                        }
                    }
                }

                return miRNAstar_start1.ToString() + "-" + miRNAstar_end1.ToString();
            }




        }
        #endregion

        //miRNA11 在sRNA数据中找二级结构中的miRNA && miRNA*候选丰度作为注释依据&输出到MatchResultFold文件夹中名称为id.txt
        #region

        private string TUchange(string InputSeq)
        {
            // Upper-cases, turns U into T and drops spaces: 'aug c' gives 'ATGC'.
            string seq = InputSeq.Trim().ToUpper();
            string output = string.Empty;
            for (int i = 0; i < seq.Length; i++)
            {
                if (seq[i] == 'U')
                    output = output + "T";
                else if (seq[i] != ' ')
                {
                    output = output + seq[i];
                }
            }
            return output;
        }

        private string UTchange(string InputSeq)
        {
            // Counterpart of TUchange used on output: T becomes U, so trimmed precursors and
            // mature sequences are written in RNA letters.
            string seq = InputSeq.Trim().ToUpper();
            string output = string.Empty;
            for (int i = 0; i < seq.Length; i++)
            {
                if (seq[i] == 'T')
                    output = output + "U";
                else if (seq[i] != ' ')
                {
                    output = output + seq[i];
                }
            }
            return output;
        }


        /// <summary>
        /// Returns the full path of '&lt;id&gt;.txt' in the folder, or an empty string when there
        /// is none. If the id contains '&gt;' anywhere, its first character is dropped, so the
        /// '&gt;' is expected at the front. The folder listing is rescanned on every call.
        /// </summary>
        private string searchPath(string id, string sRNA1_match_premiRNA_Fold_path)
        {
            string out1 = string.Empty;
            string record_id = id;
            if (id.Contains(">"))
            {
                record_id = id.Substring(1).Trim();
            }
            DirectoryInfo folder1 = new DirectoryInfo(sRNA1_match_premiRNA_Fold_path);
            foreach (FileInfo fil1 in folder1.GetFiles())
            {
                if (fil1.Name == record_id + ".txt")
                {
                    out1 = fil1.FullName;
                    break;
                }
            }
            return out1;
        }
        public void search_miRNA_from_sRNA()
        {
            //plus
            string InputPath = miRNAduplex_Position_plus_path;
            // For each duplex block, takes the miRNA and partner ranges from both candidate lines
            // and enables each range 19 to 40 bases long. From the window's match file it picks
            // the most abundant read lying wholly inside each enabled range. Winners with a count
            // of at least 1 that are not two-letter repeats become candidate rows, and a blank
            // line closes every window that had a winner.
            string sRNA_Match_Resultfold_path = sRNA_MatchResultFold_plus_path;

            StreamReader sr1 = new StreamReader(InputPath);
            StreamWriter sw1 = new StreamWriter(miRNAcandidates_plus_Path);
            sw1.WriteLine("id\tmiRNA_candidate\tCount\tMatchStart\tSearchRange\tRelativeCutSite");
            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine();
                if (line1.Contains(">"))
                {
                    string id = line1;
                    string line2 = sr1.ReadLine();
                    // Block layout: 'RelateCutSite:n', then two 'label:range<TAB>partner' lines;
                    // only the part after ':' is used.
                    int RelateCutSite = int.Parse(line2.Split(':')[1]);
                    string line3 = sr1.ReadLine();
                    string[] line3_inform = line3.Split(':')[1].Split('\t');
                    string line4 = sr1.ReadLine();
                    string[] line4_inform = line4.Split(':')[1].Split('\t');

                    int potential_front_start = 0;
                    int potential_front_end = 0;
                    int potential_tail_start = 0;
                    int potential_tail_end = 0;

                    int potential_front_start2 = 0;
                    int potential_front_end2 = 0;
                    int potential_tail_start2 = 0;
                    int potential_tail_end2 = 0;

                    // A range parses as 'a-b'. Three parts come from a negative start such as
                    // '-2-20', read as 0 to 20. Anything else becomes 0 to 0, a one-base range
                    // that is never enabled.
                    if (line3_inform[0].Split('-').Length == 2)
                    {
                        potential_front_start = int.Parse(line3_inform[0].Split('-')[0]);
                        potential_front_end = int.Parse(line3_inform[0].Split('-')[1]);
                    }
                    else
                    {
                        potential_front_start = 0;
                        if (line3_inform[0].Split('-').Length == 3)
                        {
                            potential_front_end = int.Parse(line3_inform[0].Split('-')[2]);
                        }
                        else
                        {
                            potential_front_end = 0;
                        }
                    }

                    if (line3_inform[1].Split('-').Length == 2)
                    {
                        potential_front_start2 = int.Parse(line3_inform[1].Split('-')[0]);
                        potential_front_end2 = int.Parse(line3_inform[1].Split('-')[1]);
                    }
                    else
                    {
                        potential_front_start2 = 0;
                        if (line3_inform[1].Split('-').Length == 3)
                        {
                            potential_front_end2 = int.Parse(line3_inform[1].Split('-')[2]);
                        }
                        else
                        {
                            potential_front_end2 = 0;
                        }
                    }


                    if (line4_inform[0].Split('-').Length == 2)
                    {
                        potential_tail_start = int.Parse(line4_inform[0].Split('-')[0]);
                        potential_tail_end = int.Parse(line4_inform[0].Split('-')[1]);
                    }
                    else
                    {
                        potential_tail_start = 0;
                        if (line4_inform[0].Split('-').Length == 3)
                        {
                            potential_tail_end = int.Parse(line4_inform[0].Split('-')[2]);
                        }
                        else
                        {
                            potential_tail_end = 0;
                        }
                    }

                    if (line4_inform[1].Split('-').Length == 2)
                    {
                        potential_tail_start2 = int.Parse(line4_inform[1].Split('-')[0]);
                        potential_tail_end2 = int.Parse(line4_inform[1].Split('-')[1]);
                    }
                    else
                    {
                        potential_tail_start2 = 0;
                        if (line4_inform[1].Split('-').Length == 3)
                        {
                            potential_tail_end2 = int.Parse(line4_inform[1].Split('-')[2]);
                        }
                        else
                        {
                            potential_tail_end2 = 0;
                        }
                    }

                    bool f11 = false;
                    bool f22 = false;
                    bool t11 = false;
                    bool t22 = false;

                    // Lengths are inclusive: 0 to 20 is 21 bases and enables its range.
                    int miRNA_length = potential_front_end - potential_front_start + 1;
                    int miRNA_length2 = potential_front_end2 - potential_front_start2 + 1;
                    int miRNAstar_length = potential_tail_end - potential_tail_start + 1;
                    int miRNAstar_length2 = potential_tail_end2 - potential_tail_start2 + 1;

                    if (miRNA_length >= 19 && miRNA_length <= 40)
                    {
                        f11 = true;
                    }

                    if (miRNA_length2 >= 19 && miRNA_length2 <= 40)
                    {
                        f22 = true;
                    }

                    if (miRNAstar_length >= 19 && miRNAstar_length <= 40)
                    {
                        t11 = true;
                    }
                    if (miRNAstar_length2 >= 19 && miRNAstar_length2 <= 40)
                    {
                        t22 = true;
                    }


                    string MatchedSeq1 = string.Empty;
                    string MatchedSeq2 = string.Empty;
                    string MatchedSeq3 = string.Empty;
                    string MatchedSeq4 = string.Empty;
                    double count1 = 0;
                    double count2 = 0;
                    double count3 = 0;
                    double count4 = 0;

                    string location1 = string.Empty;
                    string location2 = string.Empty;
                    string location3 = string.Empty;
                    string location4 = string.Empty;


                    // Windows without a match file are skipped entirely.
                    string sRNAmatch_Path = searchPath(id, sRNA_Match_Resultfold_path);
                    if (sRNAmatch_Path.Length > 0)
                    {
                        StreamReader sr21 = new StreamReader(sRNAmatch_Path);
                        // The first four lines of the match file are its header, sequence, blank
                        // line and column header.
                        sr21.ReadLine();
                        sr21.ReadLine();
                        sr21.ReadLine();
                        sr21.ReadLine();
                        while (!sr21.EndOfStream)
                        {
                            string[] inform = sr21.ReadLine().Split('\t');
                            string sRNA_seq = inform[1].Trim();
                            double sRNA_count = double.Parse(inform[2]);
                            int sRNAmatch_start = int.Parse(inform[3]);

                            // A read starts at its 0-based MatchSite and counts for a range only
                            // if it lies wholly inside it. A later read replaces the current best
                            // only with a strictly higher count, so ties keep the first.
                            int sRNAmatch_end = sRNAmatch_start + sRNA_seq.Length - 1;
                            if (f11 == true)
                            {
                                if (sRNAmatch_start >= potential_front_start && sRNAmatch_end <= potential_front_end)
                                {
                                    if (sRNA_count > count1)
                                    {
                                        count1 = sRNA_count; MatchedSeq1 = sRNA_seq; location1 = sRNAmatch_start.ToString();
                                    }
                                }
                            }

                            if (f22 == true)
                            {
                                if (sRNAmatch_start >= potential_front_start2 && sRNAmatch_end <= potential_front_end2)
                                {
                                    if (sRNA_count > count2)
                                    {
                                        count2 = sRNA_count; MatchedSeq2 = sRNA_seq; location2 = sRNAmatch_start.ToString();
                                    }
                                }
                            }

                            if (t11 == true)
                            {
                                if (sRNAmatch_start >= potential_tail_start && sRNAmatch_end <= potential_tail_end)
                                {
                                    if (sRNA_count > count3)
                                    { count3 = sRNA_count; MatchedSeq3 = sRNA_seq; location3 = sRNAmatch_start.ToString(); }
                                }
                            }
                            if (t22 == true)
                            {
                                if (sRNAmatch_start >= potential_tail_start2 && sRNAmatch_end <= potential_tail_end2)
                                {
                                    if (sRNA_count > count4)
                                    {
                                        count4 = sRNA_count; MatchedSeq4 = sRNA_seq; location4 = sRNAmatch_start.ToString();
                                    }
                                }
                            }

                        }
                        sr21.Close();
                        // The blank line is written when any range found a read, even if every
                        // winner is then filtered out.
                        if (MatchedSeq1.Length > 0 || MatchedSeq2.Length > 0 || MatchedSeq3.Length > 0 || MatchedSeq4.Length > 0)
                        {

                            if (MatchedSeq1.Length > 0 && count1 >= 1 && Is_Repeat(MatchedSeq1) == false)
                            {
                                // Row columns are the window name without '>', read, count,
                                // 0-based start, searched range and RelateCutSite.
                                sw1.WriteLine(id.Substring(1) + "\t" + MatchedSeq1 + "\t" + count1 + "\t" + location1 + "\t" + potential_front_start + "-" + potential_front_end + "\t" + RelateCutSite);
                            }
                            if (MatchedSeq2.Length > 0 && count2 >= 1 && Is_Repeat(MatchedSeq2) == false)
                            {
                                sw1.WriteLine(id.Substring(1) + "\t" + MatchedSeq2 + "\t" + count2 + "\t" + location2 + "\t" + potential_front_start2 + "-" + potential_front_end2 + "\t" + RelateCutSite);
                            }
                            if (MatchedSeq3.Length > 0 && count3 >= 1 && Is_Repeat(MatchedSeq3) == false)
                            {
                                sw1.WriteLine(id.Substring(1) + "\t" + MatchedSeq3 + "\t" + count3 + "\t" + location3 + "\t" + potential_tail_start + "-" + potential_tail_end + "\t" + RelateCutSite);
                            }
                            if (MatchedSeq4.Length > 0 && count4 >= 1 && Is_Repeat(MatchedSeq4) == false)
                            {
                                sw1.WriteLine(id.Substring(1) + "\t" + MatchedSeq4 + "\t" + count4 + "\t" + location4 + "\t" + potential_tail_start2 + "-" + potential_tail_end2 + "\t" + RelateCutSite);
                            }
                            sw1.WriteLine();
                        }
                    }
                }
            }
            sr1.Close();
            sw1.Close();



            //minus
            InputPath = miRNAduplex_Position_minus_path;
            // The minus pass is the same apart from its input, folder and output file.
            sRNA_Match_Resultfold_path = sRNA_MatchResultFold_minus_path;

            sr1 = new StreamReader(InputPath);
            sw1 = new StreamWriter(miRNAcandidates_minus_Path);
            sw1.WriteLine("id\tmiRNA_candidate\tCount\tMatchStart\tSearchRange\tRelativeCutSite");
            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine();
                if (line1.Contains(">"))
                {
                    string id = line1;
                    string line2 = sr1.ReadLine();
                    int RelateCutSite = int.Parse(line2.Split(':')[1]);
                    string line3 = sr1.ReadLine();
                    string[] line3_inform = line3.Split(':')[1].Split('\t');
                    string line4 = sr1.ReadLine();
                    string[] line4_inform = line4.Split(':')[1].Split('\t');

                    int potential_front_start = 0;
                    int potential_front_end = 0;
                    int potential_tail_start = 0;
                    int potential_tail_end = 0;

                    int potential_front_start2 = 0;
                    int potential_front_end2 = 0;
                    int potential_tail_start2 = 0;
                    int potential_tail_end2 = 0;

                    if (line3_inform[0].Split('-').Length == 2)
                    {
                        potential_front_start = int.Parse(line3_inform[0].Split('-')[0]);
                        potential_front_end = int.Parse(line3_inform[0].Split('-')[1]);
                    }
                    else
                    {
                        potential_front_start = 0;
                        if (line3_inform[0].Split('-').Length == 3)
                        {
                            potential_front_end = int.Parse(line3_inform[0].Split('-')[2]);
                        }
                        else
                        {
                            potential_front_end = 0;
                        }
                    }

                    if (line3_inform[1].Split('-').Length == 2)
                    {
                        potential_front_start2 = int.Parse(line3_inform[1].Split('-')[0]);
                        potential_front_end2 = int.Parse(line3_inform[1].Split('-')[1]);
                    }
                    else
                    {
                        potential_front_start2 = 0;
                        if (line3_inform[1].Split('-').Length == 3)
                        {
                            potential_front_end2 = int.Parse(line3_inform[1].Split('-')[2]);
                        }
                        else
                        {
                            potential_front_end2 = 0;
                        }
                    }


                    if (line4_inform[0].Split('-').Length == 2)
                    {
                        potential_tail_start = int.Parse(line4_inform[0].Split('-')[0]);
                        potential_tail_end = int.Parse(line4_inform[0].Split('-')[1]);
                    }
                    else
                    {
                        potential_tail_start = 0;
                        if (line4_inform[0].Split('-').Length == 3)
                        {
                            potential_tail_end = int.Parse(line4_inform[0].Split('-')[2]);
                        }
                        else
                        {
                            potential_tail_end = 0;
                        }
                    }

                    if (line4_inform[1].Split('-').Length == 2)
                    {
                        potential_tail_start2 = int.Parse(line4_inform[1].Split('-')[0]);
                        potential_tail_end2 = int.Parse(line4_inform[1].Split('-')[1]);
                    }
                    else
                    {
                        potential_tail_start2 = 0;
                        if (line4_inform[1].Split('-').Length == 3)
                        {
                            potential_tail_end2 = int.Parse(line4_inform[1].Split('-')[2]);
                        }
                        else
                        {
                            potential_tail_end2 = 0;
                        }
                    }


                    bool f11 = false;
                    bool f22 = false;
                    bool t11 = false;
                    bool t22 = false;

                    int miRNA_length = potential_front_end - potential_front_start + 1;
                    int miRNA_length2 = potential_front_end2 - potential_front_start2 + 1;
                    int miRNAstar_length = potential_tail_end - potential_tail_start + 1;
                    int miRNAstar_length2 = potential_tail_end2 - potential_tail_start2 + 1;

                    if (miRNA_length >= 19 && miRNA_length <= 40)
                    {
                        f11 = true;
                    }

                    if (miRNA_length2 >= 19 && miRNA_length2 <= 40)
                    {
                        f22 = true;
                    }

                    if (miRNAstar_length >= 19 && miRNAstar_length <= 40)
                    {
                        t11 = true;
                    }
                    if (miRNAstar_length2 >= 19 && miRNAstar_length2 <= 40)
                    {
                        t22 = true;
                    }


                    string MatchedSeq1 = string.Empty;
                    string MatchedSeq2 = string.Empty;
                    string MatchedSeq3 = string.Empty;
                    string MatchedSeq4 = string.Empty;
                    double count1 = 0;
                    double count2 = 0;
                    double count3 = 0;
                    double count4 = 0;

                    string location1 = string.Empty;
                    string location2 = string.Empty;
                    string location3 = string.Empty;
                    string location4 = string.Empty;


                    string sRNAmatch_Path = searchPath(id, sRNA_Match_Resultfold_path);
                    if (sRNAmatch_Path.Length > 0)
                    {
                        StreamReader sr21 = new StreamReader(sRNAmatch_Path);
                        sr21.ReadLine();
                        sr21.ReadLine();
                        sr21.ReadLine();
                        sr21.ReadLine();
                        while (!sr21.EndOfStream)
                        {
                            string[] inform = sr21.ReadLine().Split('\t');
                            string sRNA_seq = inform[1].Trim();
                            double sRNA_count = double.Parse(inform[2]);
                            int sRNAmatch_start = int.Parse(inform[3]);

                            int sRNAmatch_end = sRNAmatch_start + sRNA_seq.Length - 1;
                            if (f11 == true)
                            {
                                if (sRNAmatch_start >= potential_front_start && sRNAmatch_end <= potential_front_end)
                                {
                                    if (sRNA_count > count1)
                                    {
                                        count1 = sRNA_count; MatchedSeq1 = sRNA_seq; location1 = sRNAmatch_start.ToString();
                                    }
                                }
                            }

                            if (f22 == true)
                            {
                                if (sRNAmatch_start >= potential_front_start2 && sRNAmatch_end <= potential_front_end2)
                                {
                                    if (sRNA_count > count2)
                                    {
                                        count2 = sRNA_count; MatchedSeq2 = sRNA_seq; location2 = sRNAmatch_start.ToString();
                                    }
                                }
                            }

                            if (t11 == true)
                            {
                                if (sRNAmatch_start >= potential_tail_start && sRNAmatch_end <= potential_tail_end)
                                {
                                    if (sRNA_count > count3)
                                    {
                                        count3 = sRNA_count; MatchedSeq3 = sRNA_seq; location3 = sRNAmatch_start.ToString();
                                    }
                                }
                            }
                            if (t22 == true)
                            {
                                if (sRNAmatch_start >= potential_tail_start2 && sRNAmatch_end <= potential_tail_end2)
                                {
                                    if (sRNA_count > count4)
                                    {
                                        count4 = sRNA_count; MatchedSeq4 = sRNA_seq; location4 = sRNAmatch_start.ToString();
                                    }
                                }
                            }
                        }
                        sr21.Close();
                        if (MatchedSeq1.Length > 0 || MatchedSeq2.Length > 0 || MatchedSeq3.Length > 0 || MatchedSeq4.Length > 0)
                        {

                            if (MatchedSeq1.Length > 0 && count1 >= 1 && Is_Repeat(MatchedSeq1) == false)
                            {
                                sw1.WriteLine(id.Substring(1) + "\t" + MatchedSeq1 + "\t" + count1 + "\t" + location1 + "\t" + potential_front_start + "-" + potential_front_end + "\t" + RelateCutSite);
                            }
                            if (MatchedSeq2.Length > 0 && count2 >= 1 && Is_Repeat(MatchedSeq2) == false)
                            {
                                sw1.WriteLine(id.Substring(1) + "\t" + MatchedSeq2 + "\t" + count2 + "\t" + location2 + "\t" + potential_front_start2 + "-" + potential_front_end2 + "\t" + RelateCutSite);
                            }
                            if (MatchedSeq3.Length > 0 && count3 >= 1 && Is_Repeat(MatchedSeq3) == false)
                            {
                                sw1.WriteLine(id.Substring(1) + "\t" + MatchedSeq3 + "\t" + count3 + "\t" + location3 + "\t" + potential_tail_start + "-" + potential_tail_end + "\t" + RelateCutSite);
                            }
                            if (MatchedSeq4.Length > 0 && count4 >= 1 && Is_Repeat(MatchedSeq4) == false)
                            {
                                sw1.WriteLine(id.Substring(1) + "\t" + MatchedSeq4 + "\t" + count4 + "\t" + location4 + "\t" + potential_tail_start2 + "-" + potential_tail_end2 + "\t" + RelateCutSite);
                            }
                            sw1.WriteLine();
                        }
                    }
                }
            }
            sr1.Close();
            sw1.Close();
        }

        /// <summary>
        /// True when the read alternates at most two letters: every even index equals index 0 and
        /// every odd index equals index 1, so 'AUAUA' and 'AAAA' are repeats and 'AUAG' is not. A
        /// two-letter read is a repeat only if both letters match, and a read shorter than two
        /// never is.
        /// </summary>
        public bool Is_Repeat(string sRNA)
        {
            bool flag1 = true;
            if (!(sRNA.Length < 3))
            {
                for (int i = 2; i < sRNA.Length; i++)
                {
                    if (i % 2 == 0)
                    {
                        if (sRNA[i] != sRNA[0])
                        {
                            flag1 = false;
                            break;
                        }
                    }
                    else
                    {
                        if (sRNA[i] != sRNA[1])
                        {
                            flag1 = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (sRNA.Length == 2)
                {
                    if (sRNA[0] != sRNA[1])
                    {
                        flag1 = false;
                    }
                    else
                    {
                        flag1 = true;
                    }
                }
                else
                {
                    flag1 = false;
                }
            }
            return flag1;
        }


        #endregion

        //miRNA11 筛选最终的miRNA和miRNAstar 为mRNA预测准备数据
        #region
        public void screen_miRNA_with_miRNAstar()//计算符合siRNA的miRNA的miRNAstar
        {
            // Turns each candidate row into a duplex block when the partner strand has reads and a
            // duplex end lies near the cut site. The partner range comes from FindmiRNAstar on the
            // window's screened fold. Its count comes from exact matches, otherwise from the best
            // read starting within 3 bases of it. A row is kept if any of its four 1-based duplex
            // ends lies within 3 of the cut site.
            StreamWriter sw1 = new StreamWriter(miRNAcandidates_withStar_path);
            sw1.WriteLine("id\tsRNA_Count\tMatchStart-MatchEnd\tmiRNA*_count\tmiRNA*MatchStart-miRNA*MatchEnd\tRelativeCutSite");
            //plus转录本操作
            StreamReader sr1 = new StreamReader(miRNAcandidates_plus_Path);
            sr1.ReadLine();
            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine();
                if (line1.Trim().Length > 0)
                {
                    string[] inform = line1.Split('\t');
                    string id = inform[0];
                    string miRNA = inform[1];
                    string count = inform[2];
                    // The candidate start and the cut site were 0-based in the earlier steps and
                    // become 1-based here.
                    string miRNAsearchStart = (int.Parse(inform[3]) + 1).ToString();
                    string RelativeCutSite = (int.Parse(inform[5]) + 1).ToString();

                    string premiRNA = string.Empty;
                    string SecondStru = string.Empty;


                    // Fetches the window's T-form sequence and structure from the screened file by
                    // name.
                    search_premiRNA_SecondStru(id, "plus", ref premiRNA, ref SecondStru);

                    string miRNAstar = FindmiRNAstar(premiRNA, SecondStru, miRNA);

                    // The partner range is skipped when its start is negative, and when its end
                    // is negative ("--").
                    if (miRNAstar[0] != '-' && miRNAstar.Contains("--") == false)
                    {
                        int miRNAstarStart = int.Parse(miRNAstar.Split('-')[0]);
                        int miRNAstarEnd = int.Parse(miRNAstar.Split('-')[1]);

                        // The partner range must be ascending and end inside the sequence before
                        // the partner is cut out.
                        if (miRNAstarEnd > miRNAstarStart && miRNAstarEnd <= premiRNA.Length - 1)
                        {
                            string miRNAstarSeq = premiRNA.Substring(miRNAstarStart, miRNAstarEnd - miRNAstarStart + 1);

                            //找片段
                            string sRNA_match_dir = searchPath(id, sRNA_MatchResultFold_plus_path);

                            // The exact partner read is tried first; the nearby-start search runs
                            // only when no exact read has a positive count.
                            string miRNAstarSeq_count = Find_RNAstar_Count(miRNAstarSeq, sRNA_match_dir);
                            if (miRNAstarSeq_count=="-")
                            {
                                miRNAstarSeq_count = Find_RNAstar_iso_Count(miRNAstarSeq, sRNA_match_dir);
                            }

                            if (miRNAstarSeq_count != "-")
                            {
                                string miRNAMatchEnd = (int.Parse(miRNAsearchStart) + miRNA.Length - 1).ToString();
                                // The reported partner span is the 1-based position of the
                                // sequence that carried the count, found by IndexOf, so it can
                                // differ from the FindmiRNAstar range when a shifted read was
                                // picked.
                                string miRNAstarStart1 = premiRNA.IndexOf(miRNAstarSeq_count.Split('_')[0]) + 1 + "";
                                string miRNAstarEnd1 = "" + (int.Parse(miRNAstarStart1) + miRNAstarSeq_count.Split('_')[0].Length - 1);

                                int miRNASite1 = int.Parse(miRNAsearchStart);
                                int miRNASite2 = int.Parse(miRNAMatchEnd);
                                int miRNASite3 = int.Parse(miRNAstarStart1);
                                int miRNASite4 = int.Parse(miRNAstarEnd1);
                                int RelatiCutSite2 = int.Parse(RelativeCutSite);

                                // Example: cut site 41 with miRNA 20-40 gives |41 − 40| = 1 ≤ 3,
                                // so the block is kept even if the partner ends are far away.
                                if (Math.Abs(RelatiCutSite2 - miRNASite1) <= 3 || Math.Abs(RelatiCutSite2 - miRNASite2) <= 3 || Math.Abs(RelatiCutSite2 - miRNASite3) <= 3 || Math.Abs(RelatiCutSite2 - miRNASite4) <= 3)
                                {
                                    // Header columns: '>' plus window name, 'miRNA_count', miRNA
                                    // span, 'partner_count', partner span, cut site. The sequence,
                                    // the structure and a blank line follow.
                                    sw1.WriteLine(">" + id + "\t" + miRNA + "_" + count + "\t" + miRNAsearchStart + "-" + miRNAMatchEnd + "\t" + miRNAstarSeq_count + "\t" + miRNAstarStart1 + "-" + miRNAstarEnd1 + "\t" + RelativeCutSite);
                                    sw1.WriteLine(premiRNA);
                                    sw1.WriteLine(SecondStru);
                                    sw1.WriteLine();
                                }
                            }
                        }
                    }
                }
            }
            sr1.Close();

            //minus转录本操作
            StreamReader sr2 = new StreamReader(miRNAcandidates_minus_Path);
            // The minus candidates go through the same steps against the minus screened file and
            // match folder.
            sr2.ReadLine();
            while (!sr2.EndOfStream)
            {
                string line1 = sr2.ReadLine();
                if (line1.Trim().Length > 0)
                {
                    string[] inform = line1.Split('\t');
                    string id = inform[0];
                    string miRNA = inform[1];
                    string count = inform[2];
                    string miRNAsearchStart = (int.Parse(inform[3]) + 1).ToString();
                    string RelativeCutSite = (int.Parse(inform[5]) + 1).ToString();

                    string premiRNA = string.Empty;
                    string SecondStru = string.Empty;

                    search_premiRNA_SecondStru(id, "minus", ref premiRNA, ref SecondStru);
                    string miRNAstar = FindmiRNAstar(premiRNA, SecondStru, miRNA);
                    if (miRNAstar[0] != '-' && miRNAstar.Contains("--") == false)
                    {
                        int miRNAstarStart = int.Parse(miRNAstar.Split('-')[0]);
                        int miRNAstarEnd = int.Parse(miRNAstar.Split('-')[1]);

                        if (miRNAstarEnd > miRNAstarStart && miRNAstarEnd <= premiRNA.Length - 1)
                        {
                            string miRNAstarSeq = premiRNA.Substring(miRNAstarStart, miRNAstarEnd - miRNAstarStart + 1);
                            string sRNA_match_dir = searchPath(id, sRNA_MatchResultFold_minus_path);

                            string miRNAstarSeq_count = Find_RNAstar_Count(miRNAstarSeq, sRNA_match_dir);
                            if (miRNAstarSeq_count == "-")
                            {
                                miRNAstarSeq_count = Find_RNAstar_iso_Count(miRNAstarSeq, sRNA_match_dir);
                            }


                            if (miRNAstarSeq_count != "-")
                            {
                                string miRNAMatchEnd = (int.Parse(miRNAsearchStart) + miRNA.Length - 1).ToString();
                                string miRNAstarStart1 = premiRNA.IndexOf(miRNAstarSeq_count.Split('_')[0]) + 1 + "";
                                string miRNAstarEnd1 = "" + (int.Parse(miRNAstarStart1) + miRNAstarSeq_count.Split('_')[0].Length - 1);

                                int miRNASite1 = int.Parse(miRNAsearchStart);
                                int miRNASite2 = int.Parse(miRNAMatchEnd);
                                int miRNASite3 = int.Parse(miRNAstarStart1);
                                int miRNASite4 = int.Parse(miRNAstarEnd1);


                                int RelatiCutSite2 = int.Parse(RelativeCutSite);



                                if (Math.Abs(RelatiCutSite2 - miRNASite1) <= 3 || Math.Abs(RelatiCutSite2 - miRNASite2) <= 3 || Math.Abs(RelatiCutSite2 - miRNASite3) <= 3 || Math.Abs(RelatiCutSite2 - miRNASite4) <= 3)
                                {
                                    sw1.WriteLine(">" + id + "\t" + miRNA + "_" + count + "\t" + miRNAsearchStart + "-" + miRNAMatchEnd + "\t" + miRNAstarSeq_count + "\t" + miRNAstarStart1 + "-" + miRNAstarEnd1 + "\t" + RelativeCutSite);
                                    sw1.WriteLine(premiRNA);
                                    sw1.WriteLine(SecondStru);
                                    sw1.WriteLine();
                                }

                            }
                        }
                    }
                }
            }
            sr2.Close();
            sw1.Close();
        }

        /// <summary>
        /// Returns 'sequence_maxcount' over rows whose read equals the partner exactly, or '-' when
        /// none has a positive count. The first four lines of the match file are skipped.
        /// </summary>
        private string Find_RNAstar_Count(string miRNAstar, string sRNAMatch_path)
        {
            double outCount = 0;
            StreamReader sr1 = new StreamReader(sRNAMatch_path);
            sr1.ReadLine();
            sr1.ReadLine();
            sr1.ReadLine();
            sr1.ReadLine();
            while (!sr1.EndOfStream)
            {
                string line1 = sr1.ReadLine().Trim();
                if (line1.Length > 0)
                {
                    string[] inform1 = line1.Split('\t');
                    string seq1 = inform1[1];
                    string count1 = inform1[2];
                    if (seq1 == miRNAstar)
                    {
                        if (double.Parse(count1) > outCount)
                        {
                            outCount = double.Parse(count1);
                        }
                    }
                }
            }
            sr1.Close();


            if (outCount > 0)
            {
                return (miRNAstar + "_" + outCount.ToString());
            }
            else
                return "-";

        }


        /// <summary>
        /// Finds the partner in the window sequence on the file's second line (0-based, or -1 when
        /// absent). Then picks the highest-count read whose 0-based start is within 3 of that
        /// position, whatever its length. Example: a partner at 45 accepts reads starting at 42 to
        /// 48, and ties keep the first. Returns 'read_count' or '-'.
        /// </summary>
        private string Find_RNAstar_iso_Count(string miRNAstar, string sRNAMatch_path)
        {
            double outCount = 0;
            string outSeq = string.Empty;
            StreamReader sr1 = new StreamReader(sRNAMatch_path);
            sr1.ReadLine();
            string line1 = sr1.ReadLine();
            int miRNAstar_start1 = line1.IndexOf(miRNAstar);

            sr1.ReadLine();
            sr1.ReadLine();
            while (!sr1.EndOfStream)
            {
                string line2 = sr1.ReadLine().Trim();
                if (line2.Length > 0)
                {
                    string[] inform1 = line2.Split('\t');
                    string seq1 = inform1[1];
                    string count1 = inform1[2];
                    int start2 = int.Parse(inform1[3]);
                    if (Math.Abs(start2 - miRNAstar_start1) <= 3)
                    {
                        if (double.Parse(count1) > outCount)
                        {
                            outCount = double.Parse(count1);
                            outSeq = seq1;
                        }
                    }
                }
            }
            sr1.Close();




            if (outCount > 0)
            {
                return (outSeq + "_" + outCount.ToString());
            }
            else
                return "-";

        }


        /// <summary>
        /// Scans the screened file for the first header that equals the id after its first
        /// character is removed, and returns the next two lines, with the sequence converted to T.
        /// Any strand value other than 'plus' reads the minus file, and the ref values are left
        /// untouched when no header matches.
        /// </summary>
        public void search_premiRNA_SecondStru(string id, string strand, ref string premiRNAcandidate, ref string SecondStru)
        {
            if (strand == "plus")
            {
                StreamReader sr1 = new StreamReader(SecondStru_plus_ScreenResult_path);
                while (!sr1.EndOfStream)
                {
                    string line1 = sr1.ReadLine();
                    if (line1.Contains(">"))
                    {
                        if (id == line1.Substring(1))
                        {
                            premiRNAcandidate = TUchange(sr1.ReadLine());
                            SecondStru = sr1.ReadLine();
                            break;
                        }
                    }
                }
                sr1.Close();
            }
            else
            {
                StreamReader sr1 = new StreamReader(SecondStru_minus_ScreenResult_path);
                while (!sr1.EndOfStream)
                {
                    string line1 = sr1.ReadLine();
                    if (line1.Contains(">"))
                    {
                        if (id == line1.Substring(1))
                        {
                            premiRNAcandidate = TUchange(sr1.ReadLine());
                            SecondStru = sr1.ReadLine();
                            break;
                        }
                    }
                }
                sr1.Close();
            }

        }

        #endregion

        //miRNA12 缩短premiRNA长度
        #region
        public void Shorten_premiRNA()
        {
            // Trims each duplex block to the stem holding the miRNA and rewrites every coordinate
            // relative to the trimmed precursor. The more abundant strand is first made the miRNA.
            // Its stem end is widened by up to 5 positions, moved to the nearest paired base, and
            // the other end is found by bracket balance. Precursors shorter than 39 bases are
            // dropped.
            StreamReader sr1 = new StreamReader(miRNAcandidates_withStar_path);
            StreamWriter sw1 = new StreamWriter(miRNA_FindResult_path);
            // The column header is copied through, so the output keeps the input's header line.
            string line1 = sr1.ReadLine();
            sw1.WriteLine(line1);
            while (!sr1.EndOfStream)
            {

                string line11 = sr1.ReadLine();
                if (line11.Contains(">"))
                {
                    string change1 = miRNA_miRNAstar_ChangePosition(line11);
                    string line21 = sr1.ReadLine();
                    string line22 = sr1.ReadLine();
                    string line23 = sr1.ReadLine();

                    string miRNA = change1.Split('\t')[1].Split('_')[0];
                    // The window sequence and the read are both in T form here, so IndexOf finds
                    // the miRNA at its first occurrence.
                    int miRNA_start = line21.IndexOf(miRNA);
                    int miRNA_length = miRNA.Length;
                    int miRNA_start_final = miRNA_start;
                    int miRNA_end_final = miRNA_start + miRNA_length - 1;

                    string miRNASecondStru = line22.Substring(miRNA_start, miRNA_length);

                    if (miRNASecondStru.Contains("("))
                    {
                        // 5' arm: walks left from the miRNA over '(' or '.' for at most 5
                        // positions, then forward to the first '(' so the precursor begins on a
                        // paired base. Example: with the miRNA at 20, dots at 15-17 and '(' at
                        // 18-19, the walk reaches 15 and then moves forward to 18.
                        for (int l1 = miRNA_start - 1; l1 >= 0; l1--)
                        {
                            if (line22[l1] == '(' || line22[l1] == '.')
                            {
                                if (miRNA_start - l1 <= 5)
                                {
                                    miRNA_start_final = l1;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                        for (int i = miRNA_start_final; i <= miRNA_start; i++)
                        {
                            if (line22[i] == '(')
                            {
                                miRNA_start_final = i;
                                break;
                            }
                        }


                        // The end is found by counting '(' from the new start through the miRNA
                        // end, then walking right. Further '(' add to that count and each ')' adds
                        // to a second count; the first ')' that makes the counts equal becomes the
                        // end.
                        int pairCount1 = 0;
                        for (int i = miRNA_start_final; i <= miRNA_end_final; i++)
                        {
                            if (line22[i] == '(')
                            {
                                pairCount1++;
                            }
                        }
                        int pairCount2 = 0;
                        for (int i = miRNA_end_final + 1; i < line22.Length; i++)
                        {
                            if (line22[i] == '(')
                            {
                                pairCount1++;
                            }
                            else if (line22[i] == ')')
                            {
                                pairCount2++;
                                if (pairCount1 == pairCount2)
                                {
                                    miRNA_end_final = i;
                                    break;
                                }
                            }
                        }

                        string premiRNA1 = line21.Substring(miRNA_start_final, miRNA_end_final - miRNA_start_final + 1);

                        // Precursors under 39 bases produce no output.
                        if (!(premiRNA1.Length < 39))
                        {
                            string structure1 = line22.Substring(miRNA_start_final, miRNA_end_final - miRNA_start_final + 1);

                            string[] inform = change1.Split('\t');
                            string name = inform[0];
                            string miRNAcount = inform[1];
                            string miRNAlocation = inform[2];
                            string miRNAstarcount = inform[3];
                            string miRNAstarlocation = inform[4];
                            string cutSites = inform[5];

                            // chromosome keeps the header's leading '>', so the rewritten header
                            // still starts with it.
                            string chromosome = name.Split('(')[0];
                            int chromosomeLoc1 = int.Parse(name.Split('(')[1].Split(')')[0].Split('-')[0]);
                            int chromosomeLoc2 = int.Parse(name.Split('(')[1].Split(')')[0].Split('-')[1]);

                            // Plus: the trimmed start is the window's first coordinate plus the
                            // 0-based trim offset. Example: window 960-1030, offset 12 and 55
                            // bases give 972-1026.
                            int chromosomeLoc1_final = chromosomeLoc1 + miRNA_start_final;
                            int chromosomeLoc2_final = chromosomeLoc1_final + premiRNA1.Trim().Length - 1;

                            string name_final = string.Empty;
                            // Minus: the header's first coordinate is the high end, so the trimmed
                            // high end is that minus the offset, and the low end follows from the
                            // length. '(1030-960)' with offset 12 and 55 bases gives '(1018-964)'.
                            // The old last two tokens (arm and site) follow the strand word.
                            if (name.Contains("minus"))
                            {
                                chromosomeLoc2_final = chromosomeLoc1 - miRNA_start_final;
                                chromosomeLoc1_final = chromosomeLoc2_final + 1 - (miRNA_end_final - miRNA_start_final + 1);
                                string[] temp1 = name.Split('_');
                                name_final = chromosome + "(" + chromosomeLoc2_final.ToString() + "-" + chromosomeLoc1_final.ToString() + ")_minus_" + temp1[temp1.Length - 2] + "_" + temp1[temp1.Length - 1];
                            }
                            else
                            {
                                string[] temp1 = name.Split('_');
                                name_final = chromosome + "(" + chromosomeLoc1_final.ToString() + "-" + chromosomeLoc2_final.ToString() + ")_plus_" + temp1[temp1.Length - 2] + "_" + temp1[temp1.Length - 1];
                            }

                            // Positions and the cut site shift by the trim offset: miRNA '20-40'
                            // with offset 12 becomes '8-28'.
                            int miRNA_loc1 = int.Parse(miRNAlocation.Split('-')[0]);
                            int miRNA_loc1_final = miRNA_loc1 - miRNA_start_final;
                            int miRNA_loc2 = int.Parse(miRNAlocation.Split('-')[1]);
                            int miRNA_loc2_final = miRNA_loc2 - miRNA_start_final;

                            int miRNAstar_loc1 = 0;
                            int miRNAstar_loc2 = 0;
                            string[] temp2 = miRNAstarlocation.Split('-');
                            miRNAstar_loc1 = int.Parse(temp2[0]);
                            miRNAstar_loc2 = int.Parse(temp2[1]);

                            int miRNAstar_loc1_final = miRNAstar_loc1 - miRNA_start_final;
                            int miRNAstar_loc2_final = miRNAstar_loc2 - miRNA_start_final;
                            int cutSites_final = int.Parse(cutSites) - miRNA_start_final;

                            // Sequences are written in U form; the counts after '_' are kept as
                            // they were.
                            string outputLine = name_final + "\t" + UTchange(miRNAcount.Split('_')[0]) + "_" + miRNAcount.Split('_')[1] + "\t" + miRNA_loc1_final + "-" + miRNA_loc2_final + "\t"
                                + UTchange(miRNAstarcount.Split('_')[0]) + "_" + miRNAstarcount.Split('_')[1] + "\t" + miRNAstar_loc1_final + "-" + miRNAstar_loc2_final + "\t" + cutSites_final;

                            sw1.WriteLine(outputLine);
                            sw1.WriteLine(UTchange(premiRNA1));
                            sw1.WriteLine(structure1);

                            // Marker line: spaces up to the miRNA's first index in the trimmed
                            // precursor, then one '-' per miRNA base, for example 7 spaces and 21
                            // dashes.
                            int start = premiRNA1.IndexOf(miRNAcount.Split('_')[0]);
                            string prefix = string.Empty;
                            for (int i = 0; i < start; i++)
                            {
                                prefix = prefix + " ";
                            }
                            for (int i = start; i < start + miRNAcount.Split('_')[0].Length; i++)
                            {
                                prefix = prefix + "-";
                            }

                            sw1.WriteLine(prefix);
                            sw1.WriteLine();
                        }
                    }
                    else
                    {
                        // 3' arm: the same trimming mirrored. Walks right over ')' or '.' for at
                        // most 5 positions, moves back to the last ')', then finds the start by
                        // bracket balance walking left.
                        int miRNA_end = miRNA_end_final;
                        for (int i = miRNA_end_final + 1; i < line22.Length; i++)
                        {
                            if (line22[i] == ')' || line22[i] == '.')
                            {
                                if ((miRNA_end_final - miRNA_end + 1) <= 5)
                                {
                                    miRNA_end_final = i;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                        for (int i = miRNA_end_final; i >= miRNA_end; i--)
                        {
                            if (line22[i] == ')')
                            {
                                miRNA_end_final = i;
                                break;
                            }
                        }

                        int pairCount1 = 0;
                        for (int i = miRNA_start_final; i <= miRNA_end_final; i++)
                        {
                            if (line22[i] == ')')
                            {
                                pairCount1++;
                            }
                        }
                        int pairCount2 = 0;
                        // Walking left, further ')' add to the first count and each '(' adds to
                        // the second; the first '(' that balances them becomes the start.
                        for (int i = miRNA_start_final - 1; i >= 0; i--)
                        {
                            if (line22[i] == ')')
                            {
                                pairCount1++;
                            }
                            else if (line22[i] == '(')
                            {
                                pairCount2++;
                                if (pairCount1 == pairCount2)
                                {
                                    miRNA_start_final = i;
                                    break;
                                }
                            }
                        }

                        string premiRNA1 = line21.Substring(miRNA_start_final, miRNA_end_final - miRNA_start_final + 1);

                        if (!(premiRNA1.Length < 39))
                        {
                            string structure1 = line22.Substring(miRNA_start_final, miRNA_end_final - miRNA_start_final + 1);

                            string[] inform = change1.Split('\t');
                            string name = inform[0];
                            string miRNAcount = inform[1];
                            string miRNAlocation = inform[2];
                            string miRNAstarcount = inform[3];
                            string miRNAstarlocation = inform[4];
                            string cutSites = inform[5];

                            string chromosome = name.Split('(')[0];

                            int chromosomeLoc1 = int.Parse(name.Split('(')[1].Split(')')[0].Split('-')[0]);
                            int chromosomeLoc2 = int.Parse(name.Split('(')[1].Split(')')[0].Split('-')[1]);

                            int chromosomeLoc1_final = chromosomeLoc1 + miRNA_start_final;
                            int chromosomeLoc2_final = chromosomeLoc1_final + premiRNA1.Trim().Length - 1;


                            string name_final = string.Empty;
                            if (name.Contains("minus"))
                            {
                                chromosomeLoc2_final = chromosomeLoc1 - miRNA_start_final;
                                chromosomeLoc1_final = chromosomeLoc2_final + 1 - (miRNA_end_final - miRNA_start_final + 1);
                                string[] temp1 = name.Split('_');
                                name_final = chromosome + "(" + chromosomeLoc2_final.ToString() + "-" + chromosomeLoc1_final.ToString() + ")_minus_" + temp1[temp1.Length - 2] + "_" + temp1[temp1.Length - 1];
                            }
                            else
                            {
                                string[] temp1 = name.Split('_');
                                name_final = chromosome + "(" + chromosomeLoc1_final.ToString() + "-" + chromosomeLoc2_final.ToString() + ")_plus_" + temp1[temp1.Length - 2] + "_" + temp1[temp1.Length - 1];
                            }




                            int miRNA_loc1 = int.Parse(miRNAlocation.Split('-')[0]);
                            int miRNA_loc1_final = miRNA_loc1 - miRNA_start_final;
                            int miRNA_loc2 = int.Parse(miRNAlocation.Split('-')[1]);
                            int miRNA_loc2_final = miRNA_loc2 - miRNA_start_final;

                            int miRNAstar_loc1 = 0;
                            int miRNAstar_loc2 = 0;
                            string[] temp2 = miRNAstarlocation.Split('-');
                            miRNAstar_loc1 = int.Parse(temp2[0]);
                            miRNAstar_loc2 = int.Parse(temp2[1]);

                            int miRNAstar_loc1_final = miRNAstar_loc1 - miRNA_start_final;
                            // On this arm, partner positions that fall below 0 after the shift are
                            // written as 0.
                            if (miRNAstar_loc1_final < 0) { miRNAstar_loc1_final = 0; }
                            int miRNAstar_loc2_final = miRNAstar_loc2 - miRNA_start_final;
                            if (miRNAstar_loc2_final < 0) { miRNAstar_loc2_final = 0; }

                            int cutSites_final = int.Parse(cutSites) - miRNA_start_final;

                            string outputLine = name_final + "\t" + UTchange(miRNAcount.Split('_')[0]) + "_" + miRNAcount.Split('_')[1] + "\t" + miRNA_loc1_final + "-" + miRNA_loc2_final + "\t"
                                + UTchange(miRNAstarcount.Split('_')[0]) + "_" + miRNAstarcount.Split('_')[1] + "\t" + miRNAstar_loc1_final + "-" + miRNAstar_loc2_final + "\t" + cutSites_final;

                            sw1.WriteLine(outputLine);
                            sw1.WriteLine(UTchange(premiRNA1));
                            sw1.WriteLine(structure1);

                            int start = premiRNA1.IndexOf(miRNAcount.Split('_')[0]);
                            string prefix = string.Empty;
                            for (int i = 0; i < start; i++)
                            {
                                prefix = prefix + " ";
                            }
                            for (int i = start; i < start + miRNAcount.Split('_')[0].Length; i++)
                            {
                                prefix = prefix + "-";
                            }

                            sw1.WriteLine(prefix);
                            sw1.WriteLine();

                        }

                    }

                }
            }
            sr1.Close();
            sw1.Close();
        }

        // change the premiRNA ID <miRNA> * <miRNA>
        public string miRNA_miRNAstar_ChangePosition(string line1)
        {
            // Swaps columns 1-2 with 3-4 when the partner's count is strictly higher, so the more
            // abundant strand is reported as the miRNA; equal counts keep the order. Example:
            // 'SEQ_5' with partner 'SEQ2_9' is swapped. Only the first six columns are kept.
            string output = string.Empty;
            string[] inform1 = line1.Split('\t');
            double count11 = double.Parse(inform1[1].Split('_')[1]);
            double count22 = double.Parse(inform1[3].Split('_')[1]);

            if (count22 > count11)
            {
                output = inform1[0] + "\t" + inform1[3] + "\t" + inform1[4] + "\t" + inform1[1] + "\t" + inform1[2] + "\t" + inform1[5];
            }
            else
            {
                output = line1;
            }
            return output;
        }
        #endregion
    }
}
