/*
 * Code and description for a VIH status, built directly or read from GlogalConfig.Connection. When
 * SearchStatutVIHById returns null, Read changes nothing, so the int constructor then yields Code
 * 0 and a null Description.
 */
namespace DorroVio.Model
{
    public class StatutVIHModel
    {
        private int _Code;
        private string _Description;

        public StatutVIHModel(){}
        public StatutVIHModel(int Code)
        {
            Read(Code);
        }

        public StatutVIHModel(int Code, string Description)
        {
            _Code = Code;
            _Description = Description;
        }

        public int Code { get => _Code; set => _Code = value; }
        public string Description { get => _Description; set => _Description = value; }

        public void Read(int ID)
        {
            StatutVIHModel statutVIHModel = GlogalConfig.Connection.SearchStatutVIHById(ID);

            if (statutVIHModel != null)
            {
                this.Code = statutVIHModel.Code;
                this.Description = statutVIHModel.Description;
            }
        }
    }
}
