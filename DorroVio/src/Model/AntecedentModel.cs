/*
 * Empty class with only a parameterless constructor; it holds no data.
 */
namespace DorroVio.Model
{
    public class AntecedentModel
    {
        public AntecedentModel()
        {

        }
    }
}
