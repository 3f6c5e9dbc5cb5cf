/*
 * Holds one medication category, either built from given values or loaded by id through
 * GlogalConfig.ConnectionCentral; ListCategorieMedicament returns the full list from the same
 * source.
 */
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class CategorieMedicamentModel
    {
        private int _id;
        private string _nomCategorie;
        public CategorieMedicamentModel()
        {

        }

        /// <summary>
        /// Reads from the store; when no category matches, ID stays 0 and NomCategorie stays null.
        /// </summary>
        public CategorieMedicamentModel(int ID)
        {
            Read(ID);
        }

        /// <summary>
        /// Sets both fields directly, without any lookup.
        /// </summary>
        public CategorieMedicamentModel(int ID, string NomCategorie)
        {
            _id = ID;
            _nomCategorie = NomCategorie;
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string NomCategorie
        {
            get { return _nomCategorie; }
            set { _nomCategorie = value; }
        }

        /// <summary>
        /// Overwrites both fields only when a match is found, so a failed lookup leaves the
        /// existing values.
        /// </summary>
        public void Read(int ID)
        {
            CategorieMedicamentModel categorie = GlogalConfig.ConnectionCentral.SearchCategorieMedicamentById(ID);
            if (categorie != null)
            {
                _id = categorie.ID;
                _nomCategorie = categorie.NomCategorie;
            }
        }

        public static List<CategorieMedicamentModel> ListCategorieMedicament()
        {

            return GlogalConfig.ConnectionCentral.ListALLCategorieMedicament();
        }
    }
}
