using System;
using System.Collections.Generic;

namespace DorroVio
{
    /// <summary>
    /// Classe spécialisée dans la gestion de la dispense reprenant l'implementation Mergerd Logic Presentation.
    /// </summary>
    /// <remarks>La classe hérite d'une classe mere correspond à l'ordonnance. </remarks>
    public class DispenseModel : OrdonnanceModel
    {

        #region PROPRIETES
        /// <summary>
        /// ID de la Dispense
        /// </summary>
        private long _ID_Dispense;
        /// <summary>
        /// Date de livraison de la dispense
        /// </summary>
        private DateTime _DateLivraison;
        /// <summary>
        /// ID du type d'Identification du patient
        /// </summary>
        private int _TypeIdentification_Id;
        /// <summary>
        /// Date de la prochaine visite du patient
        /// </summary>
        private DateTime _DateProchaineVisite;
        /// <summary>
        /// Remarque concernant une éventuelle prochaine visite
        /// </summary>
        private string _Remarque;

        //Liste détail de dispense chargée avec les médicaments et les quantité devant être distribuées manuellement. Récupérée à partir de la liste des détails de l'ordonnance. 
        private List<DetailDispenseModel> _ListeDetailsDispenses = new List<DetailDispenseModel>();
        #endregion

        //Surcharge du constructeur
        public DispenseModel(long ID, int DORVEFEN_ID, long Patient_ID, int Duree, DateTime DateIssued, int Statut_ID, long ID_Dispense, DateTime DateLivraison, string Remarque) : base(ID, DORVEFEN_ID, Patient_ID, Duree, DateIssued, Statut_ID)
        {
            _ID_Dispense = ID_Dispense;
            _DateLivraison = DateLivraison;
            _Remarque = Remarque;
        }
        //Surcharge du constructeur
        public DispenseModel(long ID, int DORVEFEN_ID, long Patient_ID, int Duree, DateTime DateIssued, int Statut_ID, long ID_Dispense, List<DetailOrdonnanceModel> ListeDetails, DateTime _DateLivraison, string Remarque) : base(ID, DORVEFEN_ID, Patient_ID, Duree, DateIssued, Statut_ID)
        {
            _ID_Dispense = ID_Dispense;
            _ListeDetailsDispenses = TransposeListeOrdonnanceToDetail(ListeDetails);
            this._DateLivraison = _DateLivraison;
            _Remarque = Remarque;
        }

        public DispenseModel(long ID) 
        {
            Read(ID);
        }
        public DispenseModel() { }

        /// <summary>
        /// Convertissement d'une liste type DetailOrdonnanceModel en liste type DetailDispenseModel
        /// </summary>
        private List<DetailDispenseModel> TransposeListeOrdonnanceToDetail(List<DetailOrdonnanceModel> ListeDetails)
        {
            List<DetailDispenseModel > ListeDetailsResultats = new List<DetailDispenseModel>();

            foreach(DetailOrdonnanceModel item in ListeDetails)
            {
                // Delivered quantity starts equal to the ordered quantity. Duree is not copied, so
                // it is 0 on the result.
                ListeDetailsResultats.Add(new DetailDispenseModel {ID = item.ID, Medicament_Id = item.Medicament_Id,Posologie = item.Posologie, 
                    QteCommande = item.QteCommande, QteLivree = item.QteCommande});
            }

            return ListeDetailsResultats;
        }
        #region ACCESSEURS
        /// <summary>
        /// Date de livraison
        /// </summary>
        public DateTime DateLivraison
        {
            get
            {
                return _DateLivraison;
            }
            set
            {
                _DateLivraison = value;
            }
        }
        /// <summary>
        /// ID du type de d'identification du patient
        /// </summary>
        public int TypeIdentification_ID
        {
            get
            {
                return _TypeIdentification_Id;
            }
            set
            {
                _TypeIdentification_Id = value;
            }
        }
        /// <summary>
        /// Prochaine visite
        /// </summary>
        public DateTime DateProchaineVisite
        {
            // There is no setter, and neither the constructors nor Read assign it, so it keeps its
            // default.
            get
            {
                return _DateProchaineVisite;
            }

        }
        /// <summary>
        /// remarque
        /// </summary>
        public string Remarque
        {
            get
            {
                return _Remarque;
            }
            set
            {
                _Remarque = value;
            }
        }
        /// <summary>
        /// Accès au détail de l'ordonnance
        /// </summary>
        public List<DetailDispenseModel> ListeDetailsDispenses
        {
            get
            {
                return _ListeDetailsDispenses;
            }
            set
            {
                _ListeDetailsDispenses = value;
            }
        }
        #endregion

        /// <summary>
        /// Livraison d'une dispense
        /// </summary>
        public static void LivrerDispense(DispenseModel dispense, string Createdby)
        {
            GlogalConfig.Connection.SaveDispense(dispense, Createdby);
        }

        private void Read(long ID)
        {
            DispenseModel item = GlogalConfig.Connection.SearchDispenseById(ID);
            

            if (item != null)
            {
                this.ID = item.ID;
                DORVEFEN_ID = item.DORVEFEN_ID;
                Patient_ID = item.Patient_ID;
                Duree = item.Duree;
                DateIssued = item.DateIssued;
                Statut_ID = item.Statut_ID;
                _ID_Dispense = item._ID_Dispense;
                _DateLivraison = item.DateLivraison;
                _TypeIdentification_Id = item.TypeIdentification_ID;
                _ListeDetailsDispenses = item.ListeDetailsDispenses;
                _Remarque = item.Remarque;
            }
        }
    }
}
