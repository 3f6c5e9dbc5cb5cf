/*
 * Post-natal checks at a visit. AllaitementSein is a coded int, as in Planification, and the other
 * checks are nullable flags.
 */
namespace DorroVio.Model
{
    public class PostNatale
    {
        public long Id { get; set; }
        public long IdVisite { get; set; }
        public int? AllaitementSein{ get; set; }
        public bool? VitA { get; set; }
        public bool? GlobeUterin { get; set; }
        public bool? Lochies { get; set; }
        public bool? EtatMere { get; set; }
        public string Createdby { get; set; }
    }
}
