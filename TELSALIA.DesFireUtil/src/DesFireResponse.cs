using System;
using System.Text;
using System.Diagnostics;

using TELSALIA.Util.Hex;


namespace TELSALIA.DesFireUtil
{
    //The response to a DesFire command consists of a single status byte and a 
    //variable length data field(FIG 11).
    //1 Byte  | len Bytes  |
    //Status    Data Field (Optional)
    //The terminal accepts response with length byte smaller or equal to the length indicated 
    //by Expect_length in the CLA= “90”, command chaining is used.  

    ///<summary>
    ///DesFireResponse class
    ///</summary>
    public class DesFireResponse
    {
        public const int STATUS_LENGTH = 1; // DesFire Status is 1 byte length

        //Response status and Data
        private byte[] baResp ;         
        private int respLength;       
        private byte[] baData;        
        private int readerStatus;
        private byte? cardStatus = null;

        /// <summary>
        /// Long constructor to initializes a new instance of the DesFireResponse class using the specified Card Response
        /// Note: The Length of the card response is set to the full length of the array.
        /// </summary>
        /// <param name="cardResponse">DesFire card status and data</param>
        public DesFireResponse(byte[] cardResponse) : this(cardResponse,cardResponse.Length)
        {
        }
        
        /// <summary>
        /// Long constructor to initializes a new instance of the DesFireResponse class using the specifed Read Status and Card Response
        /// Note: The Length of the card response is set to the full length of the array. 
        /// </summary>
        /// <param name="readStatus">Response from the PICC reader DLL</param>
        /// <param name="cardResponse">DesFire card status and data</param>
        public DesFireResponse(int readStatus, byte[] cardResponse): this(readStatus, cardResponse, cardResponse.Length)
        {
        }


        /// <summary>
        ///Optional constructor to initializes a new instance of the DesFireResponse class using the specified Card Response
        /// Note: The Length of the card response is set to the full length of the array.
        /// </summary>
        /// <param name="cardResponse">DesFire card status and data</param>
        public DesFireResponse(string cardResponse) : 
            this((TELSALIA.Util.Hex.HexEncoding.GetBytes(cardResponse)), (TELSALIA.Util.Hex.HexEncoding.GetBytes(cardResponse)).Length)
        {
        }

        /// <summary>
        /// Optional constructor to initializes a new instance of the DesFireResponse class using the specifed Read Status and Card Response
        /// Note: The Length of the card response is set to the full length of the array.
        /// </summary>
        /// <param name="readStatus">Response from the PICC reader DLL</param>
        /// <param name="cardResponse">DesFire card status and data</param>
        public DesFireResponse(int readStatus, string cardResponse) : 
            this(readStatus, (TELSALIA.Util.Hex.HexEncoding.GetBytes(cardResponse)), (TELSALIA.Util.Hex.HexEncoding.GetBytes(cardResponse)).Length)
        {
        }

        /// <summary>
        /// Long constructor to initializes a new instance of the DesFireResponse class using the specified response
        /// </summary>
        /// <param name="cardResponse">DesFire Card Response, cardResponse</param>
        /// <param name="length">card response length</param>
        public DesFireResponse(byte[] cardResponse, int length)
        {
            // A null array or a length below one leaves every field at its default, so CardStatus
            // stays null and Data, RespLength and the stored array stay empty or zero.
            if ((cardResponse != null) && (length >= STATUS_LENGTH) )
            {
                // The caller's array is kept, not copied, so later writes to it change equality
                // and the printed dump.
                baResp = cardResponse;
                respLength = length;
                
                // A reply holding only the status byte leaves Data null rather than an empty
                // array.
                if (respLength > STATUS_LENGTH)
                {
                    // Data skips the leading status byte; for a length of 5 it holds the 4 bytes
                    // at indexes 1 to 4.
                    baData = new byte[respLength - STATUS_LENGTH];  

                    // Only the first length bytes are read, so a length shorter than the array
                    // ignores trailing bytes, and a length longer than the array throws
                    // IndexOutOfRangeException.
                    for (int i = 0; i < respLength - STATUS_LENGTH; i++)
                    {
                        baData[i] = cardResponse[i + STATUS_LENGTH];
                    }
                }
                cardStatus = cardResponse[0];
            }     
        }

        /// <summary>
        /// Short constructor to initializes a new instance of the DesFireResponse class using the specified apdu and length
        /// </summary>
        /// <param name="respApdu">DesFire response</param>
        /// <param name="respLength">response length</param>
        public DesFireResponse(int readStatus, byte[] respApdu, int respLength) : this(respApdu, respLength)
        {             
            // Runs after the card fields are set, so the reader status is kept even when the card
            // reply was null or empty.
            this.readerStatus = readStatus;
        }

        
        /// <summary>
        /// Card Response length
        /// </summary>
        public int RespLength
        {
            get { return respLength;}
        }
               
        /// <summary>
        /// Data returned from an DesFire card
        ///  </summary>
        public byte[] Data
        {
            get { return baData; }
        }
        
        /// <summary>
        /// DesFire status returned from an DesFire card
        ///  </summary>
        public byte? CardStatus
        {
            get { return cardStatus; }
        }

