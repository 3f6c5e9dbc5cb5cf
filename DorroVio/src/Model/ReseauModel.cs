/*
 * Plain data record of a network: its id, name and audit fields, with nullable creation and change
 * times.
 */
using System;

namespace DorroVio.Model
{
   public class ReseauModel
    {
        public long ID_RESEAU { get; set; }
        public string NOMRESEAU { get; set; }
        public DateTime? DATECREATED { get; set; }
        public string CREATEDBY { get; set; }
        public DateTime? DATEMODIF { get; set; }
        public string MODIFBY { get; set; }
    }
}
