/*
 * Represents one test result for a patient record keyed by an EMR_ID string, with ids that point
 * to a test type, a specimen and a visit. Each id has a companion property that loads the
 * referenced model on demand and reloads it whenever the cached object's key no longer matches the
 * id. Setting that property copies only the key. Reads go through GlogalConfig.Connection, while
 * saving, updating and the visit lookup go through GlogalConfig.ConnectionCentral. Read fills the
 * fields from a fetched copy, so the id constructor yields an object with default values when
 * nothing is found.
 */
using System;
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class TestModel
    {
        private long _id;

        private long _source_id;

        private string _EMR_ID;

        /// <summary>
        /// _typeTest_ID is the value that counts; _RefTypeTest is only a cache, and RefTypeTest
        /// replaces it when its Code drifts from this id.
        /// </summary>
        private int _typeTest_ID;
        private TypeTestModel _RefTypeTest;

        private DateTime _dateTest;

        /// <summary>
        /// Unlike the other dates this one is nullable; the nine-argument constructor leaves it
        /// null, so only Read or the property fill it.
        /// </summary>
        private DateTime? _dateResultat;

        private string _valeur;

        private string _resultat;

        private DateTime _dateImportation;

        private string _cleanValue;

        private int _specimenID;
        private RefSpecimenModel _RefSpecimen;

        /// <summary>
        /// Same id-plus-cache pairing as the test type, but the cached VisiteModel is compared on
        /// its ID rather than a Code.
        /// </summary>
        private long _visiteID;
        private VisiteModel _Visite;

        public TestModel() { }
        /// <summary>
        /// Loads through Read; if no test has this id, every field keeps its default value,
        /// including ID = 0.
        /// </summary>
        public TestModel(long id)
        {
            Read(id);
        }

        /// <summary>
        /// DateResultat, SpecimenID and VisiteID are not set here and stay null or 0, so the
        /// Specimen and Visite getters return null until those ids are assigned.
        /// </summary>
        public TestModel(long ID, long ID_Source, string EMR_ID, int TypeTestID, DateTime DateTest, string Valeur, string Resultat, DateTime DateImportation, string cleanValue)
        {
            _id = ID;
            _source_id = ID_Source;
            _EMR_ID = EMR_ID;
            _typeTest_ID = TypeTestID;
            _dateTest = DateTest;
            _valeur = Valeur;
            _resultat = Resultat;
            _dateImportation = DateImportation;
            _cleanValue = cleanValue;
        }

        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public long Source_ID
        {
            get { return _source_id; }
            set { _source_id = value; }
        }

        public string EMR_ID
        {
            get { return _EMR_ID; }
            set { _EMR_ID = value; }
        }
        /// <summary>
        /// Runs a lookup on every access and caches nothing, so each read queries the connection
        /// again.
        /// </summary>
        public PatientEMRModel PatientEMR
        {
            get { return GlogalConfig.Connection.SearchPatientEMRByEMR_ID(EMR_ID); }
        }

        public int TypeTestID
        {
            get { return _typeTest_ID; }
            set { _typeTest_ID = value; }
        }


        public TypeTestModel RefTypeTest
        {
            get
            {
                // Example: with _typeTest_ID = 7 and a cached type whose Code is 3, the cache is
                // replaced by TypeTestModel(7). A cached Code of 0 is also reloaded. Both sides of
                // the single | are evaluated, and either one alone triggers the reload. With no
                // cache and an id of 0, null is returned without any lookup.
                if (_RefTypeTest != null)
                {
                    if (_RefTypeTest.Code == 0 | _RefTypeTest.Code != _typeTest_ID)
                    {
                        _RefTypeTest = new TypeTestModel(_typeTest_ID);
                    }
                }
                else if (_typeTest_ID != 0)
                {
                    _RefTypeTest = new TypeTestModel(_typeTest_ID);
                }

                return _RefTypeTest;
            }
            // Only the Code of the assigned object is kept, not the object itself. The next get
            // compares the old cache against the new id and loads a fresh instance when they
            // differ.
            set
            {
                if (value == null)
                {
                    // Clearing to 0 leaves any old cached object in place until the getter
                    // compares it against 0.
                    _typeTest_ID = 0;
                    return;
                }
                if (_typeTest_ID != value.Code)
                {
                    _typeTest_ID = value.Code;
                }
            }
        }


        public DateTime DateTest
        {
            get { return _dateTest; }
            set { _dateTest = value; }
        }

        public DateTime? DateResultat
        {
            get { return _dateResultat; }
            set { _dateResultat = value; }
        }
        public string Valeur
        {
            get { return _valeur; }
            set { _valeur = value; }
        }

        public string Resultat
        {
            get { return _resultat; }
            set { _resultat = value; }
        }

        public DateTime DateImportation
        {
            get { return _dateImportation; }
            set { _dateImportation = value; }
        }
        public string CleanValue
        {
            get { return _cleanValue; }
            set { _cleanValue = value; }
        }

        /// <summary>
        /// Reading this runs the RefTypeTest lazy load, so building the string can query the store.
        /// </summary>
        public string ConcatDateTestWithTypeTest
        {
            // The type is left empty when RefTypeTest is null. Example output:
            // "05/03/2021 - Glucose/ Normal( 5.4 )".
            get { return DateTest.ToString("dd/MM/yyyy") + " - " + RefTypeTest?.Description + "/ " + Resultat + "( " + Valeur + " )"; }
        }

        public int SpecimenID
        {
            get { return _specimenID; }
            set { _specimenID = value; }
        }

        public RefSpecimenModel Specimen
        {
            get
            {
                // Same reload rule as RefTypeTest, keyed on _specimenID and RefSpecimenModel.Code.
                if (_RefSpecimen != null)
                {
                    if (_RefSpecimen.Code == 0 | _RefSpecimen.Code != _specimenID)
                    {
                        _RefSpecimen = new RefSpecimenModel(_specimenID);
                    }
                }
                else if (_specimenID != 0)
                {
                    _RefSpecimen = new RefSpecimenModel(_specimenID);
                }

                return _RefSpecimen;
            }
            set
            {
                if (value == null)
                {
                    _specimenID = 0;
                    return;
                }
                if (_specimenID != value.Code)
                {
                    _specimenID = value.Code;
                }
            }
        }

        public long VisiteID
        {
            get { return _visiteID; }
            set { _visiteID = value; }
        }
        public VisiteModel Visite
        {
            get
            {
                if (_Visite != null)
                {
                    // Unlike the other two references, the cached visit is checked through
                    // VisiteModel.ID.
                    if (_Visite.ID == 0 | _Visite.ID != _visiteID)
                    {
                        _Visite = new VisiteModel(_visiteID);
                    }
                }
                else if (_visiteID != 0)
                {
                    _Visite = new VisiteModel(_visiteID);
                }
                return _Visite;
            }
            set
            {
                if (value == null)
                {
                    _visiteID = 0;
                    return;
                }
                if (_visiteID != value.ID)
                {
                    _visiteID = value.ID;
                }
            }
        }

        /// <summary>
        /// Copies every persisted field, including the three reference ids, from the record
        /// returned by SearchTestById. When that record is null nothing changes, so calling Read
        /// with an unknown id on a filled object keeps its old values. Cached reference objects are
        /// left in place, and their getters refresh them when the new ids differ.
        /// </summary>
        public void Read(long ID)
        {
            TestModel s = GlogalConfig.Connection.SearchTestById(ID);

            if (s != null)
            {
                _id = s.ID;
                _source_id = s.Source_ID;
                _EMR_ID = s.EMR_ID;
                _typeTest_ID = s.TypeTestID;
                _dateTest = s.DateTest;
                _valeur = s.Valeur;
                _resultat = s.Resultat;
                _dateResultat = s.DateResultat;
                _dateImportation = s.DateImportation;
                _cleanValue = s.CleanValue;
                _specimenID = s.SpecimenID;
                _visiteID = s.VisiteID;
            }
        }

        /// <summary>
        /// Static lookup of all tests sharing one EMR_ID, read through the local Connection rather
        /// than the central one.
        /// </summary>
        public static List<TestModel> ListTestByEMR_ID(string EMR_ID)
        {
            return GlogalConfig.Connection.SearchTestByEMR_ID(EMR_ID);
        }

        /// <summary>
        /// Sends this instance and CreatedBy to the central connection's SaveTest.
        /// </summary>
        public void Save(TestModel test, string CreatedBy)
        {
            GlogalConfig.ConnectionCentral.SaveTest(this, CreatedBy);
        }

        /// <summary>
        /// Sends this instance and ModifiBy to the central connection's UpdateTest.
        /// </summary>
        public void Update(TestModel test, string ModifiBy)
        {
            GlogalConfig.ConnectionCentral.UpdateTest(this, ModifiBy);
        }

        /// <summary>
        /// Uses no instance state; returns the single test that the central connection finds for
        /// the visit id.
        /// </summary>
        public TestModel SearchTestModelByVisiteID(long ID)
        {
            return GlogalConfig.ConnectionCentral.SearchTestByVisiteId(ID);
        }
    }
}
