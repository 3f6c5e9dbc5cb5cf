/*
 * Plain data record of a delivery linked to a visit through IdVisite; its nullable members may
 * stay unset.
 */
using System;

namespace DorroVio.Model
{
   public class Accouchement
    {
        public long Id { get; set; }
        public long IdVisite { get; set; }
        public DateTime? Date { get; set; }
        public int? Lieu { get; set; }
        public int? Type { get; set; }
        public string Createdby { get; set; }
    }
}
