/*
 * Plain data record of a visit's obstetric details with audit fields; unlike ObstetriqueModel, its
 * dates and SuiviPrenatal are nullable, so unset values stay null rather than DateTime.MinValue or
 * false.
 */
using System;

namespace DorroVio.Model
{
   public class Obstetrique
    {
        public long Id { get; set; }
        public int Grossesse { get; set; }
        public DateTime? DatePremiereRegle { get; set; }
        public DateTime?  DateDerniereRegle { get; set; }
        public DateTime?  DateDerniereVisite { get; set; }
        public bool? SuiviPrenatal { get; set; }
        public long VisiteId { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? DateCreated { get; set; }
        public string ModifBy { get; set; }
        public DateTime? DateModify { get; set; }
    }
}
