/*
 * A class holding one private string field, set to empty.
 */
namespace DorroVio.DataAccess
{
    public class Utilitaire
    {
        private string parameter = "";
        public Utilitaire()
        { }
    }
}
