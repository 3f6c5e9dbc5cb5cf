/*
 * A visit-to-symptom link kept in two shapes: a nullable transfer record with fixed JSON field
 * names, and a model holding visit and symptom IDs that builds the related VisiteModel and
 * SymptomeModel lazily. The model loads and saves through GlogalConfig.ConnectionCentral, while
 * the lazily built visit loads itself through VisiteModel's own Read.
 */
using Newtonsoft.Json;
using System;

namespace DorroVio.Model
{
    /// <summary>
    /// Nullable fields carrying NullValueHandling.Ignore are left out of the JSON when unset;
    /// ID_Visite and ID_Symptome travel as "IdVisite" and "IdSymptome".
    /// </summary>
    public class VisiteSymptome
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long Id { get; set; }
        [JsonProperty("IdVisite", NullValueHandling = NullValueHandling.Ignore)]
        public long? ID_Visite { get; set; }
        /// <summary>
        /// Held as short here, but as int in VisiteSymptomeModel.
        /// </summary>
        [JsonProperty("IdSymptome", NullValueHandling = NullValueHandling.Ignore)]
        public short? ID_Symptome { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CreatedBy { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateCreated { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ModifBy { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateModif { get; set; }

    }

    public class VisiteSymptomeModel
    {
        #region Field private
        private long _id;
        private long _id_visite;
        private VisiteModel _Visite;
        private int _id_symptome;
        private SymptomeModel _Symptome;
        #endregion

        #region Constructors
        public VisiteSymptomeModel()
        {

        }
        public VisiteSymptomeModel(long id)
        {
            // Loads through Read; an unknown ID leaves every field at its default.
            Read(id);
        }
        public VisiteSymptomeModel(long ID, long Id_Visite, int ID_Symptome)
        {
            this._id = ID;
            this._id_visite = Id_Visite;
            this._id_symptome = ID_Symptome;
        }
        #endregion



        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public long ID_Visite
        {
            get { return _id_visite; }
            set { _id_visite = value; }
        }
        public VisiteModel Visite
        {
            get 
            {
                // Rebuilds the cached visit when its ID is 0 or differs from ID_Visite, or creates
                // it when none is cached and ID_Visite is nonzero; each rebuild runs VisiteModel's
                // constructor, which performs a database lookup.
                if (_Visite != null)
                {
                    if (_Visite.ID == 0 | _Visite.ID != _id_visite)
                    {
                        _Visite = new VisiteModel(_id_visite);
                    }
                }
                else if (_id_visite != 0)
                {
                    _Visite = new VisiteModel(_id_visite);
                }
                return _Visite; 
            }
            set 
            {
                // Stores only the visit's ID; the cached object stays until the next get sees the
                // mismatch.
                if (value == null)
                    _id_visite = 0;
                else if (_id_visite != value.ID)
                    _id_visite = value.ID;
            }
        }
        public int ID_Symptome
        {
            get { return _id_symptome; }
            set { _id_symptome = value; }
        }
        public SymptomeModel Symptome
        {
            get
            {
                if (_Symptome != null)
                {
                    // Same rebuild rule as Visite, keyed by ID_Symptome.
                    if (_Symptome.ID == 0 | _Symptome.ID != _id_symptome)
                    {
                        _Symptome = new SymptomeModel(_id_symptome);
                    }
                }
                else if (_id_symptome != 0)
                {
                    _Symptome = new SymptomeModel(_id_symptome);
                }
                return _Symptome;
            }
            set
            {
                if (value == null)
                    _id_symptome = 0;
                else if (_id_symptome != value.ID)
                    _id_symptome = value.ID;
            }
        }
        /// <summary>
        /// Copies only the three IDs from the fetched record; the related objects load later on
        /// first access.
        /// </summary>
        public void Read(long ID)
        {
            VisiteSymptomeModel visiteSymptome = GlogalConfig
                .ConnectionCentral
                .SearchVisiteSymptomeById(ID);
            if (visiteSymptome != null)
            {
                _id = visiteSymptome.ID;
                _id_visite = visiteSymptome.ID_Visite;
                _id_symptome = visiteSymptome.ID_Symptome;
            }
        }
        public void Save(VisiteSymptomeModel visiteSymptome, string CreatedBy)
        {
            // Persists this instance with the creator's name and does no validation beforehand.
            GlogalConfig.ConnectionCentral.SaveVisiteSymptome(this, CreatedBy);
        }

        public void DeleteByIdVisite(long idVisite)
        {
            // Deletes by the given visit ID and does not use any fields of this instance.
            GlogalConfig.ConnectionCentral.DeleteVisiteSymptomeByIdVisite(idVisite);
        }
    }
}
