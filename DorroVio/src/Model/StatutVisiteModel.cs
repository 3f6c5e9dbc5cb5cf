/*
 * Code and description for a visit status, in the same shape as the other status models. The int
 * constructor reads from GlogalConfig.Connection. When nothing is found, Code stays 0 and
 * Description stays null.
 */
namespace DorroVio.Model
{
    public class StatutVisiteModel
    {
        private int _Code;
        private string _Description;

        public StatutVisiteModel() { }
        public StatutVisiteModel(int Code)
        {
            Read(Code);
        }

        public StatutVisiteModel(int Code, string Description)
        {
            _Code = Code;
            _Description = Description;
        }

        public int Code { get => _Code; set => _Code = value; }
        public string Description { get => _Description; set => _Description = value; }

        public void Read(int ID)
        {
            StatutVisiteModel statutVisiteModel = GlogalConfig.Connection.SearchStatutVisiteById(ID);

            if (statutVisiteModel != null)
            {
                this.Code = statutVisiteModel.Code;
                this.Description = statutVisiteModel.Description;
            }


        }

    }
}
