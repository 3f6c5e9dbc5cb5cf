/*
 * Holds one visit's clinical evaluation: nullable dates and counts, symptom and position flags,
 * and free-text notes. Nothing here derives DateProbableAccouchement or SA from DDR, so each value
 * is stored as given.
 */
using System;

namespace DorroVio.Model
{
    public class Evaluation
    {
        public long Id { get; set; }
        /// <summary>
        /// The visit key is spelled IdVisiste here, not IdVisite as in the other visit-linked
        /// models.
        /// </summary>
        public long IdVisiste { get; set; }
        public DateTime? DDR { get; set; }
        public int? SA { get; set; }
        public DateTime? DateProbableAccouchement { get; set; }
        public bool? FacteurRisque { get; set; }
        public bool? DouleursAbodominales { get; set; }
        public bool? Metrorragies { get; set; }
        public bool? Dysurie { get; set; }
        public bool? TroublesVisuels { get; set; }
        public bool? Vertiges { get; set; }
        public bool? DiminutionMouvementsFœtaux { get; set; }
        public string AutresEvaluation { get; set; }
        public double? RCF { get; set; }
        public double? HU { get; set; }
        public int? Oedèmes { get; set; }
        public int? ContractionsUterines { get; set; }
        /// <summary>
        /// Cephalique, Siege and Tranversale are separate flags, and nothing stops more than one of
        /// them being true.
        /// </summary>
        public bool? Cephalique { get; set; }
        public bool? Siege { get; set; }
        public bool? Tranversale{ get; set; }
        public bool? Bassin { get; set; }
        public string Remarque { get; set; }
        public string Createdby { get; set; }

    }
}
