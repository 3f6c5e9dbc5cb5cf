/*
 * Holds one visit's habits as nullable flags and current medicines as free text.
 * AllergiesMedicaments is a coded int, and nothing ties its value to whether MedicamentsAllergies
 * is filled.
 */
namespace DorroVio.Model
{
    public class HabitudeMedicament
    {
        public long Id { get; set; }
        public long IdVisite { get; set; }
        public bool? Alcool { get; set; }
        public bool? Tabac { get; set; }
        public bool? Cafe { get; set; }
        public bool? TheInfusionFeuilles { get; set; }
        public bool? Drogues { get; set; }
        public string MedicamentsActuels { get; set; }
        public int? AllergiesMedicaments { get; set; }
        public string MedicamentsAllergies { get; set; }
        public string Createdby { get; set; }
    }
}
