/*
 * Merges a batch of registry patients into local patient records, one patient at a time in list
 * order. Each incoming record is first mapped into a staging PatientEMRModel: missing dates become
 * the default date constant, and the institution code resolves to a site through the local
 * connection. A lookup by CodeST and institution code then picks the path. With no match, a new
 * record is built from the staging values and saved. With a match whose CodeST and birth date are
 * equal, the stored record is reloaded, overwritten and updated. Both writes use
 * EnumAndConstant._user.
 */
using System;
using System.Collections.Generic;

namespace DorroVio.Model
{
   /// <summary>
   /// Patient record as received from the central registry; property names match the incoming JSON.
   /// </summary>
   public class PatientSALVH
    {
        /// <summary>
        /// Copied to EMR_ID on both the insert path and the update path.
        /// </summary>
        public  string emrId { get; set; }
        public bool dossierSupprimerYn { get; set; }
        public string nomInstitution { get; set; }
        public int? idInstitution { get; set; }
        public string nomComplet { get; set; }
        public string nom { get; set; }
        public string prenom { get; set; }
        public string numeroTelephone { get; set; }
        /// <summary>
        /// A null value maps to the default date. The update check then compares that default with
        /// the stored birth date.
        /// </summary>
        public DateTime? datenaissance { get; set; }
        public string sexe { get; set; }
        /// <summary>
        /// Used in the local lookup and compared again before any update, so it is part of the
        /// matching key.
        /// </summary>
        public string codeST { get; set; }
        /// <summary>
        /// Becomes DerniereVisite; null maps to the default date.
        /// </summary>
        public DateTime? lastDispPhar { get; set; }
        /// <summary>
        /// Becomes DateRendezVous; null maps to the default date.
        /// </summary>
        public DateTime? lastRdvzPhar { get; set; }
        public int? mpiRef { get; set; }
        public int idSource { get; set; }
        public int id { get; set; }
        public int idpatient { get; set; }
        public string adresse { get; set; }
        public string altPhone { get; set; }
        public string source { get; set; }
        public DateTime? arvEnrolDate { get; set; }
        public DateTime? dateDeces { get; set; }
        public DateTime? dateTransfert { get; set; }
        /// <summary>
        /// Becomes PrenomMere.
        /// </summary>
        public string prenomere { get; set; }
        public string statutPatient { get; set; }
        public int altmpiRef { get; set; }
        public DateTime? dateRemplissage { get; set; }
        public string altPhone1 { get; set; }
        public string altPhone2 { get; set; }
        public string altPhone3 { get; set; }
        public string altPhone4 { get; set; }
        public string occupation { get; set; }
        public string pseudo { get; set; }
        /// <summary>
        /// Stored as CommuneResidence_Id as it stands, with no lookup against local communes.
        /// </summary>
        public int lrcommuneId { get; set; }
        public string lncommune { get; set; }
        public string communeResidence { get; set; }
        public string departementResidence { get; set; }
        public string reseauInstitution { get; set; }
        public string communeInstitution { get; set; }
        public string arrondissementInstitution { get; set; }
        public string departementInstitution { get; set; }
        public int idReseauInstitution { get; set; }
        public int idCommuneInstitution { get; set; }
        public int idArrondissementInstitution { get; set; }
        public int idDepartementInstitution { get; set; }
        public string nomCompletguest { get; set; }
        public string telephoneguest { get; set; }
        public string adresseguest { get; set; }
        public string prenommereguest { get; set; }
        /// <summary>
        /// An int that is turned into text with ToString both for the site lookup and for the
        /// patient lookup. Both searches therefore see the same string.
        /// </summary>
        public int codeInstitution { get; set; }
       

       

