/*
 * Defines the enumerations for database kind, user groups, statuses, identification methods and
 * visit types, and every member carries an explicit integer value starting at 1.
 */
namespace DorroVio
{
    public enum Enum_DbType { SqlServer = 1, SqlLite = 2 , SqlWebAPI =3};

    public enum Enum_EnGrossesse { Oui = 1, Non = 2, Inconnu = 3 };

    public enum Enum_GroupUser { Administrateur = 1, DORVEFEN_Local = 2, DORVEFEN_Manager = 3, Site = 4, Viewer = 5 };

    public enum Enum_StatutAbonnement { Actif = 1, Annule = 2 };

    public enum Enum_StatutDORVEFEN { Actif = 1, Inactif = 2 };

    public enum Enum_StatutOrdonnance { ADispense = 1, DispensePartiellement = 2, DispenseTotalement = 3, Annule = 4 };

    /// <summary>
    /// Paquet statuses run from 1 to 8, so the zero default of an unset field of this type names
    /// none of them.
    /// </summary>
    public enum Enum_StatutPaquetOrdonnance
    {
        AttenteTag = 1,
        AttenteLivraison = 2,
        EnCoursLivraison = 3,
        LivrerDORVEFEN = 4,
        LivrerPatient = 5,
        EnStockDORVEFEN = 6,
        ARecevoir = 7,
        Dispense = 8
    };

    public enum Enum_StatutPatientDORVEFEN { Actif = 1, Inactif = 2 };

    public enum Enum_StatutVisite { Nouveau = 1, Ancien = 2 };

    public enum Enum_TypeDORVEFEN { Pharmacie = 1, Association = 2, DAC = 3 };

    /// <summary>
    /// There are four identification kinds, numbered 1 to 4.
    /// </summary>
    public enum Enum_TypeIdentification { CodeST = 1, Empreinte = 2, SmartCard = 3, SmartCardCode = 4 };

    public enum Enum_TypeOrdonnance { Ordonnance = 1, Dispense = 2 };

    /// <summary>
    /// Member names here contain accented letters, which C# identifiers allow.
    /// </summary>
    public enum Enum_TypeVisite
    {
        VisiteClinique = 1,
        PrélèvementLaboratoire = 2,
        Ordonnances = 3,
        Allergies = 4,
        AntécédentsMédicaux = 5
    };
}
