/*
 * Records the outcome of one visit's diagnosis as a flat row of named conditions plus free text
 * for anything not listed. Each condition is a nullable flag, so null means the condition was not
 * recorded, which is kept apart from an explicit false.
 */
namespace DorroVio.Model
{
    public class Diagnostic
    {
        public long Id { get; set; }
        /// <summary>
        /// Visit key. As a plain long it reads 0 until set, and nothing here checks that the visit
        /// exists.
        /// </summary>
        public long IdVisite { get; set; }
        public bool? Avotement { get; set; }
        public bool? Anemie { get; set; }
        public bool? Cardiopathie { get; set; }
        public bool? Diabete { get; set; }
        public bool? DiabetePlusGrossesse { get; set; }
        public bool? Eclampsie { get; set; }
        public bool? FibromeUterin { get; set; }
        public bool? GrosssesseEctopique { get; set; }
        public bool? GrossesseIntraUterine { get; set; }
        public bool? Hemorragie3eTrimetre { get; set; }
        public bool? HTAPlusGrossesse { get; set; }
        public bool? HyperemeseGravidique { get; set; }
        public bool? InfectionGenitoUrinaire { get; set; }
        public bool? IST { get; set; }
        public bool? KysteOvaire { get; set; }
        public bool? LesionCervicale { get; set; }
        public bool? MaladieInflamatoirePelienne { get; set; }
        public bool? Malaria { get; set; }
        public bool? MeneaceAccPremature { get; set; }
        public bool? MortFoetale { get; set; }
        public bool? PreEclampsie { get; set; }
        public bool? RupturePrematureeMembrane { get; set; }
        public bool?SaignementUterinAnormal { get; set; }
        public bool? Tuberculose { get; set; }
        public bool? VIH { get; set; }
        public bool? VulvoVaginite { get; set; }
        /// <summary>
        /// Free-text catch-all. No rule ties it to the flags above.
        /// </summary>
        public string AutreDiagnostique { get; set; }
        public string Createdby { get; set; }


}
}
