/*
 * Extends PatientEMRModel with DORVEFEN data: enrollment date, status, smart-card and Cin fields,
 * FPImage data, flags, and lists of AccompagnateurModel and PatientQuestionsModel items. The ID
 * constructor runs the base constructor and then Read, which overlays these fields and a few
 * inherited ones from the record that GlogalConfig.Connection returns. Related data loads lazily.
 * The two lists load on first get, and DORVEFENMod caches its model by DORVEFEN_Id. Writes go
 * through GlogalConfig.ConnectionCentral, and item saves choose insert when the item's ID is 0 and
 * update otherwise.
 */
using System;
using System.Collections.Generic;

namespace DorroVio
{
    public class PatientDORVEFENModel : PatientEMRModel
    {
        private int _DORVEFEN_Id;
        private DORVEFENModel _DORVEFEN;
        private DateTime _DateEnrollement;
        private bool _FlagEmpreinte;
        private bool _FlagSmartCard;
        private Enum_StatutPatientDORVEFEN _statut;
        private int _statut_id;
        private string _SmartCardTag;
        private string _Cin;
        private string _FPImage;
        private string _FPImageTemplate;
        private List<AccompagnateurModel> _ListeAccompagnateurs;
        private List<PatientQuestionsModel> _ListeQuestions;
        
        /// <summary>
        /// Passes the shared patient fields to the base constructor and keeps the enrollment date,
        /// status ID, smart-card tag and Cin. FPImage, the flags and the lists stay at their
        /// defaults.
        /// </summary>
        public PatientDORVEFENModel(long ID, string EMR_ID, string Nom, string Prenom, DateTime DateNaissance, string Sexe, string CodeST, string Telephone, string PrenomMere, int Site_Id, DateTime Date_EnrollementDORVEFEN, int Statut_Id, string SmartCardTag, int statutVIH_id, int statutMarital_id, string Cin) :
            base(ID, EMR_ID, Nom, Prenom, DateNaissance, Sexe, CodeST, Telephone, PrenomMere, Site_Id,statutVIH_id,statutMarital_id)
        {
            // DORVEFEN_Id here reads the property backed by the field itself, so the field is not
            // changed. No DORVEFEN ID parameter is taken.
            this._DORVEFEN_Id = DORVEFEN_Id;
            this._DateEnrollement = Date_EnrollementDORVEFEN;
            this._statut_id = Statut_Id;
            this._SmartCardTag = SmartCardTag;
            this._Cin = Cin;
        }


        /// <summary>
        /// base(ID) runs first, then Read overlays the fields stored for this ID. If the search
        /// finds nothing, the fields declared here keep their defaults.
        /// </summary>
        public PatientDORVEFENModel(long ID) : base(ID)
        {
            Read(ID);
        }

        /// <summary>
        /// Only the base constructor runs, so none of the fields declared in this class are loaded.
        /// </summary>
        public PatientDORVEFENModel(string codeSt) : base(codeSt)
        {
        }

        public PatientDORVEFENModel()
        {
        }


        /// <summary>
        /// Runs a local query on every get. DORVEFENMod caches the object instead.
        /// </summary>
        public DORVEFENModel DORVEFEN
        {
            get { return GlogalConfig.Connection.SearchDORVEFENById(this.DORVEFEN_Id); }
        }
        

        public DateTime Date_EnrollementDORVEFEN
        {
            get { return _DateEnrollement; }
            set { _DateEnrollement = value; }
        }

        public bool Flag_EmpreinteDORVEFEN
        {
            get { return _FlagEmpreinte; }
            set { _FlagEmpreinte = value; }
        }

        public bool Flag_SmartCardDORVEFEN
        {
            get { return _FlagSmartCard; }
            set { _FlagSmartCard = value; }
        }

        /// <summary>
        /// statut and Statut_Id are stored separately: setting one does not change the other, and
        /// Read fills only Statut_Id.
        /// </summary>
        public Enum_StatutPatientDORVEFEN statut
        {
            get { return _statut; }
            set { _statut = value; }
        }

        public int Statut_Id
        {
            get { return _statut_id; }
            set { _statut_id = value; }
        }

        public string SmartCardTag
        {
            get { return _SmartCardTag; }
            set { _SmartCardTag = value; }
        }

        public string Cin
        {
            get { return _Cin; }
            set { _Cin = value; }
        }

        public string FPImage
        {
            get { return _FPImage; }
            set { _FPImage = value; }
        }

