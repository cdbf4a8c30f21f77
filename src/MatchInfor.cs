using System;

namespace pipeline_for_miRNA_identification
{
    /// <summary>
    /// One read hit on a precursor in sRNA_Match_PremiRNA; MatchSite is 0-based.
    /// </summary>
    public class MatchInfor
    {
        public String HTS_GSM;
        public String HTS_Seq;
        public String HTS_Count;
        public int MatchSite;
    }
}
