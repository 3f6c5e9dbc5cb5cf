/*
 * Reference working state with ID and Libelle, loaded by id or listed in full through
 * GlogalConfig.ConnectionCentral.
 */
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class Ref_EtatFonctionnementModel
    {
        private int _id;
        private string _libelle ;

        public Ref_EtatFonctionnementModel()
        {

        }

        /// <summary>
        /// An ID with no match leaves ID at 0 and Libelle null.
        /// </summary>
        public Ref_EtatFonctionnementModel(int ID)
        {
            Read(ID);
        }


        public int ID
        {

            get { return _id; }
            set { _id = value; }
        }

        public string Libelle
        {

            get { return _libelle; }
            set { _libelle = value; }
        }
       
       
        /// <summary>
        /// Copies ID and Libelle from the found record; a null result changes nothing.
        /// </summary>
        public void Read(int ID)
        {

            Ref_EtatFonctionnementModel etat = GlogalConfig.ConnectionCentral.SearchEtatFonctionnementById(ID);
            if (etat != null)
            {
                _id = etat.ID;
                _libelle = etat.Libelle;
               


            }


        }

        /// <summary>
        /// Returns all states from SearchAllEtatFonctionnement, queried on each call.
        /// </summary>
        public static List<Ref_EtatFonctionnementModel> ListAllEtatFonctionnement()
        {
            return GlogalConfig.ConnectionCentral.SearchAllEtatFonctionnement();
        }

       
    }
}
