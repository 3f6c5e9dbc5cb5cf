/*
 * Extends SigneVitauxModel with read-only display strings built from its numbers and unit ids, and
 * adds IMC, Pouls and CreatedBy. A unit id of 1 picks the first label, and any other value, 0
 * included, picks the second.
 */
namespace DorroVio.Model
{
    public class SignesVitauxFormated :SigneVitauxModel

    {

        /// <summary>
        /// Joins the two parts with a dot, the centimetres on two digits. For example 1 and 65 give
        /// "1.65 m", and 1 and 5 give "1.05 m".
        /// </summary>
        public string Taille => string.Format("{0}.{1:00} m", TailleEnM, TailleEnCM);
        /// <summary>
        /// Poids 70.5 with unit 1 gives "70.5 Kg " with a trailing space. Numbers use the current
        /// culture's decimal separator.
        /// </summary>
        public string PoidsFormated
        {
            get
            {
                string unitePoids = UniteMasseCorporelle_ID == 1 ? "Kg" : "Lb";
                string Result;
                Result = string.Format("{0} {1} ", Poids, unitePoids);
                return Result;
            }
        }
        /// <summary>
        /// Plain stored value. Nothing here computes it from Poids and the height parts.
        /// </summary>
        public decimal IMC { get; set; }
        public int Pouls { get; set; }
        public string TemperatureFormated
        {
            get
            {
                string UniteFormated = UniteTemperature_ID ==1 ? "C" : "F";
                string Result;
                Result = string.Format("{0} {1} ", Temperature, UniteFormated);
                return Result;
            }
        }
        public string TAFormated
        {
            get
            {
                // Unit 2 with TA1 120 and TA2 80 gives "120 / 80 mmHG ".
                string UniteFormated = UniteTensionArterielle_ID == 1 ? "cmHG" : "mmHG";
                string Result;
                Result = string.Format("{0} / {1} {2} ", TA1, TA2, UniteFormated);
                return Result;
            }
        }

        public string CreatedBy { get; set; }
    }
}
