using System;
using Newtonsoft.Json;

namespace DorroVio
{
    /// <summary>
    /// One line of a prescription: a medicine, its dosage, the quantity and the duration.
    /// </summary>
    public class DetailOrdonnanceModel
    {
        #region PROPRIETES
        /// ID du medicament
        private int _MedicamentID;
        /// Medicament concerné
        private MedicamentModel _Medicament;
        /// ID de l'ordonnance
        private long _OrdonnanceID;
        /// ordonnance concernée
        private OrdonnanceModel _Ordonnance;
        /// Posologie
        private string _Posologie;
        /// Quantité commandée
        private int _QuantiteCommande;
        /// durée
        private int _Duree;
        /// ID en base de données
        private long _ID;
        #endregion
        public DetailOrdonnanceModel(long ID, int Medicament_ID, string Posologie, int QteCommande, int Duree)
        {
            _MedicamentID = Medicament_ID;
            _Posologie = Posologie;
            _QuantiteCommande = QteCommande;
            _Duree = Duree;
            _ID = ID;
            
        }
        public DetailOrdonnanceModel(long ID, long Ordonnance_ID, int Medicament_ID )
        {
            _MedicamentID = Medicament_ID;
            _OrdonnanceID = Ordonnance_ID;
            _ID = ID;

        }
  

        /// <summary>
        /// constructeur avec chargement de l'éléments à partir de son ID
        /// </summary>
        public DetailOrdonnanceModel(long ID)
        {
            Read(ID);
        }
        #region ACCESSEURS
        [JsonProperty("Posologie", NullValueHandling = NullValueHandling.Ignore)]
        public string Posologie
        {
            get
            {
                return _Posologie;
            }
            set
            {
                _Posologie = value;
            }
        }
        [JsonProperty("QteCommande", NullValueHandling = NullValueHandling.Ignore)]
        public int QteCommande
        {
            get
            {
                return _QuantiteCommande;
            }
            set
            {
                _QuantiteCommande = value;
            }
        }

        /// <summary>
        /// The Ignore setting has no effect on value-type properties, so 0 is still written.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int Duree
        {
            get
            {
                return _Duree;
            }
            set
            {
                _Duree = value;
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long ID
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
        [JsonProperty("MedicamentId", NullValueHandling = NullValueHandling.Ignore)]
        public int Medicament_Id
        {
            get
            {
                return _MedicamentID;
            }
            set
            {
                _MedicamentID = value;
            }
        }
        /// <summary>
        /// Permet de retourner l'objet medicament sans passer par les methodes de recherche
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public MedicamentModel RefMedicament
        {
            get
            {
                //en cas de doute, on recharge l'objet à partir de la base de données pour rester à jour
                if (_Medicament!= null)
                {
                    // The non-short-circuit | evaluates both sides. The cached object is reloaded
                    // if it was never loaded (ID 0) or no longer matches the stored ID.
                    if (_Medicament.ID == 0 | _Medicament.ID != _MedicamentID)
                    {
                        _Medicament = new MedicamentModel(_MedicamentID);
                    }
                }
                else if (_MedicamentID != 0)
                {
                    _Medicament =  new MedicamentModel(_MedicamentID);
                }
                return _Medicament;
            }
            set
            {
                //cas où le médicament est vidé par le bind de la datagridview 
                if (value == null)
                {
                    _MedicamentID = 0;
                    return;
                }
                //cas classique de modification de l'ID du médicament
                if (_MedicamentID != value.ID)
                {
                    _MedicamentID = value.ID;
                }
            }
        }
        [JsonProperty("OrdonnanceId", NullValueHandling = NullValueHandling.Ignore)]
        public long Ordonnance_ID
        {
            get
            {
                return _OrdonnanceID;
            }
            set
            {
                _OrdonnanceID = value;
            }
        }
        /// <summary>
        /// Permet de retourner l'objet ordonnance sans passer par les methodes de recherche
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public OrdonnanceModel Ordonnance
        {
            get
            {
                //en cas de doute, on recharge l'objet à partir de la base de données pour rester à jour
                if (_Ordonnance != null)
                {
                    if (_Ordonnance.ID == 0 | _Ordonnance.ID != _OrdonnanceID)
                    {
                        _Ordonnance = new OrdonnanceModel(_OrdonnanceID);
                    }
                }
                else if (_OrdonnanceID != 0)
                {
                    _Ordonnance = new OrdonnanceModel(_OrdonnanceID);
                }
                return _Ordonnance;
            }
            set
            {
                //cas où l'ordonnance est vidée par le bind de la datagridview 
                if (value == null)
                {
                    _OrdonnanceID = 0;
                    return;
                }
                //cas classique de modification de l'ID de l'ordonnance
                if (_OrdonnanceID != value.ID)
                {
                    _OrdonnanceID = value.ID;
                }
            }
        }
        #endregion
        public DetailOrdonnanceModel() { }

        /// <summary>
        /// Methode d'accèes au médicament associé à la présente ordonnance à partir de son ID en le rechargeant en base de données.
        /// </summary>
        public MedicamentModel Medicament {
            get
            {
                return GlogalConfig.Connection.SearchMedicamentById(Medicament_Id);
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ConcatDateIssuedOrdonnanceWithMedicament {
            
            // Triggers a load of the prescription and a fresh medicine query each time it is read.
            get { return Ordonnance?.DateIssued.ToString("dd/MM/yyyy") + " - " + Medicament.Nom;  }
        }
        /// <summary>
        /// lecture du détail de l'ordonnance à partir de son ID
        /// </summary>
        public void Read(long ID)
        {
            DetailOrdonnanceModel item = GlogalConfig.Connection.SearchDetailOrdonnanceById(ID);

            if (item != null)
            {
                _MedicamentID = item.Medicament_Id;
                _OrdonnanceID = item.Ordonnance_ID;
                _Posologie = item.Posologie;
                _QuantiteCommande = item.QteCommande;
                _ID = item.ID;
                _Duree = item.Duree;
            }
        }
        /// <summary>
        /// Enregistrement en base de donnée
        /// </summary>
        public void Save(DetailOrdonnanceModel detailOrdonnance, string CreatedBy)
        {
            //validation des champs à enregistrer
            Validation();
            GlogalConfig.ConnectionCentral.SaveDetailOrdonnance(this, CreatedBy);
        }

        public void DeleteByOrdonnanceId(long Ordonnance_ID)
        {
            GlogalConfig.ConnectionCentral.DeleteDetailOrdonnanceByIDOrdonnance(Ordonnance_ID);
        }

        /// <summary>
        /// Duration, quantity and dosage must be filled in.
        /// </summary>
        private void Validation()
        {
            if (_Duree == 0)
            {
                throw new Exception("La durée doit être renseignée pour toutes les lignes selectionnées.");
            }
            if (_QuantiteCommande == 0)
            {
                throw new Exception("La quantité commandée doit être renseignée pour toutes les lignes selectionnées.");
            }
            if (string.IsNullOrEmpty(_Posologie))
            {
                throw new Exception("La posologie doit être renseignée pour toutes les lignes selectionnées.");
            }
        }
    }
}
