/*
 * Holds a security group's id, name and default page, and loads groups through the shared
 * GlogalConfig.Connection. The id constructor fills the instance by calling Read, while the static
 * methods return new instances or a list straight from the connection.
 */
using System.Collections.Generic;

namespace DorroVio.Model.Security
{
    public class GroupModel
    {
        private long _id;
        private string _nomgrp;
        private string _defaultPage;

        public GroupModel(long id, string nomGrp, string defaultPage)
        {
            _id = id;
            _nomgrp = nomGrp;
            _defaultPage = defaultPage;
        }

        /// <summary>
        /// If the connection returns null for this id, the fields keep their defaults: ID 0, name
        /// and default page null.
        /// </summary>
        public GroupModel(long id)
        {
            Read(id);
        }

        public long ID {
            get { return _id; }
            set { _id = value; }
        }

        public string NomGroup{
            get { return _nomgrp; }
            set { _nomgrp = value; }
        }

        public string DefaultPage
        {
            get { return _defaultPage; }
            set { _defaultPage = value; }
        }

        public void Read(long ID)
        {

            // Copies the fetched group's three fields into this instance. A null result changes
            // nothing, so an existing instance keeps its earlier values.
            GroupModel tmp = GlogalConfig.Connection.SearchGroupById(ID);
            if (tmp != null)
            {
                _id = tmp.ID;
                _nomgrp = tmp.NomGroup;
                _defaultPage = tmp.DefaultPage;
            }
        }

        public static GroupModel SearchGroupById (long id)
        { 
                return GlogalConfig.Connection.SearchGroupById(id); 
        }

        public static List<GroupModel> SearchGroup()
        {

            return GlogalConfig.Connection.SearchGroup();
        }
    }
}
