/*
 * Plain data holder for a visit's EMR identifier, type and status codes, visit date and creator,
 * with no logic of its own.
 */
using System;

namespace DorroVio.Model.SFE
{
    public class VisiteSFE
    {
        public string EMR_ID { get; set; }
        public int TypeVisiteID { get; set; }
        public int StatutVisiteID { get; set; }
        public DateTime DateVisite { get; set; }
        public string CreerPar { get; set; }

        public VisiteSFE()
        {

        }

    }
}
