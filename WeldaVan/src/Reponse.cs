namespace WeldaVan
{
    /// <summary>
    /// The outcome of a card operation of CardOperation.
    /// </summary>
    public enum Reponse
    {
        EchecChargementCle,
        EchecAuthentification,
        SuccesAuthentification,
        EchecEcriture,
        SuccesFormattage,
        SuccesEcriture,
        EchecLecture,
        SuccesLecture,
        BesoinDeFormattage,
        CarteInconnue
    }
}
