/*
 * Dispense line: a prescription line plus QteLivree, the quantity delivered, kept apart from the
 * base class's ordered QteCommande.
 */
namespace DorroVio
{
    public class DetailDispenseModel : DetailOrdonnanceModel
    {
        private int _QteLivree;
        //constructeur
        public DetailDispenseModel(long ID, int Medicament_ID, string Posologie, int QteCommande, int QteLivree, int Duree) : base (ID, Medicament_ID,Posologie,QteCommande,Duree)
        {
            _QteLivree = QteLivree;
        }

        public DetailDispenseModel() { }

        public int QteLivree
        {
            get
            {
                return _QteLivree;
            }
            set
            {
                _QteLivree = value;
            }
        }

      
    }
}
