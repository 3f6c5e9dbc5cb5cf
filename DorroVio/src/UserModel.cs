/*
 * Represents an application account and wraps the account operations of GlogalConfig.Connection.
 * The login constructor encrypts the password with Encrypteur and asks the connection for a
 * matching user, and the ID constructor loads a user by ID. Both copy the result through
 * SetProperties, which leaves the fields untouched when the lookup returns null. The parameterless
 * constructor applies fixed defaults through BlankProperties instead. Site and GroupU are caches
 * rebuilt from the stored IDs whenever they fall out of step. The static methods forward straight
 * to the connection.
 */
using DorroVio.Model.Security;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DorroVio
{
    public class UserModel
    {
        #region Variables

        private long _ID;
        private int _IdDORVEFEN;
        private int _Site_Id;
        /// <summary>
        /// Cache for the Site property; _Site_Id decides which site it returns.
        /// </summary>
        private SiteModel _Site;
        private string _UserName; //Critere de Recherche
        private string _password;
        private string _Nom;
        private string _Prenom;
        private string _Email;
        private long _Group_ID;
        private bool _ActifYN;
        /// <summary>
        /// Overwritten by the Actif getter on each read, so it only mirrors _ActifYN.
        /// </summary>
        private string _Actif;
        private DateTime _LastLogin;
        private bool _ConnecterYN;
        private bool _MustChangePassword;
        private string _defaultPage;
        private int _Reseau_ID;
        /// <summary>
        /// Cache for GroupU, rebuilt when its ID differs from _Group_ID or is 0.
        /// </summary>
        private GroupModel _group;
        #endregion Variables

        #region "Constructeurs"

        /// <summary>
        /// Gives a new account empty strings, marks it active and required to change its password,
        /// and sets LastLogin to the current local time.
        /// </summary>
        public UserModel()
        {
            BlankProperties();
        }

        public UserModel(string usr, string password)
        {
            // The encrypted form of the password, not the plain text, is passed to VerifyUser.
            // BlankProperties is not called here, so on no match the fields keep their type
            // defaults: ID 0, null strings and ActifYN false.
            var u = VerifyUser(usr, Encrypteur.Encrypt(password));
            SetProperties(u);
        }

        public UserModel(long UserID)
        {
            var u = Read(UserID);
            SetProperties(u);
        }

        #endregion "Constructeurs"

        #region Proprietes

        public long ID { get => _ID; set => _ID = value; }
        public string USER_ID { get => _UserName; set => _UserName = value; }
        public string Password { get => _password; set => _password = value; }
        public string Nom { get => _Nom; set => _Nom = value; }
        public string Prenom { get => _Prenom; set => _Prenom = value; }
        public string Email { get => _Email; set => _Email = value; }
        public int DORVEFEN_Id { get => _IdDORVEFEN; set => _IdDORVEFEN = value; }
        public int Site_Id { get => _Site_Id; set => _Site_Id = value; }
        public SiteModel Site {
            get {
                if (_Site != null)
                {
                    // The cache is kept only while its ID is non-zero and matches _Site_Id. With
                    // no cache and _Site_Id 0, Site returns null.
                    if (_Site.ID == 0 || _Site.ID != _Site_Id) {
                        _Site =new SiteModel(_Site_Id);
                    }
                }
                else
                {
                    if (_Site_Id != 0)
                    {
                        _Site = new SiteModel(_Site_Id);
                    }
                }
                return _Site;
            }
            // Only _Site_Id changes, and the next get rebuilds the cache. For example, moving from
            // site 3 to site 7 makes the getter build SiteModel(7).
            set
            {
                if (value == null)
                {
                    _Site_Id = 0;
                }
                else
                {
                    if (_Site_Id != value.ID)
                    {
                        _Site_Id = value.ID;
                    }
                }
            } }
        public long Group_ID { get => _Group_ID; set => _Group_ID = value; }
        public bool ConnecterYN { get => _ConnecterYN; set => _ConnecterYN = value; }
        public bool ActifYN { get => _ActifYN; set => _ActifYN = value; }
        /// <summary>
        /// Returns "Oui" when ActifYN is true and "Non" otherwise.
        /// </summary>
        public string Actif
        {
            get {
                if (_ActifYN)
                {
                    _Actif = "Oui";
                }
                else
                {
                    _Actif = "Non";
                }
                return _Actif; }
        }
        public bool MustChangePassword { get => _MustChangePassword; set => _MustChangePassword = value; }
        public DateTime LastLogin { get => _LastLogin; set => _LastLogin = value; }
        public int Reseau_Id { get => _Reseau_ID; set => _Reseau_ID = value; }
        /// <summary>
        /// Not cached: each read queries GlogalConfig.Connection with DORVEFEN_Id.
        /// </summary>
        public DORVEFENModel DORVEFEN { get => GlogalConfig.Connection.SearchDORVEFENById(DORVEFEN_Id); }
        public string DefaultPage { get => _defaultPage; set => _defaultPage = value; }
        /// <summary>
        /// Excluded from JSON, so only Group_ID is serialized. The getter builds a GroupModel even
        /// for Group_ID 0, and a cached ID of 0 forces a rebuild on every read.
        /// </summary>
        [JsonIgnore]
        public GroupModel GroupU
        {
            get
            {
                if (_group != null)
                {
                    if (_group.ID == 0 || _group.ID != _Group_ID) {
                        _group = new GroupModel(_Group_ID);
                    }
                }
                else
                {
                    _group = new GroupModel(_Group_ID);
                }
                return _group;
            }
            set
            {
                if (value == null)
                {
                    _Group_ID = 0;
                }
                else
                {
                    if (_Group_ID != value.ID)
                    {
                        _Group_ID = value.ID;
                    }
                }
            }
        }
        /// <summary>
        /// Puts two spaces between first and last name.
        /// </summary>
        public string NomComplet { get => Prenom+"  "+Nom; }
        public string NomCompletWithSiteAffecte {
            get {
                // Reads Site, so it can trigger a SiteModel lookup. For example, with site "Nord"
                // the result is "Ana  Lima (Nord)", and with _Site_Id 0 it is "Ana  Lima " with a
                // trailing space.
                string siteAffecte = _Site_Id == 0 ? "" : "(" + Site.Nom + ")";
                return Prenom + "  " + Nom +" "+ siteAffecte;
            }
        }
        #endregion Proprietes

        #region Methodes

        /// <summary>
        /// Virtual, so a subclass can change the defaults used by the parameterless constructor.
        /// </summary>
        protected virtual void BlankProperties()
        {
            _ID = 0;
            _UserName = "";
            _Nom = "";
            _Prenom = "";
            _Email = "";
            _password = "";
            _MustChangePassword = true;
            _Site_Id = 0;
            _defaultPage = "";
            _ActifYN = true;
            _ConnecterYN = false;
            _Group_ID = 0;
            _IdDORVEFEN = 0;
            _LastLogin = DateTime.Now;
        }

        /// <summary>
        /// Copies u field by field and does nothing when u is null.
        /// </summary>
        protected virtual void SetProperties(UserModel u)
        {
            if (u != null)
            {
                _ID = u.ID;
                _UserName = u.USER_ID;
                _Nom = u.Nom;
                _Prenom = u.Prenom;
                _Email = u.Email;
                _password = u.Password;
                _MustChangePassword = u.MustChangePassword;
                _Site_Id = u.Site_Id;
                // This value is replaced a few lines below by the group's DefaultPage, so the
                // group's page is the one kept.
                _defaultPage = u.DefaultPage;
                _ActifYN = u.ActifYN;
                _ConnecterYN = u.ConnecterYN;
                _Group_ID = u.Group_ID;
                // Private fields of u are read directly, which is allowed because u is the same
                // class.
                _IdDORVEFEN = u._IdDORVEFEN;
                _LastLogin = u.LastLogin;
                // Reading u.GroupU builds a GroupModel from u's Group_ID, so this step depends on
                // that lookup succeeding.
                _defaultPage = u.GroupU.DefaultPage;
                _Reseau_ID = u._Reseau_ID;
            }
        }
        /// <summary>
        /// Static lookup by ID through the connection's VerifyUser overload that takes a long.
        /// </summary>
        public static UserModel Read(long UserID)
        {
            return GlogalConfig.Connection.VerifyUser(UserID);
        }
        public static UserModel VerifyUser(string username, string mot_de_passe)
        {
            // Passes null as the third argument and returns the connection's result unchanged,
            // null included.
            return GlogalConfig.Connection.VerifyUser(username, mot_de_passe, null);

        }
        public void Save(UserModel usr, string CreatedBy)
        {
            // Sends this instance and the CreatedBy name to SaveUser.
            GlogalConfig.Connection.SaveUser(this, CreatedBy);
        }

        // Méthode qui modifie le mot de passe utilisateur. 
        public static int UpdatePassword(UserModel usr, string motPasse)
        {
            // Returns the integer result of the connection's UpdatePassword as is.
            return GlogalConfig.Connection.UpdatePassword(usr, motPasse);
        }
        // Méthode qui modifie le statut de connexion d'un utilisateur. 
        public static bool SetConnectedStatus(UserModel usr, bool valConn)
        {
            return GlogalConfig.Connection.SetConnectedStatus(usr, valConn);
        }
        public static string ChangePassword(UserModel usr, string oldPassword, string newPassword, string confirmPassword)
        {

            // All three passwords go to the connection, and its string result is returned
            // unchanged.
            return GlogalConfig.Connection.ChangePassword(usr, oldPassword, newPassword, confirmPassword);

        }
        public static List<UserModel> ListAllUsers()
        {
            return GlogalConfig.Connection.ListALLUser();
        }

        public static List<UserModel> ListUserByGroup(long groupID, string critere)
        {
            return GlogalConfig.Connection.ListUserByGroup(groupID, critere);
        }

        public static bool SetUserActifYN(long usrID,bool valConn)
        {
            // Takes a user ID rather than a UserModel, so no instance needs to be loaded first.
            return GlogalConfig.Connection.SetUserActifYN(usrID, valConn);
        }
        public static string GetAccessToken(string User_ID)
        {
            // Returns whatever token string the connection gives for this user name.
            return GlogalConfig.Connection.GetAccessToken(User_ID);
        }
        #endregion Methodes

    }
}
