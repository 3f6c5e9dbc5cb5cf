/*
 * Represents a medication packet, identified by a barcode and tied to one prescription and one
 * site. The barcode constructor and the prescription-ID constructor each copy the same six fields
 * from the record that GlogalConfig.Connection returns, and leave defaults when none is found.
 * Ordonnance loads and caches the linked OrdonnanceModel by Ordonnance_ID. Site builds a SiteModel
 * on each get.
 */
using System.Collections.Generic;

namespace DorroVio
{
    public class PaquetMedicamentModel
    {
        private string _CodeBarre;
        private long _Ordonnance_ID;
        private int _Statut_ID;
        private bool _EstLivreDORVEFEN;
        private int _Site_ID;
        private string _Commentaire;
        private OrdonnanceModel _Ordonnance;

        /// <summary>
        /// Fills the fields from the packet with this barcode, via Read.
        /// </summary>
        public PaquetMedicamentModel(string codeBarre)
        {
           Read(codeBarre);
        }

        /// <summary>
        /// Fills the same fields as the barcode constructor, looked up by prescription ID instead.
        /// </summary>
        public PaquetMedicamentModel(long ordonnanceID)
        {
            PaquetMedicamentByOrdonnanceID(ordonnanceID);
        }

        /// <summary>
        /// Sets only the prescription ID, status, barcode and delivery flag. Site_ID and
        /// Commentaire keep their defaults.
        /// </summary>
        public PaquetMedicamentModel(int iD, int ordonnance_ID, int statut_ID, string codeBarre, bool estLivreDORVEFEN)
        {
            _Ordonnance_ID = ordonnance_ID;
            _Statut_ID = statut_ID;
            _CodeBarre = codeBarre;
            _EstLivreDORVEFEN = estLivreDORVEFEN;
        }

        public PaquetMedicamentModel()
        {
        }

        public long Ordonnance_ID
        {
            get
            {
                return _Ordonnance_ID;
            }
            set
            {
                _Ordonnance_ID = value;
            }
        }

        public int Statut_ID
        {
            get
            {
                return _Statut_ID;
            }
            set
            {
                _Statut_ID = value;
            }
        }

        public int Site_ID
        {
            get
            {
                return _Site_ID;
            }
            set
            {
                _Site_ID = value;
            }
        }

        public string CodeBarre
        {
            get 
            {
                return _CodeBarre;
            }
            set 
            {
                _CodeBarre = value;
            }
        }

        public bool EstLivreDORVEFEN
        {
            get
            {
                return _EstLivreDORVEFEN;
            }
            set
            {
                _EstLivreDORVEFEN = value;
            }
        }

        public string Commentaire
        {
            get
            {
                return _Commentaire;
            }
            set 
            { 
                _Commentaire = value;
            }
        }

        public OrdonnanceModel Ordonnance
        {
            // Unlike the other lazy getters here, this one loads even when _Ordonnance_ID is 0.
            // OrdonnanceModel(long) leaves ID at 0 when no record is found, so a missing
            // prescription is searched again on every get.
            get
            {
                if (_Ordonnance != null)
                {
                    if (_Ordonnance.ID == 0 | _Ordonnance.ID != _Ordonnance_ID)
                    {
                        _Ordonnance = new OrdonnanceModel(_Ordonnance_ID); 
                    }
                }
                else
                {
                    _Ordonnance = new OrdonnanceModel(_Ordonnance_ID); 
                }
                return _Ordonnance;
            }
            // Only the ID changes, and the next get sees the mismatch and loads the prescription
            // anew. Null sets the ID to 0, so the next get builds an OrdonnanceModel from ID 0.
            set
            {
                if (value == null)
                {
                    _Ordonnance_ID = 0;
                    return;
                }
                if (_Ordonnance_ID != value.ID) { _Ordonnance_ID = value.ID; }
            }
        }

        public SiteModel Site
        {
            // A new SiteModel is built from Site_ID on every get; nothing is cached.
            get 
            {
                return new SiteModel(Site_ID);
            }
        }

        /// <summary>
        /// Copies the six stored fields from the barcode search. A null result leaves this instance
        /// at its defaults.
        /// </summary>
        private void Read(string barreCode)
        {
            PaquetMedicamentModel paquet = GlogalConfig.Connection.Paquet_SearchByCodeBarre(barreCode);
            if (paquet != null)
            {
                _CodeBarre = paquet.CodeBarre;
                _Ordonnance_ID = paquet.Ordonnance_ID;
                _Commentaire = paquet.Commentaire;
                _EstLivreDORVEFEN = paquet.EstLivreDORVEFEN;
                _Statut_ID = paquet.Statut_ID;
                _Site_ID = paquet.Site_ID;
            }
            
        }

        /// <summary>
        /// Does the same copy as Read, from the search by prescription ID.
        /// </summary>
        private void PaquetMedicamentByOrdonnanceID(long ordonnanceID)
        {
            PaquetMedicamentModel paquet = GlogalConfig.Connection.PaquetMedicament_SearchByOrdonnance(ordonnanceID);
            if (paquet != null)
            {
                _CodeBarre = paquet.CodeBarre;
                _Ordonnance_ID = paquet.Ordonnance_ID;
                _Commentaire = paquet.Commentaire;
                _EstLivreDORVEFEN = paquet.EstLivreDORVEFEN;
                _Statut_ID = paquet.Statut_ID;
                _Site_ID = paquet.Site_ID;
            }

        }

        /// <summary>
        /// Static, and runs the same site query as
        /// OrdonnanceModel.Ordonnance_ListAllAPreparerPaquetBySite.
        /// </summary>
        public static List<OrdonnanceModel> Ordonnance_SearchByStatutPaquetAndSite(int SiteID)
        {
            return GlogalConfig.Connection.Ordonnance_ListAllAPreparerPaquetBySite(SiteID);
        }

        public static void Scanner(string CodeBarre)
        {
            
        }

        /// <summary>
        /// Inserts the packet passed in, through GlogalConfig.Connection rather than
        /// ConnectionCentral.
        /// </summary>
        public void InsertPaquetMedicament(PaquetMedicamentModel paquet, string CreatedBy)
        {
            GlogalConfig.Connection.InsertPaquetMedicament(paquet, CreatedBy);
        }
    }
}
