/*
 * Vital-sign readings shaped for JSON through Newtonsoft. They carry the same values as the stored
 * properties of SigneVitauxModel, but with no Visite link and no load or save logic. Every member
 * except FR is a non-nullable value type, so NullValueHandling.Ignore changes the output only for
 * FR, which is left out when null. On reading, a null or missing key leaves a number at 0.
 */
namespace DorroVio.Model
{
    public class SigneVitauxMobile
    {
        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long ID { get; set; }

        /// <summary>
        /// The named keys drop the underscore. The JSON uses VisiteId, UniteTemperatureId,
        /// UniteTensionArterielleId and UniteMasseCorporelleId, while the C# names keep the _ID
        /// suffix.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("VisiteId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long  VisiteID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal Temperature { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("UniteTemperatureId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int UniteTemperature_ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TA1", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TA1 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("TA2", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TA2 { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("UniteTensionArterielleId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int UniteTensionArterielle_ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FR { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal Poids { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("UniteMasseCorporelleId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int UniteMasseCorporelle_ID { get; set; }

        /// <summary>
        /// An attribute with no name keeps the property name as its key, as here for TailleEnCM and
        /// TailleEnM.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal TailleEnCM { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal TailleEnM { get; set; }
    }




}
