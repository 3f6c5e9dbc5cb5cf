/*
 * Vaccination record for a visit. HepatiteB, TetanosTexoid and RR each have a coded int and up to
 * three dose dates. A free-text AutreVaccin has three dates of its own. Nothing checks that the
 * dates are in order or match the code.
 */
using System;

namespace DorroVio.Model
{
    public class Vaccin
    {
        public long Id { get; set; }
        public long IdVisite { get; set; }
        public int? HepatiteB{ get; set; }
        public DateTime? DateRecuHepatiteB1 { get; set; }
        public DateTime? DateRecuHepatiteB2 { get; set; }
        public DateTime? DateRecuHepatiteB3 { get; set; }
        public int? TetanosTexoid { get; set; }
        public DateTime? DateRecuTetanosTexoid1 { get; set; }
        public DateTime? DateRecuTetanosTexoid2 { get; set; }
        public DateTime? DateRecuTetanosTexoid3 { get; set; }
        public int? RR { get; set; }
        public DateTime? DateRecuRR1 { get; set; }
        public DateTime? DateRecuRR2 { get; set; }
        public DateTime? DateRecuRR3 { get; set; }
        public string AutreVaccin { get; set; }
        public DateTime? DateRecuAutreVaccin1 { get; set; }
        public DateTime? DateRecuAutreVaccin2 { get; set; }
        public DateTime? DateRecuAutreVaccin3 { get; set; }
        public string Createdby { get; set; }

    }
}
