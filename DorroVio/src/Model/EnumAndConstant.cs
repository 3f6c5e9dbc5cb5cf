/*
 * Holds shared string constants: an API address prefix, an access token, a default user name and a
 * default date text.
 */
namespace DorroVio.Model
{
   public class EnumAndConstant
    {
        public const string url_api = "https://apps.example/patientemr/api/patients/ByCodeInstitution?";
        public const string token = "YOUR_API_TOKEN";
        public const string _user = "system";
        public const string _defaultDate = "1/1/1900";

    }
}