        public string FPImageTemplate
        {
            get { return _FPImageTemplate; }
            set { _FPImageTemplate = value; }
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

        public DORVEFENModel DORVEFENMod
        {
            // This is the cached counterpart of DORVEFEN. It reloads when the cached model's ID is
            // 0 or differs from _DORVEFEN_Id. With no cache and an ID of 0, it returns null. The
            // setter stores only the ID, so the new model is loaded on the next get.
            get
            {
                if (_DORVEFEN != null)
                {
                    if (_DORVEFEN.ID == 0 | _DORVEFEN.ID != _DORVEFEN_Id)
                    {
                        _DORVEFEN = new DORVEFENModel(_DORVEFEN_Id);
                    }
                }
                else if (_DORVEFEN_Id != 0)
                {
                    _DORVEFEN = new DORVEFENModel(_DORVEFEN_Id);
                }
                return _DORVEFEN;
            }
            set
            {
                if (value == null)
                {
                    _DORVEFEN_Id = 0;
                    return;
                }
                if (_DORVEFEN_Id != value.ID) { _DORVEFEN_Id = value.ID; }
            }
        }

        public List<AccompagnateurModel> ListeAccompagnateurs
        {
            // Loaded from GlogalConfig.Connection by patient ID on the first get. Assigning null
            // makes the next get search again, and if the search itself returns null it runs again
            // on every get.
            get
            {
                if (_ListeAccompagnateurs == null)
                {
                    _ListeAccompagnateurs = GlogalConfig.Connection.Accompagnateur_SearchALLByPatient(ID);
                }
                return _ListeAccompagnateurs;
            }
            set
            {
                _ListeAccompagnateurs = value;
            }
        }

        public List<PatientQuestionsModel> ListeQuestions
        {
            // Follows the same load-once rule as ListeAccompagnateurs, keyed on the inherited
            // patient ID.
            get
            {
                if (_ListeQuestions == null)
                {
                    _ListeQuestions = GlogalConfig.Connection.PatientQuestions_SearchALLByPatientId(ID);
                }
                return _ListeQuestions;
            }
            set
            {
                _ListeQuestions = value;
            }
        }

        /// <summary>
        /// Being public, it can also be called on an existing instance. Besides the fields declared
        /// here, it sets the inherited ValeurChargeVirale, LibelleRegime and Adresse through their
        /// properties. Fields set by the base constructor, such as names, are not touched. The
        /// lists and the DORVEFENMod cache are not cleared, so values loaded earlier stay in place.
        /// </summary>
        public void Read(long ID)
        {
            PatientDORVEFENModel ddpa = GlogalConfig.Connection.SearchPatientDORVEFENById(ID);
            if (ddpa != null)
            {
                _DORVEFEN_Id = ddpa.DORVEFEN_Id;
                _DateEnrollement = ddpa.Date_EnrollementDORVEFEN;
                _statut_id = ddpa.Statut_Id;
                _SmartCardTag = ddpa.SmartCardTag;
                _Cin = ddpa.Cin;
                _FPImage = ddpa.FPImage;
                _FPImageTemplate = ddpa.FPImageTemplate;
                ValeurChargeVirale = ddpa.ValeurChargeVirale;
                LibelleRegime = ddpa.LibelleRegime;
                Adresse = ddpa.Adresse;
                Flag_SmartCardDORVEFEN = ddpa.Flag_SmartCardDORVEFEN;
                Flag_EmpreinteDORVEFEN = ddpa.Flag_EmpreinteDORVEFEN;
            }
            
        }

        public void Save(string Createdby)
        {
            // Writes this patient through GlogalConfig.ConnectionCentral.
            GlogalConfig.ConnectionCentral.SavePatientDORVEFEN(this, Createdby);
        }

        /// <summary>
        /// An ID of 0 selects insert, and any other ID selects update. This returns what the
        /// central connection returns, whereas SavePatientQuestion makes the same choice and
        /// returns nothing.
        /// </summary>
        public PatientQuestionsModel SaveQuestion(PatientQuestionsModel patientquestions, string Createdby)
        {
            if (patientquestions.ID == 0)
            {
                return GlogalConfig.ConnectionCentral.InsertPatientQuestion(patientquestions, Createdby);
            }
            else
            {
                return GlogalConfig.ConnectionCentral.UpdatePatientQuestion(patientquestions,Createdby);
            }
        }

        /// <summary>
        /// Makes the same insert-or-update choice by ID 0 for an AccompagnateurModel. Nothing is
        /// returned, and the cached ListeAccompagnateurs is not refreshed afterwards.
        /// </summary>
        public void SaveAccompagnateur(AccompagnateurModel accompagnateur, string Createdby)
        {
            if (accompagnateur.ID == 0)
            {
                GlogalConfig.ConnectionCentral.InsertAccompagnateur(accompagnateur, Createdby);
            }
            else
            {
                GlogalConfig.ConnectionCentral.UpdateAccompagnateur(accompagnateur, Createdby);
            }
        }

        public void SavePatientQuestion(PatientQuestionsModel patientquestions, string CreatedBy)
        {
            if (patientquestions.ID == 0)
            {
                GlogalConfig.ConnectionCentral.InsertPatientQuestion(patientquestions, CreatedBy);
            }
            else
            {
                GlogalConfig.ConnectionCentral.UpdatePatientQuestion(patientquestions, CreatedBy);
            }
        }
    }
}
