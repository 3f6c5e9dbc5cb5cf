/*
 * Pairs an integer ID with a label, set through the two-value constructor or the setters. Only the
 * static list reaches a database, through GlogalConfig.ConnectionCentral.
 */
using System.Collections.Generic;

namespace DorroVio
{
    public class TypeDORVEFENModel
    {
        #region Variables

        private int _ID;
        private string _Libelle;

        #endregion Variables

        #region "Constructeurs"

        public TypeDORVEFENModel(int ID, string Libelle)
        {
            _ID = ID;
            _Libelle = Libelle;
        }

        public TypeDORVEFENModel(int ID)
        {
            Read(ID);
        }

        #endregion "Constructeurs"

        #region Proprietes

        public int ID { get => _ID; set => _ID = value; }
        public string Libelle { get => _Libelle; set => _Libelle = value; }

        #endregion Proprietes

        #region Methodes

        public void Read(int ID)
        {
        }

        /// <summary>
        /// Static, so the full list is available without an instance.
        /// </summary>
        public static List<TypeDORVEFENModel> ListALLTypeDORVEFEN()
        {
            return GlogalConfig.ConnectionCentral.ListALLTypeDORVEFEN();
        }

        #endregion Methodes
    }
}
