/*
 * Holds one result record as public string fields with no methods or checks, so callers fill and
 * read every field directly.
 */
using System;

namespace pipeline_for_miRNA_identification
{
    public class miRNA_Result_Class
    {
        public String PremiRNA;
        public String SecondStruc;

        public String line;
        public String Chromosome;
        public String PremiRNA_location;
        public String Strand;
        public String Absolute_Cut;
        public String miRNA_seq;
        /// <summary>
        /// Counts are stored as text, so callers must parse them before sorting or summing.
        /// </summary>
        public String miRNA_count;
        public String miRNA_Location;
        public String miRNAstar_seq;
        public String miRNAstar_count;
        public String miRNAstar_Location;
        public String Relative_cut;
        public String miRNA_annotation;
        public String miRNAstar_annotation;
    }
}
