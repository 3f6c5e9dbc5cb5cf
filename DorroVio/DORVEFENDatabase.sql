-- Schema of the local SQLite base (DORVEFENDatabase.db3 in the user's Documents folder).
-- Dates are stored as text (YYYY-MM-DD), except PatientEMR.DerniereVisite, a Julian day.

CREATE TABLE DORVEFEN (
    ID INTEGER PRIMARY KEY,
    Code_DORVEFEN TEXT,
    TypeDORVEFEN_Id INTEGER,
    Nom TEXT,
    Adresse TEXT,
    Telephone TEXT,
    Commune_Id INTEGER,
    Latitude REAL,
    Longitude REAL
);

CREATE TABLE Site (
    ID INTEGER PRIMARY KEY,
    CodeSite TEXT,
    Nom TEXT,
    Commune_Id INTEGER,
    Id_Reseau INTEGER
);

CREATE TABLE Abonnement (
    ID INTEGER PRIMARY KEY,
    Site_Id INTEGER,
    DORVEFEN_Id INTEGER,
    DateAbonnement TEXT,
    Statut_Abonnement_Id INTEGER
);

CREATE TABLE PatientEMR (
    ID INTEGER PRIMARY KEY,
    EMR_ID TEXT,
    CodeST TEXT,
    Nom TEXT,
    Prenom TEXT,
    Sexe TEXT,
    Telephone TEXT,
    PrenomMere TEXT,
    CommuneResidence_Id INTEGER,
    Site_Id INTEGER,
    DerniereVisite REAL,
    DateNaissance TEXT,
    Adresse TEXT,
    Commune_Id INTEGER,
    DateChargeVirale TEXT,
    DateRendezVous TEXT,
    ValeurChargeVirale TEXT
);

CREATE TABLE PatientDORVEFEN (
    ID INTEGER PRIMARY KEY,
    EMR_ID TEXT,
    DORVEFEN_Id INTEGER,
    Date_EnrollementDORVEFEN TEXT,
    Flag_EmpreinteDORVEFEN INTEGER,
    Flag_SmartCardDORVEFEN INTEGER,
    SmartCardTag TEXT,
    Statut_Id INTEGER
);

CREATE TABLE Personne (
    ID INTEGER PRIMARY KEY,
    Nom TEXT,
    Prenom TEXT,
    Telephone TEXT,
    Sexe TEXT
);

CREATE TABLE Accompagnateur (
    Personne_ID INTEGER,
    PatientDORVEFEN_ID INTEGER
);

CREATE TABLE Question (
    ID INTEGER PRIMARY KEY,
    Libelle TEXT
);

CREATE TABLE PatientQuestions (
    ID INTEGER PRIMARY KEY,
    PatientDORVEFEN_Id INTEGER,
    Question_Id INTEGER,
    Reponse TEXT
);

CREATE TABLE CategorieMedicament (
    ID INTEGER PRIMARY KEY,
    NomCategorie TEXT
);

CREATE TABLE Medicament (
    ID INTEGER PRIMARY KEY,
    Nom TEXT,
    NomAbrege TEXT,
    Dosage TEXT,
    Categorie_Id INTEGER
);

CREATE TABLE Ordonnance (
    ID INTEGER PRIMARY KEY,
    EMR_ID TEXT,
    DORVEFEN_ID INTEGER,
    Patient_ID INTEGER,
    DateIssued TEXT,
    Duree INTEGER,
    Statut_ID INTEGER,
    TypeOrdonnance_ID INTEGER,
    TypeIdentification_ID INTEGER,
    Dispense_ID INTEGER,
    DateLivraison TEXT,
    FlagSync INTEGER DEFAULT 0,
    ModifBy TEXT,
    DateModif TEXT
);

CREATE TABLE DetailOrdonnance (
    ID INTEGER PRIMARY KEY,
    Ordonnance_Id INTEGER,
    Dispense_Id INTEGER,
    Medicament_Id INTEGER,
    Posologie TEXT,
    QteCommande INTEGER,
    QteLivree INTEGER,
    ModifBy TEXT,
    DateModif TEXT
);

CREATE TABLE PaquetMedicament (
    CodeBarre TEXT PRIMARY KEY,
    Ordonnance_ID INTEGER,
    Site_ID INTEGER,
    Statut_ID INTEGER,
    EstLivreDORVEFEN INTEGER,
    Commentaire TEXT
);

CREATE TABLE REF_Type_Visite (
    CODE INTEGER PRIMARY KEY,
    DESCRIPTION TEXT
);

CREATE TABLE Parametre (
    ID TEXT PRIMARY KEY,
    Value TEXT
);

CREATE TABLE S_User (
    ID INTEGER PRIMARY KEY,
    USER_ID TEXT,
    Nom TEXT,
    Prenom TEXT,
    Password TEXT,
    DORVEFEN_Id INTEGER,
    Group_ID INTEGER,
    ActifYN INTEGER,
    ConnecterYN INTEGER,
    MustChangePassword INTEGER,
    AccessToken TEXT,
    TokenDateFin TEXT,
    FlagSync INTEGER DEFAULT 0,
    ModifBy TEXT,
    DateModif TEXT
);

CREATE TABLE S_Group (
    Group_ID INTEGER PRIMARY KEY,
    GroupDesc TEXT,
    defaultPage TEXT
);

CREATE TABLE S_Rights (
    Right_ID INTEGER PRIMARY KEY,
    Privilege TEXT
);

CREATE TABLE S_Objects (
    Object_ID INTEGER PRIMARY KEY,
    Object TEXT,
    ObjectDescription TEXT,
    ObjectType TEXT,
    fullPath TEXT
);

-- The right (S_Rights) that a group holds on an object.
CREATE TABLE S_Object_Grp (
    Object_ID INTEGER,
    Group_ID INTEGER,
    Right_ID INTEGER
);
