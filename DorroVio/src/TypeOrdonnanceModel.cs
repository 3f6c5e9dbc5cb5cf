/*
 * Holds an integer ID and a text label, set through the two-value constructor or the property
 * setters. No member makes a database call.
 */
namespace DorroVio
{
    public class TypeOrdonnanceModel
    {
        #region Variables

        private int _ID;
        private string _Libelle;

        #endregion Variables

        #region "Constructeurs"

        public TypeOrdonnanceModel(int ID, string Libelle)
        {
            _ID = ID;
            _Libelle = Libelle;
        }

        public TypeOrdonnanceModel(int ID)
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

        #endregion Methodes
    }
}
