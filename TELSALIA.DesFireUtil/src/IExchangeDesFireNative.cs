using System;

namespace TELSALIA.DesFireUtil
{
    /// <summary>
    /// Exchange DesFire interface class
    /// </summary>
    public interface  IExchangeDesFireNative
    {
           
        /// <summary>
        /// A function which sends DesFire instructions to the PICC reader, and returns
        /// DesFire status and data within the DesFireResponse.
        /// </summary>
        /// <param name="desFireCommand">DesFire command string (ex "90 00 02 00 00 00")</param>
        /// <param name="expectedCardStatus">Expected status returned from a card command</param>
        /// <returns>DesFire response(status and data)</returns>
        /// <exception cref="DesFireException">DesFire command error</exception>
        DesFireResponse ExchangeDesFireNative( string desFireCommand,
                                               System.Nullable<byte> expectedCardStatus);

        
        /// <summary>
	    /// A function which sends DesFire instructions to the PICC reader, and returns
	    /// DesFire status and data within the DesFireResponse.
        /// </summary>
        /// <param name="sndBuffer">card command in byte array (ex "90 00 02 00 00 00")</param>
        /// <returns>DesFire response(status and data)</returns>
        /// <exception cref="DesFireException">DesFire command error</exception>
        DesFireResponse ExchangeDesFireNative(byte[] sndBuffer);


        /// <summary>
        /// Calls DesFire iso-libDesFire.dll, sending DesFire instructions to the PICC reader, and 
        /// returns the DesFire status and data within the DesFireResponse.
        /// </summary>
        /// <param name="sndBuffer">card command in byte array (ex "90 00 02 00 00 00")</param>
        /// <param name="expectedCardStatus">Expected status returned from a card command</param>
        /// <returns>DesFire response(status and data)</returns>
        DesFireResponse ExchangeDesFireNative(byte[] sndBuffer, byte? expectedCardStatus);


        /// <summary>
        /// Calls DesFire iso-libDesFire.dll, sending DesFire instructions to the PICC reader, 
        /// and returns the DesFire status and data within the DesFireResponse.
        /// </summary>
        /// <param name="desFireCommand">DesFire command string (ex "90 00 02 00 00 00")</param>
        /// <returns>DesFire response(status and data)</returns>
        DesFireResponse ExchangeDesFireNative(string desFireCommand);

    }
}
