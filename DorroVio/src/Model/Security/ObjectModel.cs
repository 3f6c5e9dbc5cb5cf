/*
 * Describes a secured object by id, name, description, type and full path. It is filled directly,
 * by id through Read against GlogalConfig.Connection, or by name alone. Static methods pass the id
 * lookup and a group's rights check straight to that connection.
 */
namespace DorroVio.Model.Security
{
    public class ObjectModel
    {
        private long _id;
        private string _object;
        private string _objectdesc;
        private string _objecttype;
        private string _fullPath;

        public ObjectModel(long ID, string Object, string ObjectDescription, string ObjectType, string fullPath)
        {
            _id = ID;
            _object = Object;
            _objectdesc = ObjectDescription;
            _objecttype = ObjectType;
            _fullPath = fullPath;
        }

        /// <summary>
        /// A null lookup result leaves ID 0 and all four strings null.
        /// </summary>
        public ObjectModel(long id)
        {
            Read(id);
        }

        /// <summary>
        /// Only the name is set here; ID stays 0, and description, type and path stay null.
        /// </summary>
        public ObjectModel(string Object)
        {
            _object = Object;
        }

        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Object
        {
            get { return _object; }
            set { _object = value; }
        }

        public string ObjectDesc
        {
            get { return _objectdesc; }
            set { _objectdesc = value; }
        }

        public string ObjectType
        {
            get { return _objecttype; }
            set { _objecttype = value; }
        }

        public string FullPath
        {
            get { return _fullPath; }
            set { _fullPath = value; }
        }

        public void Read(long ID)
        {
            // All five fields are copied from the fetched record. When the result is null, the
            // instance keeps whatever values it already had.
            ObjectModel tmp = GlogalConfig.Connection.SearchObjectById(ID);
            if (tmp != null)
            {
                _id = tmp.ID;
                _object = tmp.Object;
                _objectdesc = tmp.ObjectDesc;
                _objecttype = tmp.ObjectType;
                _fullPath = tmp.FullPath;
            }
        }
        public static ObjectModel SearchObjectById(long id)
        {
            return GlogalConfig.Connection.SearchObjectById(id);
        }

        /// <summary>
        /// Returns the connection's string answer for the named object and group id unchanged; this
        /// method adds no checks of its own.
        /// </summary>
        public static string VerifyRightOnObject(string ObjectRequested, long _grpUser)
        {

            return GlogalConfig.Connection.VerifyRightOnObject(ObjectRequested,_grpUser);

        }



    }
}
