/*
 * Holds one subscription row linking a site to a DORVEFEN, with its date and numeric status id. An
 * instance is either filled from constructor arguments or loaded through Read. Loading by row ID
 * goes through GlogalConfig.Connection. Loading by the site/DORVEFEN pair goes through
 * GlogalConfig.ConnectionCentral, so the matching Initialize method on GlogalConfig must run
 * before those constructors or Read are used. Neither Read touches the Statut enum; only
 * Statut_Abonnement_Id is loaded.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace DorroVio
{
    /// <summary>
    /// Subscription linking a site to a DORVEFEN.
    /// </summary>
    public class AbonnementModel
    {
        private int _SiteId;
        private int _DORVEFEN_Id;
        private DateTime _DateAbonnement;
        private Enum_StatutAbonnement _Statut;
        private int _Statut_Abonnement_Id;
        private long _ID;
        /// <summary>
        /// Builds from values already known, such as a row mapped by a connector; no lookup happens
        /// and Statut keeps its default.
        /// </summary>
        public AbonnementModel(long ID, int Site_Id, int DORVEFEN_Id, DateTime DateAbonnement, int Statut_Abonnement_Id)
        {
            _SiteId = Site_Id;
            _DORVEFEN_Id = DORVEFEN_Id;
            _DateAbonnement = DateAbonnement;
            _Statut_Abonnement_Id = Statut_Abonnement_Id;
            _ID = ID;
        }

        /// <summary>
        /// Loads by row ID. If no row matches, every field stays at its default (0,
        /// DateTime.MinValue).
        /// </summary>
        public AbonnementModel(long ID)
        {
            Read(ID);
        }

        /// <summary>
        /// Loads by the site and DORVEFEN pair rather than by row ID; if nothing matches, the
        /// fields stay at their defaults.
        /// </summary>
        public AbonnementModel(int Site_Id, int DORVEFEN_Id)
        {
            Read(Site_Id, DORVEFEN_Id);
        }

        public AbonnementModel() { }

        public int Site_Id
        {
            get
            {
                return _SiteId;
            }
            set
            {
                _SiteId = value;
            }
        }
        public int Statut_Abonnement_Id
        {
            get
            {
                return _Statut_Abonnement_Id;
            }
            set
            {
                _Statut_Abonnement_Id = value;
            }
        }

        public int DORVEFEN_Id
        
        
        {
            get
            {
                return _DORVEFEN_Id;
            }
            set
            {
                _DORVEFEN_Id = value;
            }
        }
        /// <summary>
        /// Only callers set this value; the constructors and both Read overloads leave it at the
        /// enum's default.
        /// </summary>
        public Enum_StatutAbonnement Statut
        {
            get
            {
                return _Statut;
            }
            set
            {
                _Statut = value;
            }
        }

        public DateTime DateAbonnement
        {
            get
            {
                return _DateAbonnement;
            }
            set
            {
                _DateAbonnement = value;
            }
        }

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

        /// <summary>
        /// When the lookup returns null the current fields are left unchanged, so calling Read on a
        /// filled instance with an unknown ID keeps its old data.
        /// </summary>
        public void Read(long ID)
        {
            AbonnementModel item = GlogalConfig.Connection.SearchAbonnementById(ID);

            if (item != null)
            {
                _SiteId = item.Site_Id;
                _DORVEFEN_Id = item.DORVEFEN_Id;
                _DateAbonnement = item.DateAbonnement;
                _Statut_Abonnement_Id = item.Statut_Abonnement_Id;
                _ID = item.ID;

            }
        }

        /// <summary>
        /// Copies the same five fields as Read(long), but the lookup goes through
        /// ConnectionCentral, so InitializeConnectionCentral must have run.
        /// </summary>
        public void Read(int Site_Id, int DORVEFEN_Id)
        {
            AbonnementModel item = GlogalConfig.ConnectionCentral.SearchAbonnementBySiteDORVEFEN(Site_Id, DORVEFEN_Id);

            if (item != null)
            {
                _SiteId = item.Site_Id;
                _DORVEFEN_Id = item.DORVEFEN_Id;
                _DateAbonnement = item.DateAbonnement;
                _Statut_Abonnement_Id = item.Statut_Abonnement_Id;
                _ID = item.ID;

            }
        }

    }
}
