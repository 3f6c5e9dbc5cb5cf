/*
 * Patient identity and residence data, keyed by string codes rather than a numeric Id.
 * DateNaissance and the int ids are not nullable, so an unset value reads as DateTime.MinValue or
 * 0. VIHPlus and StatutVIH_ID are stored independently of each other.
 */
using System;

namespace DorroVio.Model
{
   public class PatientSFE
    {
        public string CodeMaternite { get; set; }
        public string EMR_ID { get; set; }
        public string CodeST { get; set; }
        public string Nom { get; set; }
        public string Prenom { get; set; }
        public DateTime DateNaissance { get; set; }
        public string Sexe { get; set; }
        public string Telephone { get; set; }
        public int StatutMarital_ID { get; set; }
        public int StatutVIH_ID { get; set; }
        public string Occupation { get; set; }
        public bool VIHPlus { get; set; }
        public int Site_Id { get; set; }
        public int CommuneResidence_Id  { get; set; }
        public string Adresse { get; set; }
        public string Createdby { get; set; }

    }
}
