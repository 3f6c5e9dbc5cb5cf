/*
 * Describes one visit recorded for a patient EMR_ID. It carries ids for the visit type, the
 * status, the site visited, the site of the next appointment and an operating state, plus child
 * collections of obstetric data, vital signs, symptoms and tests. Each id is paired with a
 * property that loads the referenced model lazily and reloads it whenever the cached key differs
 * from the id, while the setter copies only the key. The class is shaped for Json.NET, so
 * serializing a visit reads those lazy properties and can query the store for every reference. Two
 * text properties derive display values from stored fields.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class VisiteMobile
    {
        /// <summary>
        /// Json.NET uses this public parameterless constructor when deserializing. All ids start at
        /// 0, so every reference getter returns null until ids are assigned.
        /// </summary>
        public VisiteMobile() { }

        /// <summary>
        /// SiteIdVisiteEffectuer, SiteIdProchainRendezVous and IsSynchroniser stay 0 here, so
        /// EstSynchroniser reads "Non" and both site getters return null. Remarque and CreerPar
        /// stay null.
        /// </summary>
        public VisiteMobile(long id, string EMR_ID, int typeVisite, DateTime dateVisite, DateTime prochainRendezVous, DateTime dateImportation, int statutVisite, string RealiserPar, int EtatFonctionnementID)
        {
            _id = id;
            _EMR_ID = EMR_ID;
            _typeVisite_ID = typeVisite;
            _dateVisite = dateVisite;
            _prochainRendezVous = prochainRendezVous;
            _dateImportation = dateImportation;
            _statutVisiteID = statutVisite;
            _realiserPar = RealiserPar;
            _etatFonctionnementID = EtatFonctionnementID;
        }


        /// <summary>
        /// Adds the visited site and the sync flag to the first constructor's fields; the
        /// next-appointment site id, Remarque and CreerPar are still left unset.
        /// </summary>
        public VisiteMobile(long ID, string EMR_ID, int TypeVisite, DateTime DateVisite, DateTime ProchainRendezVous, DateTime DateImportation, int StatutVisiteID, string RealiserPar, int SiteIDVisiteEffectuer, int IsSynchroniser, int EtatFonctionnementID)
        {
            _id = ID;
            _EMR_ID = EMR_ID;
            _typeVisite_ID = TypeVisite;
            _dateVisite = DateVisite;
            _prochainRendezVous = ProchainRendezVous;
            _dateImportation = DateImportation;
            _statutVisiteID = StatutVisiteID;
            _realiserPar = RealiserPar;
            _Site_Id_VisiteEffectuee = SiteIDVisiteEffectuer;
            _isSynchroniser = IsSynchroniser;
            _etatFonctionnementID = EtatFonctionnementID;
        }
        private long _id;
        private string _EMR_ID;
        private int _typeVisite_ID;
        private TypeVisiteModel _RefTypeVisite;
        private DateTime _dateVisite;
        private DateTime _prochainRendezVous;
        private DateTime _dateImportation;
        private int _statutVisiteID;
        private StatutVisiteModel _statutVisite;
        private string _realiserPar;

        private int _Site_Id_VisiteEffectuee;
        private SiteModel _SiteVisiteEffectuee;
        private int _Site_Id_ProchainRendezVous;
        private SiteModel _SiteProchainRendezVous;
        private string _remarque;
        private string _creerPar;
        private int _isSynchroniser;

        private int _etatFonctionnementID;
        /// <summary>
        /// Has no access modifier, so it is private like the other backing fields.
        /// </summary>
        Ref_EtatFonctionnementModel _etatFonctionnement;

        /// <summary>
        /// None of the four collections is initialized in this class, so each stays null until a
        /// caller or the deserializer assigns it.
        /// </summary>
        public virtual ICollection<Obstetrique> Obstetriques { get; set; }

        public virtual ICollection<SigneVitauxMobile> SignesVitaux { get; set; }

        public virtual ICollection<VisiteSymptome> VisiteSymptomes { get; set; }

        public virtual ICollection<TestMobile> Tests { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore only matters for reference-type values; a long is never null,
        /// so ID is always written, even when it is 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EMR_ID
        {
            get { return _EMR_ID; }
            set { _EMR_ID = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int TypeVisiteID
        {
            get { return _typeVisite_ID; }
            set { _typeVisite_ID = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TypeVisiteModel RefTypeVisite
        {
            get
            {
                // Example: with id 4 and a cached type whose Code is 2, the cache is replaced by
                // TypeVisiteModel(4). A cached Code of 0 is reloaded as well. With no cache and an
                // id of 0, null is returned without a lookup.
                if (_RefTypeVisite != null)
                {

                    if (_RefTypeVisite.Code == 0 | _RefTypeVisite.Code != _typeVisite_ID)
                    {
                        _RefTypeVisite = new TypeVisiteModel(_typeVisite_ID);
                    }

                }
                else if (_typeVisite_ID != 0)
                {
                    _RefTypeVisite = new TypeVisiteModel(_typeVisite_ID);
                }

                return _RefTypeVisite;
            }
            set
            {
                // Only the code of the assigned object is copied; the object itself is never
                // cached, so the next get loads its own instance.
                if (value == null) { _typeVisite_ID = 0; return; }
                if (_typeVisite_ID != value.Code)
                {
                    _typeVisite_ID = value.Code;
                }
            }
        }


        /// <summary>
        /// This property has no JsonProperty attribute, but Json.NET serializes public properties
        /// by default, so serializing a visit runs this lookup. Nothing is cached, so each read
        /// queries again.
        /// </summary>
        public PatientEMRModel PatientEMR
        {
            get { return GlogalConfig.Connection.SearchPatientEMRByEMR_ID(EMR_ID); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime DateVisite
        {
            get { return _dateVisite; }
            set { _dateVisite = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime ProchainRendezVous
        {
            get { return _prochainRendezVous; }
            set { _prochainRendezVous = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime DateImportation
        {
            get { return _dateImportation; }
            set { _dateImportation = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int StatutVisiteID
        {
            get { return _statutVisiteID; }
            set { _statutVisiteID = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public StatutVisiteModel StatutVisite
        {
            get
            {
                // Same reload rule as the visit type, keyed on StatutVisiteModel.Code.
                if (_statutVisite != null)
                {
                    if (_statutVisite.Code == 0 | _statutVisite.Code != _statutVisiteID)
                    {
                        _statutVisite = new StatutVisiteModel(_statutVisiteID);
                    }

                }
                else if (_statutVisiteID != 0)
                {
                    _statutVisite = new StatutVisiteModel(_statutVisiteID);
                }

                return _statutVisite;
            }
            set
            {
                if (value == null) { _statutVisiteID = 0; return; }
                if (_statutVisiteID != value.Code)
                {
                    _statutVisiteID = value.Code;
                }
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string RealiserPar
        {
            get { return _realiserPar; }
            set { _realiserPar = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CreerPar
        {
            get { return _creerPar; }
            set { _creerPar = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Remarque
        {
            get { return _remarque; }
            set { _remarque = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int SiteIdVisiteEffectuer
        {
            get { return _Site_Id_VisiteEffectuee; }
            set { _Site_Id_VisiteEffectuee = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SiteModel SiteVisiteEffectuer
        {
            get
            {
                // Sites are compared on SiteModel.ID rather than a Code. A cached site with ID 0
                // or a different ID is reloaded from _Site_Id_VisiteEffectuee.
                if (_SiteVisiteEffectuee != null)
                {
                    if (_SiteVisiteEffectuee.ID == 0 | _SiteVisiteEffectuee.ID != _Site_Id_VisiteEffectuee)
                    {
                        _SiteVisiteEffectuee = new SiteModel(_Site_Id_VisiteEffectuee);
                    }

                }
                else if (_Site_Id_VisiteEffectuee != 0)
                {
                    _SiteVisiteEffectuee = new SiteModel(_Site_Id_VisiteEffectuee);
                }

                return _SiteVisiteEffectuee;
            }
            set
            {
                if (value == null) { _Site_Id_VisiteEffectuee = 0; return; }
                if (_Site_Id_VisiteEffectuee != value.ID)
                {
                    _Site_Id_VisiteEffectuee = value.ID;
                }
            }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int SiteIdProchainRendezVous
        {
            get { return _Site_Id_ProchainRendezVous; }
            set { _Site_Id_ProchainRendezVous = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SiteModel SiteProchainRendezVous
        {
            get
            {
                // Keeps its own cache separate from SiteVisiteEffectuer, so two equal site ids
                // still load two separate SiteModel instances.
                if (_SiteProchainRendezVous != null)
                {
                    if (_SiteProchainRendezVous.ID == 0 | _SiteProchainRendezVous.ID != _Site_Id_ProchainRendezVous)
                    {
                        _SiteProchainRendezVous = new SiteModel(_Site_Id_ProchainRendezVous);
                    }

                }
                else if (_Site_Id_ProchainRendezVous != 0)
                {
                    _SiteProchainRendezVous = new SiteModel(_Site_Id_ProchainRendezVous);
                }

                return _SiteProchainRendezVous;
            }
            set
            {
                if (value == null) { _Site_Id_ProchainRendezVous = 0; return; }
                if (_Site_Id_ProchainRendezVous != value.ID)
                {
                    _Site_Id_ProchainRendezVous = value.ID;
                }
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int EtatFonctionnementID
        {
            get { return _etatFonctionnementID; }
            set { _etatFonctionnementID = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Ref_EtatFonctionnementModel EtatFonctionnement
        {
            get
            {
                // Compared on Ref_EtatFonctionnementModel.ID. Both constructors set this id, so
                // this reference can load right after construction.
                if (_etatFonctionnement != null)
                {
                    if (_etatFonctionnement.ID == 0 | _etatFonctionnement.ID != _etatFonctionnementID)
                    {
                        _etatFonctionnement = new Ref_EtatFonctionnementModel(_etatFonctionnementID);
                    }

                }
                else if (_etatFonctionnementID != 0)
                {
                    _etatFonctionnement = new Ref_EtatFonctionnementModel(_etatFonctionnementID);
                }

                return _etatFonctionnement;
            }
            set
            {
                // A null value clears the id to 0, and any stale cache is then handled by the
                // getter.
                if (value == null) { _etatFonctionnementID = 0; return; }
                if (_etatFonctionnementID != value.ID)
                {
                    _etatFonctionnementID = value.ID;
                }
            }
        }

        /// <summary>
        /// Serialized with the visit; the type is left empty when TypeVisiteID is 0. Example output:
        /// "05/03/2021 - Dupont - Suivi Prochaine visite : 05/06/2021".
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ConcatDateVisiteWithTypeVisite
        {
            // Reading this may load RefTypeVisite. The / in the pattern is replaced by the current
            // culture's date separator, so the output can vary by culture. ProchainRendezVous is
            // not nullable, so an unset value prints as 01/01/0001.
            get { return DateVisite.ToString("dd/MM/yyyy") + " - " + RealiserPar + " - " + RefTypeVisite?.Description + " Prochaine visite : " + ProchainRendezVous.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Stored as an int rather than a bool; EstSynchroniser treats any non-zero value as
        /// synchronised.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int IsSynchroniser
        {
            get { return _isSynchroniser; }
            set { _isSynchroniser = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EstSynchroniser
        {
            // Example: IsSynchroniser 0 gives "Non", while 1 or any other non-zero value, even -1,
            // gives "Oui". As a public get-only property, it is also written out by Json.NET.
            get { if (_isSynchroniser == 0) { return "Non"; } else { return "Oui"; } }
        }



    }





}
