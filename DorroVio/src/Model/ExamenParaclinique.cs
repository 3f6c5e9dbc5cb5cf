/*
 * Records the examinations of one visit. Most tests come as a trio: a nullable flag for the test,
 * a date and a result. No rule links the three, so a result can exist without its flag or date.
 * Result types differ by test. ResultatHemogramme, ResultatGlycemie, ResultatCRP and
 * ResultatAutreExamen are free text. The malaria, urine, vaginal smear, RPR, radiography and
 * echography results are nullable bools. ResultatGrossesse, ResultatVIH and ResultatSicklingTest
 * are coded ints.
 */
using System;

namespace DorroVio.Model
{
    public class ExamenParaclinique
    {
        public long Id { get; set; }
        public long IdVisite { get; set; }
        public bool? Hemogramme { get; set; }
        public bool? MalariaTest { get; set; }
        public bool? Glycemie { get; set; }
        public bool? Urines { get; set; }
        public bool? CRP { get; set; }
        public bool? FrottisVaginal { get; set; }
        public bool? TestGrossesse { get; set; }
        public bool? RPR { get; set; }
        public bool? VIH { get; set; }
        public bool? SicklingTest { get; set; }
        public bool? Radiographie { get; set; }
        public bool? Echographie { get; set; }
        public DateTime? DateHemogramme { get; set; }
        public string ResultatHemogramme { get; set; }
        public DateTime? DateMalaria { get; set; }
        public bool? ResultatMalaria { get; set; }
        public DateTime? DateGlycemie { get; set; }
        public string ResultatGlycemie { get; set; }
        /// <summary>
        /// Rhesus stands alone as a coded int, with no flag or date of its own.
        /// </summary>
        public int? Rhesus { get; set; }
        public DateTime? DateUrines { get; set; }
        public bool? ResultatUrines { get; set; }
        public DateTime? DateCRP { get; set; }
        public string ResultatCRP { get; set; }
        public DateTime? DateFrottisVaginal { get; set; }
        public bool? ResultatFrottisVaginal { get; set; }
        public DateTime? DateGrossesse { get; set; }
        public int? ResultatGrossesse { get; set; }
        public DateTime? DateRPR { get; set; }
        public bool? ResultatRPR { get; set; }
        public DateTime? DateVIH { get; set; }
        public int? ResultatVIH { get; set; }
        public DateTime? DateSicklingTest { get; set; }
        public int? ResultatSicklingTest { get; set; }
        public DateTime? DateRadiographie { get; set; }
        public bool? ResultatRadiographie { get; set; }
        public DateTime? DateEchographie { get; set; }
        public bool? ResultatEchographie { get; set; }
        public DateTime? DateAutreExamen { get; set; }
        public string ResultatAutreExamen { get; set; }
        public string AutreExamen { get; set; }
        public string Remarque { get; set; }
        public string Createdby { get; set; }
    }
}
