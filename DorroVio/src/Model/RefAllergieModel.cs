/*
 * Reference entry of an allergy, loaded by id or listed through GlogalConfig.ConnectionCentral.
 * Its type link is held as TypeAllergie_ID plus a lazily loaded RefTypeAllergieModel, which is
 * rebuilt when the ids stop matching.
 */
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class RefAllergieModel
    {
        private long _id;
        private string _allergie;
        private string _description;
        private int _typeAllergie_id;
        private RefTypeAllergieModel _typeAllergie;

        public RefAllergieModel()
        {

        }

        /// <summary>
        /// Reads from the store; an unknown ID leaves ID at 0 and the text fields null.
        /// </summary>
        public RefAllergieModel(long ID)
        {
            Read(ID);
        }


        public long ID
        {

            get { return _id; }
            set { _id = value; }
        }

        public string Allergie
        {

            get { return _allergie; }
            set { _allergie = value; }
        }

        public string Description
        {

            get { return _description; }
            set { _description = value; }
        }

        public int TypeAllergie_ID
        {

            get { return _typeAllergie_id; }
            set { _typeAllergie_id = value; }
        }

        
        /// <summary>
        /// Excluded from Newtonsoft.Json serialization, so serializing an instance does not call
        /// this getter and trigger a lookup. A cached type whose ID is 0 or differs from
        /// _typeAllergie_id is replaced; with id 0 and no cache it returns null.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public RefTypeAllergieModel RefTypeAllergie
        {
            get
            {
                if (_typeAllergie != null)
                {
                    if (_typeAllergie.ID == 0 || _typeAllergie.ID != _typeAllergie_id)
                    { _typeAllergie = new RefTypeAllergieModel(_typeAllergie_id); }

                }
                else
                {
                    if (_typeAllergie_id != 0)
                    {
                        _typeAllergie = new RefTypeAllergieModel(_typeAllergie_id);
                    }
                }
                return _typeAllergie;

            }
            // A null value clears both the id and the cache; a non-null value only changes the id
            // and leaves the reload to the getter.
            set
            {
                if (value == null)
                {
                    _typeAllergie_id = 0;
                    _typeAllergie = null;
                }
                else
                {
                    if (_typeAllergie_id != value.ID)
                        _typeAllergie_id = value.ID;
                }

            }

        }


        /// <summary>
        /// Copies the stored fields only; the getter refreshes the cached type if TypeAllergie_ID
        /// changed.
        /// </summary>
        public void Read(long ID)
        {

            RefAllergieModel refAllergie = GlogalConfig.ConnectionCentral.SearchRefAllergieById(ID);
            if (refAllergie != null)
            {
                _id = refAllergie.ID;
                _allergie = refAllergie.Allergie;
                _description = refAllergie.Description;
                _typeAllergie_id = refAllergie.TypeAllergie_ID;


            }


        }

        public static List<RefAllergieModel> ListRefAllergie()
        {
            return GlogalConfig.ConnectionCentral.SearchRefAllergie();
        }
    }
}
