using DorroVio.Model;
using System.Collections.Generic;

namespace DorroVio
{
    /// <summary>
    /// Medicine with its category and dosage.
    /// </summary>
    public class MedicamentModel
    {
        #region PROPRIETES
        /// ID en base de données
        private int _ID;
        /// Nom
        private string _Nom;
        /// Nom Abrégé
        private string _NomAbrege;
        /// catégorie en base de données
        private int _idCategorie;
        /// Catégorie
        private CategorieMedicamentModel _Categorie;
        /// DOSAGE
        private string _Dosage;

        #endregion
        /// <summary>
        /// Categorie_Id is stored as an ID; the Categorie object is loaded lazily on the first get.
        /// </summary>
        public MedicamentModel(int ID, string Nom, string NomAbrege, int Categorie_Id, string Dosage)
        {
            _ID = ID;
            _Nom = Nom;
            _NomAbrege = NomAbrege;
            _idCategorie = Categorie_Id;
            _Dosage = Dosage;
        }
        /// <summary>
        /// constructeur avec chargement de l'éléments à partir de son ID
        /// </summary>
        public MedicamentModel(int ID)
        {
            Read(ID);
        }

        public MedicamentModel(){}

        #region ACCESSEURS
        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }
        public string Nom
        {
            get
            {
                return _Nom;
            }
            set
            {
                _Nom = value;
            }
        }
        public string NomAbrege
        {
            get
            {
                return _NomAbrege;
            }
            set
            {
                _NomAbrege = value;
            }
        }
        public int Categorie_Id
        {
            get
            {
                return _idCategorie;
            }
            set
            {
                _idCategorie = value;
            }
        }
        /// <summary>
        /// Permet de retourner l'objet catégorie sans passer par les methodes de recherche
        /// </summary>
        public CategorieMedicamentModel Categorie
        {
            get
            {
                //en cas de doule, on recharge l'objet à partir de la base de données pour rester à jour
                if (_Categorie != null)
                {
                    // Reloads when the cached category has ID 0 or its ID differs from
                    // _idCategorie, so any change of ID is always picked up.
                    if (_Categorie.ID == 0 | _Categorie.ID != _idCategorie)
                    {
                        _Categorie = new CategorieMedicamentModel(_idCategorie);
                    }
                }
                else if (_idCategorie != 0)
                {
                    _Categorie =  new CategorieMedicamentModel(_idCategorie);
                }
                return _Categorie;
            }
            set
            {
                //cas où la catégorie est vidée par le bind de la datagridview 
                if (value == null)
                {
                    _idCategorie = 0;
                    return;
                }
                //cas classique de modification de l'ID de la catégorie du médicament
                if (_idCategorie != value.ID)
                {
                    _idCategorie = value.ID;
                }
            }
        }
        public string Dosage
        {
            get
            {
                return _Dosage;
            }
            set
            {
                _Dosage = value;
            }
        }
        #endregion

        public void Read(int ID)
        {
            MedicamentModel item = GlogalConfig.Connection.SearchMedicamentById(ID);

            if (item != null)
            {
                _ID = item.ID;
                _Nom = item.Nom;
                _NomAbrege = item.NomAbrege;
                _idCategorie = item.Categorie_Id;
                _Dosage = item.Dosage;
            }
        }
        /// <summary>
        /// Reads from the central connection, not the configured backend.
        /// </summary>
        public static List<MedicamentModel> ListMedicament()
        {
            return GlogalConfig.ConnectionCentral.ListALLMedicament();
        }
    }
}