        /// <summary>
        /// Merges registry patients into local records. A patient with no local match on CodeST and
        /// institution is inserted. A match is updated only when CodeST and birth date are both
        /// equal; otherwise it is left as is.
        /// </summary>
        public static void TraitementDonnees(List<PatientSALVH> listpatient)
        {
           

            List<PatientEMRModel> lstPatientEMR = new List<PatientEMRModel>();
            foreach (PatientSALVH patient in listpatient)
            {
                 // Staging copy of the mapped values; it is never saved itself, only read from
                 // when filling the record that is written.
                 PatientEMRModel _patientModel = new PatientEMRModel();
                _patientModel.Nom = patient.nom;
                _patientModel.Prenom = patient.prenom;
                _patientModel.CodeST = patient.codeST;
                // A missing birth date becomes the default date, so an update compares against
                // that default and not against null.
                if (!patient.datenaissance.HasValue) {
                    _patientModel.DateNaissance = Convert.ToDateTime(EnumAndConstant._defaultDate);
                }
                else {
                    _patientModel.DateNaissance = Convert.ToDateTime(patient.datenaissance);
                }
                _patientModel.Sexe = patient.sexe;
                _patientModel.PrenomMere = patient.prenomere;
                // The institution code is looked up as the site's CodeSite, as text.
                SiteModel site = GlogalConfig.Connection.SearchSiteByCodeSite(patient.codeInstitution.ToString());
                // With no matching site, Site_Id is left unset here and in the records built
                // below.
                if (site != null)
                {
                    _patientModel.Site_Id=site.ID;
                }
                _patientModel.Adresse = patient.adresse;
                _patientModel.Telephone = patient.numeroTelephone;
                // The same default-date rule as for the birth date, so these two columns never
                // receive null.
                if (!patient.lastDispPhar.HasValue)
                {
                    _patientModel.DerniereVisite = Convert.ToDateTime(EnumAndConstant._defaultDate);
                }
                else
                {
                    _patientModel.DerniereVisite = Convert.ToDateTime(patient.lastDispPhar);
                }
                if (!patient.lastRdvzPhar.HasValue)
                {
                    _patientModel.DateRendezVous = Convert.ToDateTime(EnumAndConstant._defaultDate);
                }
                else
                {
                    _patientModel.DateRendezVous = Convert.ToDateTime(patient.lastRdvzPhar);
                }

                _patientModel.EMR_ID = patient.emrId;
                _patientModel.CommuneResidence_Id = patient.lrcommuneId;

               

                // Nothing reads this list after patients are added to it.
                lstPatientEMR.Add(_patientModel);

                // The list is created before the loop, so this test always passes and every
                // patient goes on to the lookup below.
                if (lstPatientEMR!=null)
                {
                    // The institution code the site was looked up with, so a patient whose
                    // institution has no site does not stop the rest of the batch.
                    PatientEMRModel patientEMRModelSearch = GlogalConfig.Connection.SearchPatientEMRByCODESTAndInstitution(patient.codeST, patient.codeInstitution.ToString());
                    // No local patient has this CodeST and institution pair, so the patient is
                    // inserted.
                    if (patientEMRModelSearch == null)
                    {
                        // A separate instance filled field by field from the staging copy; the
                        // same fields are copied as on the update path.
                        PatientEMRModel _PatientEMRModel = new PatientEMRModel();

                        _PatientEMRModel.DateRendezVous = _patientModel.DateRendezVous;
                        _PatientEMRModel.DerniereVisite = _patientModel.DerniereVisite;
                        _PatientEMRModel.EMR_ID = _patientModel.EMR_ID;
                        _PatientEMRModel.CodeST = _patientModel.CodeST;
                        _PatientEMRModel.Nom = _patientModel.Nom;
                        _PatientEMRModel.Prenom = _patientModel.Prenom;
                        _PatientEMRModel.PrenomMere = _patientModel.PrenomMere;
                        _PatientEMRModel.Sexe = _patientModel.Sexe;
                        _PatientEMRModel.DateNaissance = _patientModel.DateNaissance;
                        if (site != null)
                        {
                            _PatientEMRModel.Site_Id = site.ID;
                        }
                        _PatientEMRModel.Adresse = _patientModel.Adresse;
                        _PatientEMRModel.Telephone = _patientModel.Telephone;
                        _PatientEMRModel.CommuneResidence_Id = _patientModel.CommuneResidence_Id;

                        // The instance is passed to its own Save, with the constant user recorded
                        // as creator.
                        _PatientEMRModel.Save(_PatientEMRModel, EnumAndConstant._user);
                    }
                    else
                    {
                        // Example: incoming CodeST "A1" born 01/01/1990 against stored "A1" born
                        // 01/01/1991 fails this test. That record is neither inserted nor updated,
                        // and the stored values stay. The comparison is an ordinal string equality
                        // plus an exact DateTime equality, so time parts must match too.
                        if (_patientModel.CodeST == patientEMRModelSearch.CodeST && _patientModel.DateNaissance== patientEMRModelSearch.DateNaissance)
                        {
                            // Reloads the stored patient by its ID before overwriting it, so
                            // fields not set below keep their stored values.
                            PatientEMRModel _PatientEMRModel = new PatientEMRModel(patientEMRModelSearch.ID);

                            // Only these fields, plus Site_Id when a site was found, replace the
                            // reloaded values; any other stored field is kept.
                            _PatientEMRModel.DateRendezVous = _patientModel.DateRendezVous;
                            _PatientEMRModel.DerniereVisite = _patientModel.DerniereVisite;
                            _PatientEMRModel.EMR_ID = _patientModel.EMR_ID;
                            _PatientEMRModel.CodeST = _patientModel.CodeST;
                            _PatientEMRModel.Nom = _patientModel.Nom;
                            _PatientEMRModel.Prenom = _patientModel.Prenom;
                            _PatientEMRModel.PrenomMere = _patientModel.PrenomMere;
                            _PatientEMRModel.Sexe = _patientModel.Sexe;
                            _PatientEMRModel.DateNaissance = _patientModel.DateNaissance;
                            if (site != null)
                            {
                                _PatientEMRModel.Site_Id = site.ID;
                            }
                            _PatientEMRModel.Adresse = _patientModel.Adresse;
                            _PatientEMRModel.Telephone = _patientModel.Telephone;
                            _PatientEMRModel.CommuneResidence_Id = _patientModel.CommuneResidence_Id;

                            // The update path calls UpdatePatient instead of Save, so an existing
                            // record is rewritten rather than created again.
                            _PatientEMRModel.UpdatePatient(_PatientEMRModel, EnumAndConstant._user);
                        }
                    }
                }
            }
        }


    }
}
