/*
 * Reference temperature unit, either built from values, loaded by Id, or listed in full through
 * GlogalConfig.ConnectionCentral.
 */
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class RefUniteTemperatureModel
    {
        private int _Id ;
        private string _Unite ;
       
        public RefUniteTemperatureModel()
        {
           
        }

        /// <summary>
        /// Looks up by Id; with no match, Id stays 0 and Unite stays null.
        /// </summary>
        public RefUniteTemperatureModel(int Id)
        {
            Read(Id);
        }

        public RefUniteTemperatureModel(int Id, string Unite)
        {
            _Id = Id;
            _Unite = Unite;
        }


        public int Id
        {

            get { return _Id; }
            set { _Id = value; }
        }

        public string Unite
        {

            get { return _Unite; }
            set { _Unite = value; }
        }


        /// <summary>
        /// Both fields change only when SearchRefUniteTemperatureById returns a unit; otherwise the
        /// earlier values remain.
        /// </summary>
        public void Read(int ID)
        {
            RefUniteTemperatureModel unite = GlogalConfig.ConnectionCentral.SearchRefUniteTemperatureById(ID);
            if (unite != null)
            {
                _Id = unite.Id;
                _Unite = unite.Unite;

            }
        }
        /// <summary>
        /// Returns every temperature unit from ListALLRefUniteTemperature.
        /// </summary>
        public static List<RefUniteTemperatureModel> ListSpecimen()
        {

            return GlogalConfig.ConnectionCentral.ListALLRefUniteTemperature();
        }
    }
}
