using System;
using System.Collections.Generic;

namespace pipeline_for_miRNA_identification
{
    /// <summary>
    /// All read hits on one precursor in sRNA_Match_PremiRNA.
    /// </summary>
    public class MatchResult
    {
        public String Intron_Name;
        public String Intron_seq;
        public List<MatchInfor> MatchList = new List<MatchInfor>();
    }
}
