/*
 * Code and description pair for a marital status. It is filled either directly by the two-argument
 * constructor or from GlogalConfig.Connection through Read. The int constructor calls Read, so
 * when SearchStatutMaritalById finds nothing the object keeps Code 0 and a null Description.
 */
namespace DorroVio.Model
{
    public class StatutMaritalModel
    {
        private int _Code;
        private string _Description;

        public StatutMaritalModel()
        {

        }
        public StatutMaritalModel(int Code) {
            Read(Code);
        }

        public StatutMaritalModel(int Code, string Description)
        {
            _Code = Code;
            _Description = Description;
        }

        public int Code { get => _Code; set => _Code = value; }
        public string Description { get => _Description; set => _Description = value; }

        public void Read(int ID)
        {
            StatutMaritalModel statutMaritalModel = GlogalConfig.Connection.SearchStatutMaritalById(ID);
           
            if (statutMaritalModel != null)
            {
                this.Code = statutMaritalModel.Code;
                this.Description = statutMaritalModel.Description;
            }


        }

      
    }
}
