/*
 * Exercises TELSALIA helpers with no card. It prints a parsed DesFire reply and a DesFireException
 * message. It saves sector 1's key B to an XML file in the temp folder and reads it back into a
 * new key set, then prints a baud-rate text.
 */
using System;
using System.IO;
using TELSALIA.DesFireUtil;
using TELSALIA.ISO14443_Reader;

// A DesFire reply: status 00 followed by three data bytes.
DesFireResponse response = new DesFireResponse("00 04 01 01");
Console.WriteLine(response);

Console.WriteLine(new DesFireException(false, 0, 0x00, 0xAE).Message);

MifareClassicKeys keys = new MifareClassicKeys();
keys[1].KeyB = "FFFF7F7FFFFF";
string path = Path.Combine(Path.GetTempPath(), "mifare-keys.xml");
keys.Save(path);

MifareClassicKeys loaded = new MifareClassicKeys();
loaded.Load(path);
Console.WriteLine("Key B of sector 1 read back from " + path + ": " + loaded[1].KeyB);

Console.WriteLine(ISO14443_4_Util.GetBaudrateString(DivisorInteger.Baud_424K));
