/*
 * Runs one CardOperation session against the simulated PC/SC reader with a blank 1K Mifare Classic
 * card on it. The reader is initialised and the card activated, then the card is tested, formatted
 * and tested again. A one-record NDEF URI message is written, read back and printed record by
 * record, and finaliser ends the session.
 */
using System;
using System.Text;
using GS.PCSC;
using NdefLibrary.Ndef;
using WeldaVan;

// The reader is the PC/SC stand-in: attach it and put a blank Mifare Classic 1K card on it.
SimulatedReader.Attached = true;
SimulatedReader.Card = new MifareClassicCard(false);

bool isError;
Console.WriteLine("initialize: \"" + CardOperation.initialize(out isError) + "\" error: " + isError);
Console.WriteLine("ActivateCard: \"" + CardOperation.ActivateCard(out isError) + "\" error: " + isError);
// On a blank card the tests expect BesoinDeFormattage here, and SuccesAuthentification from the
// second testCard after Formattage.
Console.WriteLine("testCard: " + CardOperation.testCard());
Console.WriteLine("Formattage: " + CardOperation.Formattage());
Console.WriteLine("testCard: " + CardOperation.testCard());

// A URI record (well-known type "U", prefix 04 = "https://").
NdefMessage message = new NdefMessage();
message.Add(new NdefRecord
{
    TypeNameFormat = TypeNameFormatType.NfcRtd,
    Type = Encoding.ASCII.GetBytes("U"),
    Payload = Encoding.UTF8.GetBytes("\u0004example.org/dispensing")
});
Console.WriteLine("WriteTag: " + CardOperation.WriteTag(message));

NdefMessage readBack;
Console.WriteLine("Read: " + CardOperation.Read(out readBack));
foreach (NdefRecord record in readBack)
{
    // Decoding from index 1 leaves out the payload's first byte, the URI prefix code.
    Console.WriteLine("  record " + record.TypeNameFormat + " type " + Encoding.ASCII.GetString(record.Type)
        + " payload " + BitConverter.ToString(record.Payload) + " (\"" + Encoding.UTF8.GetString(record.Payload, 1, record.Payload.Length - 1) + "\")");
}

CardOperation.finaliser();
Console.WriteLine("finaliser: initialized " + CardOperation.isInitialized);
