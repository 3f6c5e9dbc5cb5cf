/*
 * Represents one answer a patient gave to one question, linked to the patient and the question by
 * their IDs. The ID constructor fills the four fields from GlogalConfig.ConnectionCentral through
 * Read. The Question property resolves the question text through GlogalConfig.Connection.
 */
namespace DorroVio
{
    public class PatientQuestionsModel
    {

        #region Variables

        private long _ID;
        private long _PatientDORVEFEN_ID;
        private int _Question_ID;
        private string _Reponse;

        #endregion Variables

        #region "Constructeurs"

        /// <summary>
        /// Loads the answer from the central database; if none has this ID, every field keeps its
        /// default.
        /// </summary>
        public PatientQuestionsModel(long iD) //modifier si Le nombre de champs change
        {
            Read(iD);
        }

        public PatientQuestionsModel(long ID, int Questions_id, long PatientDORVEFEN_ID, string Reponse) //modifier si Le nombre de champs change
        {
            _ID = ID;
            _Question_ID = Questions_id;
            _PatientDORVEFEN_ID = PatientDORVEFEN_ID;
            _Reponse = Reponse;
        }

        public PatientQuestionsModel() { }

        #endregion "Constructeurs"

        #region Proprietes

        public long ID { get => _ID; set => _ID = value; }
        public long PatientDORVEFEN_ID { get => _PatientDORVEFEN_ID; set => _PatientDORVEFEN_ID = value; }
        public int Question_ID { get => _Question_ID; set => _Question_ID = value; }
        public string Reponse { get => _Reponse; set => _Reponse = value; }
        /// <summary>
        /// Not cached: each read queries the connection with the current Question_ID.
        /// </summary>
        public QuestionModel Question
        {
            get => GlogalConfig.Connection.Questions_SearchById(_Question_ID);
        }

        #endregion Proprietes

        #region Methodes

        /// <summary>
        /// Private, so it runs only from the ID constructor. It copies all four fields at once, or
        /// none when the lookup returns null.
        /// </summary>
        private void Read(long id)
        {
            PatientQuestionsModel item = GlogalConfig.ConnectionCentral.PatientQuestions_SearchByID(id);
            if (item != null)
            {
                _ID = item.ID;
                _PatientDORVEFEN_ID = item.PatientDORVEFEN_ID;
                _Question_ID = item.Question_ID;
                _Reponse = item.Reponse;
            }
        }

        #endregion Methodes


    }
}
