/*
 * Plans made at a visit. Accouchement, AllaitementSein, PrEP, ARV and VisiteDomiciliaire are coded
 * ints, and most are paired with a site id or an enrolment date. Nothing requires that date or
 * site to be filled when its code is set.
 */
using System;

namespace DorroVio.Model
{
    public class Planification
    {
        public long Id { get; set; }
        public long IdVisite { get; set; }
        public int? Accouchement { get; set; }
        public int? IdSiteAccouchement { get; set; }
        public int? AllaitementSein { get; set; }
        public int? PrEP { get; set; }
        public DateTime? DateEnrolementPrEP { get; set; }
        public int? ARV { get; set; }
        public DateTime? DateEnrolementARV { get; set; }
        public int? VisiteDomiciliaire { get; set; }
        public int? IdSiteVisiteDomiciliaire { get; set; }
        public DateTime? DateProchaineVisite { get; set; }       
        public string MedicamentPrescrit { get; set; }
        public string Createdby { get; set; }
    }
}
