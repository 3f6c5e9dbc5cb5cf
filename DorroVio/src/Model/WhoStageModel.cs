/*
 * A patient's WHO stage entry, with a date and a text value, that is loaded by ID or listed for a
 * patient through GlogalConfig.ConnectionCentral. The linked patient is looked up through
 * Connection using Patient_Id as the EMR identifier, and one property formats the entry as a
 * single display line.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DorroVio.Model
{
    public class WhoStageModel
    {
        #region field private
        private long _id;
        private string _patient_id;
        private DateTime _dateWhoStage;
        private string _valWhoStage;
        #endregion

        #region Constructor
        public WhoStageModel()
        {

        }

        public WhoStageModel(long id)
        {
            // Loads through Read; an unknown ID leaves every field at its default.
            Read(id);
        }
        #endregion
        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Patient_Id
        {
            get { return _patient_id; }
            set { _patient_id = value; }
        }
        public PatientEMRModel PatientEMR
        {
            // Runs a new lookup on every read, passing Patient_Id as the EMR_ID, and does not
            // cache the result.
            get { return GlogalConfig.Connection.SearchPatientEMRByEMR_ID(this.Patient_Id); }
        }
        public DateTime DateWhoStage
        {
            get { return _dateWhoStage; }
            set { _dateWhoStage = value; }
        }
        public string ValWhoStage
        {
            get { return _valWhoStage; }
            set { _valWhoStage = value; }
        }
        
        public string ConcatDateWhoStageWithValWhoStage
        {
            get
            {
                // Gives the date as dd/MM/yyyy, using the culture's separator, then " - " and the
                // value; a null ValWhoStage leaves the text ending in " - ".
                return this.DateWhoStage.ToString("dd/MM/yyyy") + " - " + this.ValWhoStage;
            }
        }

        public void Read(long ID)
        {
            // A null result leaves this instance unchanged.
            WhoStageModel whoStage = GlogalConfig.ConnectionCentral.SearchWhoStageById(ID);
            if (whoStage != null)
            {
                _id = whoStage.ID;
                _patient_id = whoStage.Patient_Id;
                _dateWhoStage = whoStage.DateWhoStage;
                _valWhoStage = whoStage.ValWhoStage;
            }
        }

        public static List<WhoStageModel> ListWhoStageByEMR_ID(string Patient_Id)
        {
            return GlogalConfig.ConnectionCentral.SearchWhoStageByEMR_ID( Patient_Id);
        }
    }
}
