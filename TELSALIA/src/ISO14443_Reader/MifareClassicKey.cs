/*
 * Holds Mifare Classic A and B keys of six bytes each, exposed as hex strings for editing and XML
 * storage and as byte arrays for card calls, and groups 40 of them in an index-checked table that
 * is saved to and loaded from an XML file. Every key starts at the default shown in the fields,
 * and a setter accepts only text that hex-decodes to exactly six bytes.
 */
using System;
using System.Text;
using TELSALIA.Util.Hex;

namespace TELSALIA.ISO14443_Reader
{
    [Serializable()]
    public class MifareClassicKey
    {        
        const int MF_KEY_LEN = 6;
        
        private byte[] baKeyA   = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }; // Default key (6 bytes of 0xFF)
        private byte[] baKeyB   = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }; // Default key (6 bytes of 0xFF)

        /// <summary>
        /// XmlSerializer writes only public read/write members, so this string property, not the
        /// private array, is what lands in the file; on Load the setter runs again, so a key of the
        /// wrong length makes deserialization throw.
        /// </summary>
        public string KeyA
        {
            get { return TELSALIA.Util.Hex.HexFormatting.ToHexString(baKeyA, true); }
            set 
            {
                if (value == null)
                    throw (new ArgumentNullException("KeyA"));
                byte[] baKeyAtmp = TELSALIA.Util.Hex.HexEncoding.GetBytes(value);
                if (baKeyAtmp.Length != MF_KEY_LEN)
                    throw (new ArgumentOutOfRangeException("KeyA", "Mifare Key length!"));
                // Copying into the existing array instead of assigning the new one keeps any array
                // already handed out by KeyAToByteArray in step with the new value.
                Array.Copy(baKeyAtmp, baKeyA, MF_KEY_LEN);
            }
        }
        public string KeyB
        {
            get { return TELSALIA.Util.Hex.HexFormatting.ToHexString(baKeyB, true); }
            set
            {
                if (value == null)
                    throw (new ArgumentNullException("KeyB"));
                byte[] baKeyBtmp = TELSALIA.Util.Hex.HexEncoding.GetBytes(value);
                if (baKeyBtmp.Length != MF_KEY_LEN)
                    throw (new ArgumentOutOfRangeException("KeyB", "Mifare Key length!"));
                Array.Copy(baKeyBtmp, baKeyB, MF_KEY_LEN);
            }
        }

        /// <summary>
        /// Both return the field's own array, not a copy, so writing into it changes the stored
        /// key.
        /// </summary>
        public byte[] KeyAToByteArray() { return baKeyA; }
        public byte[] KeyBToByteArray() { return baKeyB; }


    }

    [Serializable()]
    public class MifareClassicKeys
    {
        private MifareClassicKey[] keys;
        private const int MF_SECTORS    = 40;

        public MifareClassicKeys()
        {
            keys = new MifareClassicKey[MF_SECTORS];

            for (int i = 0 ; i < MF_SECTORS ; i++)
            {
                keys[i] = new MifareClassicKey();
            }



        }

        public MifareClassicKey this[int index] 
        { 
            get 
            { 
                if (index < 0 || index >= MF_SECTORS)
                    throw new System.ArgumentException("Index were out of bounds.", "index");

                return keys[index];
            } 

            set 
            { 
                if (index < 0 || index >= MF_SECTORS)
                    throw new System.ArgumentException("Index were out of bounds.", "index");

                keys[index] = value; 
            }    
        }

        public void Save(string path)
        { 
	        System.Xml.Serialization.XmlSerializer serializer;
            System.IO.FileStream fileStream;

            // Only the array is serialized, not this wrapper object, so the file's root is an
            // array of keys, the same type Load deserializes.
            serializer = new System.Xml.Serialization.XmlSerializer(typeof(MifareClassicKey[]));
            fileStream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            serializer.Serialize(fileStream, keys);
            fileStream.Close();
        }
        
        public void Load(string path)
        {
            System.Xml.Serialization.XmlSerializer serializer;
	        System.IO.FileStream fileStream;

            serializer = new System.Xml.Serialization.XmlSerializer(typeof(MifareClassicKey[]));
            fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
            // Prohibiting DTDs and clearing the resolver make a file carrying a DOCTYPE fail with
            // an XmlException, and no external entity or resource is fetched while reading.
            readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            // Disposing the reader closes the file, also when the content does not deserialize.
            readerSettings.CloseInput = true;
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(fileStream, readerSettings))
            {
                // Replaces the whole array with the file's contents rather than updating entries,
                // so MifareClassicKey objects obtained earlier through the indexer no longer
                // belong to the table.
                keys = (MifareClassicKey[])serializer.Deserialize(reader);
            }
            fileStream.Close();
        
        }

    }
}
