/*
 * Records a newborn linked to a visit. Its weight is a decimal with the unit given as free text in
 * PoidsUnite, not as an int unit id as in the vital-sign models.
 */
using System;

namespace DorroVio.Model
{
    public class NouveauNe
    {
        public long Id { get; set; }
        public long IdVisite { get; set; }
        public DateTime? Date { get; set; }
        public int? Naissance { get; set; }
        public string Sexe { get; set; }
        public decimal? Poids { get; set; }
        public string PoidsUnite { get; set; }
        public string APGAR { get; set; }
        public bool? EtatGeneral { get; set; }
        public string Createdby { get; set; }
    }
}
