/*
 * Id and label for a symptom, loaded from GlogalConfig.ConnectionCentral rather than the
 * Connection used by the status models. The int constructor calls Read, which leaves ID 0 and a
 * null label when nothing is found.
 */
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class SymptomeModel
    {

        private int _id;
        private  string _symptome;

        public SymptomeModel(){ }
        public SymptomeModel(int id)
        {
            Read(id);
        }

       public SymptomeModel(int id, string symptome)
        {
            _id = id;
            _symptome = symptome;
        }
        public int ID { get => _id; set => _id = value; }
        public string Symptome { get => _symptome; set => _symptome = value; }


        public void Read(int ID)
        {
            SymptomeModel symptomeModel = GlogalConfig.ConnectionCentral.SearchSymptomeById(ID);

            if (symptomeModel != null)
            {
                this._id = symptomeModel.ID;
                this._symptome = symptomeModel.Symptome;
            }
        }

        /// <summary>
        /// Returns the connection's list as it comes, with no filtering or copying here.
        /// </summary>
        public static List<SymptomeModel> ListAllSymptome()
        {
            return GlogalConfig.ConnectionCentral.ListALLSymptome();

        }

    }
}
