/*
 * Family-planning use recorded at a visit: a start date, a stop date and one nullable flag per
 * method. The flags are independent, so several can be true at once, and nothing checks that
 * DateArret comes after DateDebut.
 */
using System;

namespace DorroVio.Model
{
    public class PlanificationFamiliale
    {
        public long Id { get; set; }
        public long IdVisite { get; set; }
        public DateTime? DateDebut { get; set; }
        public DateTime? DateArret { get; set; }
        public bool? UtilisationCourante { get; set; }
        public bool?Condom { get; set; }
        public bool? TabletteVaginale { get; set; }
        public bool? Sterilet { get; set; }
        public bool? Comprime { get; set; }
        public bool? Implant { get; set; }
        public bool? Norplan { get; set; }
        public bool? LigatureTrompes { get; set; }
        public bool? DMPA { get; set; }
        public bool? AutrePF { get; set; }
        public string Createdby { get; set; }

    }
}
