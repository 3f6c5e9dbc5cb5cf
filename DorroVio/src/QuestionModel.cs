/*
 * Describes a question by its integer ID and text label. The ID constructor loads one question
 * through GlogalConfig.Connection, while SearchAll lists every question through
 * GlogalConfig.ConnectionCentral.
 */
using System.Collections.Generic;

namespace DorroVio
{
    public class QuestionModel
    {

        #region Variables

        private int _ID;
        private string _Libelle;

        #endregion

        #region Constructeurs
        public QuestionModel(int iD) //modifier si Le nombre de champs change
        {
            Read(iD);
        }

        public QuestionModel(int id, string libelle) //modifier si Le nombre de champs change
        {
            _ID = id;
            _Libelle = libelle;
        }

        public QuestionModel() { }

        #endregion

        #region Proprietes

        public int ID { get => _ID; set => _ID = value; }
        public string Libelle { get => _Libelle; set => _Libelle = value; }

        #endregion

        #region Methodes

        /// <summary>
        /// When no question matches, ID stays 0 and Libelle stays null, even though the constructor
        /// was given an id.
        /// </summary>
        private void Read(int id)
        {
           QuestionModel question= GlogalConfig.Connection.Questions_SearchById(id);
            if (question!= null)
            {
                _ID = question.ID;
                _Libelle = question.Libelle;
            }
            
        }

        /// <summary>
        /// Returns whatever list ConnectionCentral.Questions_SearchALL returns, without copying or
        /// filtering it.
        /// </summary>
        public static List<QuestionModel> SearchAll() {
            return GlogalConfig.ConnectionCentral.Questions_SearchALL();
        }

        #endregion
    }
}
