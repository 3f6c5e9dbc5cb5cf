/*
 * Holds a right's id and name, filled directly or by id through Read, which copies the record that
 * GlogalConfig.Connection returns for that id.
 */
namespace DorroVio.Model.Security
{
    public class RightModel
    {
        private long _id;
        private string _nomright;

        public RightModel(long ID, string NomRight)
        {
            _id = ID;
            _nomright = NomRight;
        }

        public RightModel(long id)
        {
            Read(id);
        }

        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string NomRight
        {
            get { return _nomright; }
            set { _nomright = value; }
        }

        public void Read(long ID)
        {
            // A null result leaves the fields unchanged, so a right built by id that the
            // connection returns null for has ID 0 and a null name.
            RightModel tmp = GlogalConfig.Connection.SearchRightById(ID);
            if (tmp != null)
            {
                _id = tmp.ID;
                _nomright = tmp.NomRight;
            }
        }

        public static RightModel SearchRightById(long id)
        {
            return GlogalConfig.Connection.SearchRightById(id);
        }
    }
}
