/*
 * Nullable form of the vital-sign record that also holds IMC, Pouls and CreatedBy, so an unset
 * reading stays null instead of 0. Weight is the lowercase poids, and both height parts are int?
 * here rather than decimal as in SigneVitauxModel.
 */
namespace DorroVio.Model
{
    public class SignesVitaux
    {
        public long ID { get; set; }
        public long? Visite_ID { get; set; }        
        public decimal? Temperature { get; set; }
        public int? UniteTemperature_ID  { get; set; }
        public int? TA1 { get; set; }
        public int? TA2 { get; set; }
        public int? UniteTensionArterielle_ID { get; set; }
        public string FR { get; set; }
        public decimal? poids { get; set; }
        public int? UniteMasseCorporelle_ID { get; set; }
        public int? TailleEnM { get; set; }
        public int? TailleEnCM{ get; set; }
        public double? IMC { get; set; }
        public int? Pouls { get; set; }
        public string CreatedBy { get; set; }
    }
}