        /// <summary>
        /// Reader status returned from the PICC reader DLL
        /// </summary>
        public int ReaderStatus
        {
            get { return readerStatus; }
        }


        //Object equality
        public static bool operator == (DesFireResponse obj1, DesFireResponse obj2)
        {
            // Two references to the same object, or two nulls, compare equal without looking at
            // the bytes.
            if (ReferenceEquals(obj1, obj2))
                return true;

            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
                return false;

            // Compares the stored arrays only; reader status and the given length play no part.
            return DataAreEqual(obj1.baResp, obj2.baResp);
        }
        
        public static bool operator !=(DesFireResponse obj1, DesFireResponse obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Hashes the bytes of the stored array, so responses that compare equal give the same hash
        /// code; an empty reply gives 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            if (baResp != null)
                foreach (byte b in baResp) hash = hash * 31 + b;
            return hash;
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;    

            DesFireResponse resp = (DesFireResponse)obj;
        
            // Uses the overloaded operator, so equality follows the byte comparison rather than
            // identity.
            if (this == resp)
                return true;
        
            return false;
        }


        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
        
            if ((baResp != null) && (baResp.Length > 0))
            {
                // Dumps only the first respLength bytes of the stored array, 16 per line.
                sb.Append(HexFormatting.Dump("<-- R-DesFire: 0x", baResp, respLength, 16, ValueFormat.Hex));

                //Add status
                sb.Append(System.Environment.NewLine);
                // The card status byte is shown both as its enum name and as hex; a byte with no
                // matching enum member prints as its number.
                sb.Append(string.Format("    Card Status: {0}: 0x{1:X02}", ((DesFireCardStatus)cardStatus), cardStatus));
            }

            //Add ReaderStatus
            if (readerStatus != 0)
            {
                sb.Append(System.Environment.NewLine);
                sb.Append(string.Format("    Reader Status: 0x{0:X08} ", readerStatus));
            }   

            return sb.ToString();
        }

        private static bool DataAreEqual(byte[] a, byte[] b)
        {
            if (a == b)
                return true;
        
            if ((a == null) || (b == null))
                return false;
        
            // Replies of different lengths differ; for {0x00} and {0x00, 0x01} this returns false.
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }
    }

    ///<summary>
    ///DesFire custom Exception
    ///</summary>
    public class DesFireException : System.ApplicationException
    {
        private string message;     // Internal message
        private int readerRetValue;
        // Note: To suppress the compiler warning "never assigned to and will always have its default value error", we initialize the field
        // here, but could also do the assignment in each constructor. This is a safe practice in the case a new constructor is defined, 
        // and the assignment does not occur. 
        private byte expectedCardStatus;    // Constructors used so as to support the option for no assignment of this field.
        private byte? responseCardStatus = null;     // Optional assignment

        /// <summary>
        /// Constructs a DesFireException based on the iso-libDesFire.dll response value and Expected Status
        /// </summary>
        /// <param name="readerRetValue">The value returned from the PICC iso-libDesFire.dll methods</param>
        /// <param name="expectedCardStatus">The value expected from a PICC card command response status</param>
        /// <param name="responseCardStatus">The value returned from a PICC card command response status</param>
        public DesFireException(bool enableTrace, int readerRetValue, byte expectedCardStatus, byte? responseCardStatus)
        {
            this.readerRetValue = readerRetValue;
            this.expectedCardStatus = expectedCardStatus;
            this.responseCardStatus = responseCardStatus; 
          
            //Write specific exception message
            if (readerRetValue == 0)
            {
                message = "Error: Response DesFire Card Status did not match the expected value!";
                message += System.Environment.NewLine;

                // A null status means the card gave no status byte, as with a null or empty reply.
                if (responseCardStatus != null )
                    message += String.Format("Response Card Status: 0x{0:X02} ", responseCardStatus);
                else
                    message += "Response Card Status: none";

                message += System.Environment.NewLine;                
                message += String.Format("Expected Card Status: 0x{0:X02} ", expectedCardStatus);
                // Only the mismatch message is traced; reader errors are not written to the trace.
                Trace.WriteLineIf(enableTrace,message);
            }
            else
            {    
                // The reader value is printed with at least four hex digits; larger values widen
                // the field.
                message = String.Format("Reader Error: 0x{0:X04}", readerRetValue);
            }
        }
        
        //Overrides the Message property 
        public override string Message
        {
            get 
            {
                // Replaces the base message, so the text built in the constructor is what callers
                // see.
                return message; 
            }
        }
    
        /// <summary>
        /// Gets the value returned from the iso-libDesFire.dll reader
        /// </summary>
        public int ReaderRetValue
        {
            get { return readerRetValue;}
        }
        
        /// <summary>
        /// Gets the value expected from a PICC card command response status
        /// </summary>
        public byte ExpectedCardStatus
        {
            get { return expectedCardStatus;}
        }
        
        /// <summary>
        /// Gets the value sent from a PICC card command response status
        /// </summary>
        public byte? ResponceCardStatus
        {
            get { return responseCardStatus;}
        }
    }// End DesFireException Class
}
