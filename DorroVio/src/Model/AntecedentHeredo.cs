/*
 * Plain data record of family history for one visit: one nullable flag per condition, plus the
 * free text AutreHeredo for anything else.
 */
namespace DorroVio.Model
{
   public class AntecedentHeredo
    {
        public long Id { get; set; }
        public long IdVisite { get; set; }
        public bool? Asthme { get; set; }
        public bool? Cancer { get; set; }
        public bool? Epilepsie { get; set; }
        public bool? HTA { get; set; }
        public bool? Diabete { get; set; }
        public bool? Cardiopathie { get; set; }
        public bool? Tuberculose { get; set; }
        public string AutreHeredo { get; set; }
        public string Createdby { get; set; }
    }
}
