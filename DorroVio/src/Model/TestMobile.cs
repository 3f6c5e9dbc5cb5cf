/*
 * A test record shaped for JSON through Newtonsoft, linked to a source by Source_ID, to a visit by
 * VisiteID, and carrying the same EMR_ID key as PatientSFE. No attribute gives a name, so each key
 * is the property name. NullValueHandling.Ignore matters only for the string properties, because
 * the others are value types that cannot hold null. A missing or null key leaves them at their
 * default, so an absent date reads as DateTime.MinValue.
 */
using System;

namespace DorroVio.Model
{
    public class TestMobile
    {
        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Source_ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EMR_ID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TypeTestID { get; set; }
        /// <summary>
        /// This attribute applies to DateTest despite the blank line, since attributes attach to
        /// the next declaration.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]

        public DateTime DateTest { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Valeur { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Resultat { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime DateImportation { get; set; }

        /// <summary>
        /// CleanValue is a separate string from Valeur. Nothing here derives one from the other.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CleanValue { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int SpecimenID { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long VisiteID { get; set; }
    }
}
