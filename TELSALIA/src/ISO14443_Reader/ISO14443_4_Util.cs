/*
 * Turns a DivisorInteger into readable baud-rate text for display.
 */
namespace TELSALIA.ISO14443_Reader
{    
    public class ISO14443_4_Util
    {
        public static string GetBaudrateString(DivisorInteger value)
        {
            if (value == DivisorInteger.Baud_106K)
                return ("106 kbit/s");
            if (value == DivisorInteger.Baud_212K)
                return ("212 kbit/s");
            if (value == DivisorInteger.Baud_424K)
                return ("424 kbit/s");
            if (value == DivisorInteger.Baud_848K)
                return ("848 kbit/s");

            // Reached only by a value outside 0 to 3, which a cast from byte can produce; it
            // yields this fixed text instead of an exception.
            return ("Invalide Value");
        }



    }
}
