using System;

namespace pipeline_for_miRNA_identification
{
    /// <summary>
    /// One PARE row of a dataset in PARE_CutSite_Prediction. It orders by Count, so Sort() and
    /// then Reverse() put the highest counts first.
    /// </summary>
    public class HTS_Infor : IComparable<HTS_Infor>
    {
        public double Count;
        public string Cutsite;
        public int mRNA_Length;

        public int CompareTo(HTS_Infor other)
        {
            return Count.CompareTo(other.Count);
        }
    }
}
