/*
 * Holds a person's ID, first and last name, telephone and sex. The values are set through the
 * five-value constructor or through the property setters.
 */
namespace DorroVio
{
    public class PersonneModel
    {
        #region Variables

        private long _ID;
        private string _Nom;
        private string _Prenom;
        private string _Telephone;
        private string _Sexe;

        #endregion Variables

        #region Constructeurs

        public PersonneModel(long ID, string Nom, string Prenom, string Telephone, string Sexe)
        {
            _ID = ID;
            _Nom = Nom;
            _Prenom = Prenom;
            _Telephone = Telephone;
            _Sexe = Sexe;
        }

        public PersonneModel(long ID)
        {
            Read(ID);
        }

        public PersonneModel() { }

        #endregion Constructeurs

        #region Proprietes

        public long ID { get => _ID; set => _ID = value; }
        public string Nom { get => _Nom; set => _Nom = value; }
        public string Prenom { get => _Prenom; set => _Prenom = value; }
        public string Telephone { get => _Telephone; set => _Telephone = value; }
        /// <summary>
        /// Built on each read as Prenom, a space, then Nom. For example, "Ana" and "Lima" give "Ana
        /// Lima", and a null Nom gives "Ana ".
        /// </summary>
        public string NomComplet { get => _Prenom + " " + Nom; }
        public string Sexe { get => _Sexe; set => _Sexe = value; }

        #endregion Proprietes

        #region Methodes

        public void Read(long ID)
        {
        }

        #endregion Methodes
    }
}
