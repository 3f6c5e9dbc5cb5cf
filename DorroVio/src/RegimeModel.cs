/*
 * Pairs a regimen ID with its name. The int constructor loads one entry through
 * GlogalConfig.Connection, and ListRegime returns every entry from GlogalConfig.ConnectionCentral.
 */
using System.Collections.Generic;

namespace DorroVio
{
    public class RegimeModel
    {
        private int _ID;
        private string _Regime;

        public RegimeModel(int _id)
        {
            Read(_id);
        }

        public int ID { get => _ID; set => _ID = value; }
        public string Regime { get => _Regime; set => _Regime = value; }
        public RegimeModel() { }

        /// <summary>
        /// The constructor's int widens to long here. With no match, ID stays 0 and Regime stays
        /// null.
        /// </summary>
        private void Read(long ID)
        {
           var regime = GlogalConfig.Connection.Regime_SearchByID(ID);
            if (regime != null)
            {
                _ID = regime.ID;
                _Regime = regime.Regime;
            }
        }
        
        public static List<RegimeModel> ListRegime()
        {
            return GlogalConfig.ConnectionCentral.Regime_SearchAll();
        }

    }
}
