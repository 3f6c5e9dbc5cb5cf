/*
 * Id and label for a prescription status. It is loaded through GlogalConfig.Connection, or set
 * directly by the two-argument constructor. The int constructor calls Read, which leaves ID 0 and
 * a null label when nothing is found.
 */
namespace DorroVio.Model
{
    public class StatutOrdonnanceModel
    {
        private int _ID;
        private string _StatutOrdonnance;

        public StatutOrdonnanceModel() { }
        public StatutOrdonnanceModel(int id)
        {
            Read(id);
        }

        public StatutOrdonnanceModel(int ID, string StatutOrdonnance)
        {
            this._ID = ID;
            this._StatutOrdonnance = StatutOrdonnance;
        }

        public int ID { get => _ID; set => _ID = value; }
        public string StatutOrdonnance { get => _StatutOrdonnance; set => _StatutOrdonnance = value; }

        /// <summary>
        /// The parameter ID hides the ID property, so the copy writes through this._ID.
        /// </summary>
        public void Read(int ID)
        {
            StatutOrdonnanceModel statutOrdonnanceModel = GlogalConfig.Connection.SearchStatutOrdonnanceById(ID);

            if (statutOrdonnanceModel != null)
            {
                this._ID = statutOrdonnanceModel.ID;
                this._StatutOrdonnance = statutOrdonnanceModel.StatutOrdonnance;
            }
        }
    }
}
