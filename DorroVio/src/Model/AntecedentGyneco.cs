/*
 * Plain data record of gynecological and obstetric history for one visit, linked by IdVisite.
 * Every member except Id, IdVisite and the strings is nullable, so a value left unset stays null
 * instead of 0 or false, and a caller can tell an unanswered item from a negative answer.
 */
using System;

namespace DorroVio.Model
{
   public class AntecedentGyneco
    {
        public long Id { get; set; }
        public long IdVisite { get; set; }
        public int? AgeMenarche { get; set; }
        public int? DureeRegles { get; set; }
        public int? DureeCycle { get; set; }
        public int? AgePRS { get; set; }
        public bool? Dysmenorrhee { get; set; }
        public int? TypeDysmenorrhee { get; set; }
        public int? G { get; set; }
        public int? P { get; set; }
        public int? A { get; set; }
        public int? EV { get; set; }
        public int? GG { get; set; }
        public bool? HemorragieGrossesse { get; set; }
        public bool? DiabeteGestationnel { get; set; }
        public bool? RetentionPlacentaire { get; set; }
        public int? NbreCesarienne { get; set; }
        public DateTime? DateDernierAccouchement { get; set; }
        public DateTime? DateDernierDepistageCol { get; set; }
        public int? MethodeDepistageCol { get; set; }
        public bool? PalpationMensuelleSeins { get; set; }
        public bool? Mammographie { get; set; }
        public bool? PlanificationFamiliale { get; set; }
        /// <summary>
        /// From ACV to VIH, each history item is a nullable flag with three possible states: true,
        /// false and null.
        /// </summary>
        public bool? ACV { get; set; }
        public bool? Allergies { get; set; }
        public bool? AnemieFalciforme { get; set; }
        public bool? Asthme { get; set; }
        public bool? Cancer { get; set; }
        public bool? Cardiopathie { get; set; }
        public bool? ChirurgieTrauma { get; set; }
        public bool? Diabete { get; set; }
        public bool? Epilepsie { get; set; }
        public bool? HTA { get; set; }
        public bool? IST { get; set; }
        public bool? PartenaireVIHPlus { get; set; }
        public bool? TroublesPsychiatriques { get; set; }
        public bool? Tuberculose { get; set; }
        public bool? VIH { get; set; }
        /// <summary>
        /// The blood group is kept as an integer code, with Rhesus as a separate nullable flag.
        /// </summary>
        public int? GroupSanguin { get; set; }
        public bool? Rhesus { get; set; }
        public string Remarque { get; set; }
        public string Createdby { get; set; }
    }
}
