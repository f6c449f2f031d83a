using com.honeywell.guardian.applicationlogger;
using com.honeywell.guardian.LocationDataService;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;

namespace com.honeywell.guardian.LocationDataService
{ 
    class Utility
    {
        /// <summary>
        /// This mutex belongs to the calling thread. UnLockTxDeviceInfoList must run on the same
        /// thread that called LockTxDeviceInfoList; otherwise ReleaseMutex throws.
        /// </summary>
        private static Mutex s_objTxDevInfoMut = new Mutex();
        public static UInt16 s_intLMSeqNumber = 0;


        /// <summary>
        /// Converts the DateTime to Time_T count
        /// </summary>
        /// <param name="datetime">Accepts DateTime</param>
        /// <returns>Returns Time_T format value[in Secs]</returns>
        public static double ConvertToTime_T(DateTime datetime)
        {
            double time_t = 0;
            try
            {
                // The Kind of the DateTime is ignored, so a local time is counted as if it were
                // UTC. The result keeps fractional seconds; for example, 1970-01-01 00:00:01.5
                // gives 1.5.
                TimeSpan timespan = datetime - new DateTime(1970, 1, 1);
                time_t = timespan.TotalSeconds;

            }
            catch (Exception)
            {
                throw;
            }

            return time_t;
        }
        /// <summary>
        /// Function to get parent directory 
        /// </summary>
        /// <param name="locationPath">absolute path </param>
        /// <returns>Parent Directory </returns>
        public static string getParentDir(string locationPath)
        {
            // The last segment is dropped and a trailing backslash is kept, so "C:\a\b.txt" gives
            // "C:\a\". A path without a backslash gives "". A null path throws, because nothing
            // catches the error here.
            string[] strArrPath = locationPath.Split('\\');       
            string strParentDir = "";
            for (int i = 0; i < strArrPath.Length-1; i++)
            {
                strParentDir = strParentDir + strArrPath[i]+'\\';
            }
            return strParentDir;
        }

        public static void LockTxDeviceInfoList()
        {
            s_objTxDevInfoMut.WaitOne();
        }

        public static void UnLockTxDeviceInfoList()
        {
            s_objTxDevInfoMut.ReleaseMutex();
        }

        /// <summary>
        /// Convert string to Byte Array
        /// returns null if arg is null
        /// </summary>
        /// <returns>Byte Array</returns>
        public static byte[] StrToByteArray(string pistrString)
        {
            byte[] barrString = null;
            try
            {
                if (pistrString != null)
                {
                    // Characters outside ASCII are encoded as '?', one byte per character.
                    System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                    barrString = encoding.GetBytes(pistrString);
                }               
            }
            catch (Exception err)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:StrToByteArray() ", err);
            }
            return barrString;
        }

        /// <summary>
        /// Get Guardian 3.0 packet
        /// </summary>
        public static uint GetTLVFormat(byte[] pibytarrPacket, byte pibytMessageType, byte pibytDestObjID, EnumEndianess pienmEndian, out byte[] pobytarrPacket)
        {
            uint uintRetValue = 0;
            pobytarrPacket = null;
            try
            {
                byte[] tempBuffer = null;

                if (pibytarrPacket != null)
                {
                    tempBuffer = new byte[pibytarrPacket.Length + ParserInclude.BYT_TLV_TYPE_LENGTH_LEN];
                }
                else
                {
                    tempBuffer = new byte[ParserInclude.BYT_TLV_TYPE_LENGTH_LEN];
                }
                //Fill Protocol version and Destination Object ID
                tempBuffer[0] = Convert.ToByte("4" + pibytDestObjID.ToString("X"), 16);
                //Fill Message Type
                tempBuffer[1] = pibytMessageType;
                //Fill Length
                if (pienmEndian == EnumEndianess.BigEndian)
                {
                    // The length field counts the 4 header bytes as well as the payload. A 10-byte
                    // payload gives 14 (0x000E), written 00 0E for big endian and 0E 00 for little
                    // endian. A buffer longer than 65535 bytes makes Convert.ToUInt16 throw, and
                    // the method returns 30000.
                    tempBuffer[2] = HighByteMSB(Convert.ToUInt16(tempBuffer.Length));
                    tempBuffer[3] = LowByteLSB(Convert.ToUInt16(tempBuffer.Length));
                }
                else if (pienmEndian == EnumEndianess.LittleEndian)
                {
                    tempBuffer[2] = LowByteLSB(Convert.ToUInt16(tempBuffer.Length));
                    tempBuffer[3] = HighByteMSB(Convert.ToUInt16(tempBuffer.Length));
                }

                //Copy the byte array to the buffer passed in
                if (tempBuffer.Length > ParserInclude.BYT_TLV_TYPE_LENGTH_LEN)
                {
                    Array.Copy(pibytarrPacket, 0, tempBuffer, ParserInclude.BYT_TLV_TYPE_LENGTH_LEN, pibytarrPacket.Length);
                }

                pobytarrPacket = tempBuffer;

            }
            catch (Exception err)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:GetTLVFormat() ", err);
                uintRetValue = ParserInclude.ERR_NOT_DEFINED;
            }
            return uintRetValue;
        }

        /// <summary>
        /// Get high byte(MSB) from a unsigned short data type
        /// </summary>
        public static byte HighByteMSB(UInt16 piuintValue)
        {
            Byte[] bytValue = BitConverter.GetBytes(piuintValue);
            Byte bytHighByteMSB = 0;
            try
            {
                // The result is the same on any host: 0x1234 gives 0x12 here and 0x34 from
                // LowByteLSB.
                if (BitConverter.IsLittleEndian)
                {
                    bytHighByteMSB = bytValue[1];
                }
                else
                {
                    bytHighByteMSB = bytValue[0];
                }
            }
            catch (Exception err)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:HighByteMSB() ", err);
            }
            return bytHighByteMSB;
        }

        /// <summary>
        /// Get low byte(LSB) from a unsigned short data type
        /// </summary>
        public static byte LowByteLSB(UInt16 piuintValue)
        {
            Byte[] bytValue = BitConverter.GetBytes(piuintValue);
            byte bytLowByteLSB = 0;
            try
            {
                if (BitConverter.IsLittleEndian)
                {
                    bytLowByteLSB = bytValue[0];
                }
                else
                {
                    bytLowByteLSB = bytValue[1];
                }
            }
            catch (Exception err)
            {
                
                ApplicationLogger.Instance.LogFATALException("FunName:LowByteLSB() ", err);
            }
            return bytLowByteLSB;
        }

        /// <summary>
        /// Get the high nibble of a byte
        /// </summary>
        public static byte HighNibble(byte pibytDataByte)
        {
            byte bytHighNibble = 0x00;
            try
            {
                bytHighNibble = (byte)((pibytDataByte & ParserInclude.BYT_HI_NIBBLE_MASK) >> 4);
                
            }
            catch (Exception err)
            {
                
                ApplicationLogger.Instance.LogFATALException("FunName:HighNibble() ", err);
            }
            return bytHighNibble;
        }

        /// <summary>
        /// Get the low nibble of a byte
        /// </summary>
        public static byte LowNibble(byte pibytDataByte)
        {
            byte bytLowNibble = 0x00;
            try
            {
                bytLowNibble = (byte)(pibytDataByte & ParserInclude.BYT_LO_NIBBLE_MASK);
                
            }
            catch (Exception err)
            {
                
                ApplicationLogger.Instance.LogFATALException("FunName:LowNibble() ", err);
            }
            return bytLowNibble;
        }

        /// <summary>
        /// Finds whether the bit is set
        /// </summary>
        /// <param name="pibytBitPosition">bit position should be in the range [0-7]</param>
        /// <returns>true if its set and vice versa</returns>
        public static bool IsBitSet(byte pibytValue, byte pibytBitPosition)
        {
            bool isBitSet = false; 
            try
            {
                // The position is expected to be 0 to 7. A position of 8 to 31 tests bits a byte
                // cannot have and returns false. C# masks the shift count to five bits, so 32
                // behaves like 0.
                if ((pibytValue & (1 << pibytBitPosition)) != 0)
                {
                    isBitSet = true;
                }

            }
            catch (Exception err)
            {
                
                ApplicationLogger.Instance.LogFATALException("FunName:IsBitSet() ", err);
            }
            
            return isBitSet;
        }

        /// <summary>
        /// Get the length of a structure
        /// </summary>
        public static int GetLength(Type piobjType)
        {
            return Marshal.SizeOf(piobjType);
        }

        /// <summary>
        /// Convert an object to array of bytes
        /// </summary>
        public static byte[] ToByteArray(object piobjValue)
        {
            byte[] bytarrbuffer = null;
            try
            {
                // Marshal.SizeOf needs a type with a marshallable layout. Otherwise it throws, the
                // error is logged, and null is returned.
                int intSize = Marshal.SizeOf(piobjValue);
                IntPtr ptrSize = Marshal.AllocHGlobal(intSize);
                Marshal.StructureToPtr(piobjValue, ptrSize, false);
                bytarrbuffer = new byte[intSize];               
                Marshal.Copy(ptrSize, bytarrbuffer, 0, intSize);
                Marshal.FreeHGlobal(ptrSize); 
            }
            catch (Exception err)
            {
                
                ApplicationLogger.Instance.LogFATALException("FunName:ToByteArray() ", err);
            }
            return bytarrbuffer;
        }
        /// <summary>
        /// Convert an array of bytes to specified type
        /// Array of bytes should be in Big Edian format
        /// </summary>
        public static object ToObj(byte[] pibytarrValue, Type piobjType)
        {
            object objValue = null;
            try
            {
                int intSize = Marshal.SizeOf(piobjType);
                // A byte array whose length differs from the marshalled size of the type gives
                // null rather than a partial object. A null array throws, the error is logged, and
                // null is returned.
                if (pibytarrValue.Length == intSize)
                {
                    IntPtr ptrSize = Marshal.AllocHGlobal(intSize);
                    Marshal.Copy(pibytarrValue, 0, ptrSize, intSize);
                    objValue = Marshal.PtrToStructure(ptrSize, piobjType);
                    Marshal.FreeHGlobal(ptrSize);
                }                
            }
            catch (Exception err)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:ToObj() ", err);
            }
            return objValue;
        }

        /// <summary>
        /// Constructs a 8 byte device unique key from the LTHEADER structure.
        /// Format [Manufactures ID(1 Byte) + Device Type(1 Byte) + Device ID(6 Bytes)][$"%02X"]
        /// </summary>
        public static uint ConstructDeviceKey(LTHeader piobjHeader, out ulong pouintDevicekey)
        {
            uint uintRetValue = 0x00;
            try
            {
                //Convert the Device ID from Network Order to Host Order [LitleEndian to Bigendian]
                UInt32 uintDevID = (UInt32)IPAddress.NetworkToHostOrder((int)piobjHeader.uintDeviceID);

                //Convert the Manufacturer ID to of length 2 bytes [The data after it is converted from int to string is 1 byte here, we need it to be 2 bytes in length]
                string strManufacturerID = piobjHeader.bytManufacturerId.ToString("X");

                //Convert the Device type to of length 2 bytes [The data after it is converted from int to string is 1 byte here, we need it to be 2 bytes in length]
                string strDeviceType = piobjHeader.bytDeviceType.ToString("X");

                string strDevID = string.Empty;
                //Convert the Device ID of length 4 bytes to of length 12 bytes [The data after it is converted from int to string is 4 bytes here, we need it to be 12 bytes in length]
                byte[] bytDevIDData = BitConverter.GetBytes(uintDevID);
                // GetBytes gives bytes in host order, least significant first on a little-endian
                // machine. Prepending each two-digit byte therefore builds the hex string most
                // significant first, always 8 characters long.
                foreach (byte bytdata in bytDevIDData)
                {
                    //Convert the byte data to a string of length 2
                    if (bytdata.ToString("X").Length == 1)
                    {
                        strDevID = "0" + bytdata.ToString("X") + strDevID;
                    }
                    else
                    {
                        strDevID = bytdata.ToString("X") + strDevID;
                    }

                }

                // The manufacturer ID and device type are padded to two hex digits each, then
                // joined with the 8-digit device ID. Manufacturer 0x1, type 0xA and host-order ID
                // 0x00123456 give "010A00123456", which becomes 0x010A00123456.
                string strDeviceKey = (strManufacturerID.Length == 1 ? "0" + strManufacturerID : strManufacturerID) + (strDeviceType.Length == 1 ? "0" + strDeviceType : strDeviceType) + strDevID;
                //Convert the formed string in Hex to a number of data type ulong
                pouintDevicekey = Convert.ToUInt64(strDeviceKey, 16);
            }
            catch (Exception)
            {
                // On any failure the key is reported as 0 and the method returns 30000, so callers
                // must check the return value before using the key.
                uintRetValue = ParserInclude.ERR_NOT_DEFINED;
                pouintDevicekey = 0;
            }
            return uintRetValue;
        }

        /// <summary>
        /// Get ASCII string from Byte Array
        /// </summary>
        public static string ASCIIByteArrayToString(byte[] pibytarrData, int piintStartIndex, int piintByteCount)
        {
            string strASCIIString = string.Empty;
            try
            {
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                // A bad index or count throws, and the error is logged. The method then returns an
                // empty string, which callers cannot tell apart from a real empty field.
                strASCIIString = encoding.GetString(pibytarrData, piintStartIndex, piintByteCount);
            }
            catch (Exception err)
            {
                
                ApplicationLogger.Instance.LogFATALException("FunName:ASCIIByteArrayToString() ", err);
            }
            return strASCIIString;
        }

        /// <summary>
        /// Get the DateTime time from NTPTransmitTimestamp
        /// </summary>
        public static uint GetNTPTimeStamp(byte[] pibytarrData, int piintByteIndex, out DateTime podtNTPTimeStamp)
        {
            uint uintRetValue = 0;
            try
            {
                //Get the Transmit Timestamp
                UInt32 uintHighSecs = BitConverter.ToUInt32(pibytarrData, piintByteIndex);

                DateTime dtTimeStamp = new DateTime(1900, 1, 1, 0, 0, 0, 0);
                dtTimeStamp = dtTimeStamp.AddSeconds(uintHighSecs);

                podtNTPTimeStamp = dtTimeStamp;
            }
            catch (Exception err)
            {
                ApplicationLogger.Instance.LogFATALException("FunName: GetNTPTimeStamp() ", err);
                podtNTPTimeStamp = new DateTime();
                uintRetValue = ParserInclude.ERR_NOT_DEFINED;
            }
            return uintRetValue;
        }

        public static void LogDataPackets(byte[] pibytarrBuffer, string pistrInfo)
        {
            try
            {
                /**********************************************************
                *                 Device(S) - LTSMessager(T) Transport Format
                *                 ----------------------------------
                * LTHeader   LTDataHeader   Payload   0xFF
                **********************************************************/

                /***********************************************************
                *                 GAS & Gsm TransportFormat Format
                *                 ----------------------------------
                *Destination Message Transport Header(25 Bytes)  Transport Data(128 Bytes Maximum because of SMPP protocol   0xFF
                *(IP Address and Timestamp of LT are Big Endian) 
                ***********************************************************/

                ApplicationLogger.Instance.LogDEBUGInformation("=========================== Device RAW Packet Begin=================================");
                // This is local time with its Kind cleared, so the logged time is the server's
                // wall clock, not UTC.
                ApplicationLogger.Instance.LogDEBUGInformation("LM TimeStamp : " + DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified).ToString());
                ApplicationLogger.Instance.LogDEBUGInformation(pistrInfo != null ? pistrInfo : "");
                ApplicationLogger.Instance.LogDebugBytes(pibytarrBuffer);
                // Only a buffer tagged exactly "CLM Packet" is decoded for position, and the
                // comparison is case-sensitive.
                if (pistrInfo == ParserInclude.STR_DBG_CLM)
                {
                    //Check Pos Validity Flag
                    if (IsBitSet(pibytarrBuffer[23], (byte)EnumCLM2GPSPositionValidity.LT_GPSPRECISION))
                    {
                        const byte vintAtOffset = 23;
                        float vfltLatitude = 0.0f, vfltLongitude = 0.0f, vfltAltitude = 0.0f;

                        //Convert Latitude  
                        Byte[] vbytarrLatitude = new byte[sizeof(float)];
                        Array.Copy(pibytarrBuffer, vintAtOffset + 1, vbytarrLatitude, 0, sizeof(float));
                        // The floats arrive big endian, so the bytes are reversed before
                        // BitConverter reads them on a little-endian host.
                        Array.Reverse(vbytarrLatitude);
                        vfltLatitude = BitConverter.ToSingle(vbytarrLatitude, 0);
                        Array.Clear(vbytarrLatitude, 0, sizeof(float));

                        //Convert Longitude
                        Byte[] vbytarrLongitude = new byte[sizeof(float)];
                        Array.Copy(pibytarrBuffer, vintAtOffset + 5, vbytarrLongitude, 0, sizeof(float));
                        Array.Reverse(vbytarrLongitude);
                        vfltLongitude = BitConverter.ToSingle(vbytarrLongitude, 0);
                        Array.Clear(vbytarrLongitude, 0, sizeof(float));

                        //Convert Altitude
                        Byte[] vbytarrAltitude = new byte[sizeof(float)];
                        Array.Copy(pibytarrBuffer, vintAtOffset + 9, vbytarrAltitude, 0, sizeof(float));
                        Array.Reverse(vbytarrAltitude);
                        vfltAltitude = BitConverter.ToSingle(vbytarrAltitude, 0);

                        ApplicationLogger.Instance.LogDEBUGInformation("Latitude : " + vfltLatitude.ToString());
                        ApplicationLogger.Instance.LogDEBUGInformation("Longitude : " + vfltLongitude.ToString());
                        ApplicationLogger.Instance.LogDEBUGInformation("Altitude : " + vfltAltitude.ToString());
                    }
                }
                ApplicationLogger.Instance.LogDEBUGInformation("=========================== Device RAW Packet End=================================");
            }
            catch (Exception err)
            {
                ApplicationLogger.Instance.LogFATALException("FunName: LogDataPackets() ", err);
            }
        }
        public static uint GetNTPTimeStampFromSecs(ulong piuintElapsedSecs, out DateTime podtNTPTimeStamp)
        {
            uint uintRetValue = 0;
            try
            {
                Byte[] vbytarrElapsedSecs = BitConverter.GetBytes(piuintElapsedSecs);
                //Get the Transmit Timestamp
                UInt32 uintHighSecs = BitConverter.ToUInt32(vbytarrElapsedSecs, 4);

                DateTime dtTimeStamp = new DateTime(1900, 1, 1, 0, 0, 0, 0);
                dtTimeStamp = dtTimeStamp.AddSeconds(uintHighSecs);

                podtNTPTimeStamp = dtTimeStamp;
            }
            catch (Exception err)
            {
                ApplicationLogger.Instance.LogFATALException("FunName: GetNTPTimeStampFromSecs() ", err);
                podtNTPTimeStamp = new DateTime();
                uintRetValue = ParserInclude.ERR_NOT_DEFINED;
            }
            return uintRetValue;
        }

        /// <summary>
        ///  Load the Resource file
        /// </summary>
        /// <param name="pistrResName">Resource File Name</param>
        /// <param name="poobjResourceMang">Out parameter: To Return ResourceManager instance to the caller function on Success</param>
        /// <returns>Failure or Success</returns>
        public static uint LoadResourceManager(string pistrResName, out ResourceManager poobjResourceMang)
        {
            uint uintRetValue = 0;
            try
            {
                // Resources are loaded from a "Resources" folder next to the running assembly, not
                // from the working directory.
                poobjResourceMang = ResourceManager.CreateFileBasedResourceManager(pistrResName, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + ParserInclude.STR_RESOURCE_FOLDER, null);
            }
            catch (Exception err)
            {
                ApplicationLogger.Instance.LogFATALException("FunName: LoadResourceManager() ", err);
                poobjResourceMang = null;
                uintRetValue = ParserInclude.ERR_NOT_DEFINED;
            }
            return uintRetValue;
        }

        /// <summary>
        ///    Find If the given strSearchString matches to the given regular expression strRegExpString
        /// </summary>
        /// <param name="strSearchString">String on which we need to run the regular expression</param>
        /// <param name="strRegExpString">Regular Expression String</param>
        /// <returns>True if the given string matches the regular expression, false if doesnot match or error</returns>
        public static bool CompareStrings(string strSearchString, string strRegExpString)
        {
            bool bFind = false;

            try
            {
                Match m = null;
                // The search string is lower-cased and the match ignores case, so the pattern is
                // matched case-insensitively; the pattern itself keeps its case, so escapes such
                // as \S and \D keep their meaning. A null argument or an invalid pattern throws,
                // the error is logged, and the method returns false.
                m = Regex.Match(strSearchString.ToLower(), strRegExpString, RegexOptions.IgnoreCase);

                bFind = m.Success;

            }
            catch (Exception exception)
            {
                ApplicationLogger.Instance.LogFATALException("FunName CompareStrings: ", exception);
            }

            return bFind;
        }

        #region Helper Methods

        public static uint GetIntValOfLocalIPAddr(string strDestIpAddress)
        {
            uint uintRetValue = 0;
            try
            {
                string myHost = "";
                myHost = System.Net.Dns.GetHostName();
                System.Net.IPHostEntry myIpHost = System.Net.Dns.GetHostEntry(myHost);

                if (myIpHost != null && myIpHost.AddressList != null && myIpHost.AddressList.Length > 0)
                {
                    for (int intCnt = 0; intCnt < myIpHost.AddressList.Length; intCnt++)
                    {
                        // Only IPv4 addresses are considered. The first local address whose first
                        // two octets are the destination's first two octets is the one chosen.
                        if (myIpHost.AddressList[intCnt].AddressFamily.ToString() == System.Net.Sockets.ProtocolFamily.InterNetwork.ToString())
                        {
                            string strIpAddr = myIpHost.AddressList[intCnt].ToString();
                            string[] strIpArr = strIpAddr.Split('.');

                            if (strIpArr != null && strIpArr.Length == 4)
                            {
                                string strFormedIpFirstTwoSection = strIpArr[0] + "." + strIpArr[1];

                                if (strDestIpAddress.StartsWith(strFormedIpFirstTwoSection + "."))
                                {
                                    // The value returned is the address's hash code, not its
                                    // octets. If no address matches, or the lookup fails, 0 is
                                    // returned.
                                    uintRetValue = (UInt32)myIpHost.AddressList[intCnt].GetHashCode();

                                    break;

                                }
                            }


                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ApplicationLogger.Instance.LogFATALException("FunName: GetIntValOfLocalIPAddr() ", ex);
            }

            return uintRetValue;
        }

        /// <summary>
        /// This method returns the logging orientated transport format of the message packet.
        /// </summary>
        public static byte[] GetTxtMsgBuffer(IXMessageInfo stMessageInfo)
        {
            Byte[] barrBuffer = null;
            try
            {
                if (stMessageInfo.strMessage != null)
                {
                    Byte[] bIN = new byte[] { 00 };
                    byte[] vbytarrUniMsg = Encoding.Unicode.GetBytes(stMessageInfo.strMessage);
                    // Message types other than the three listed leave the buffer null. A null
                    // message text also returns null.
                    switch (stMessageInfo.enumMsg)
                    {
                        case EnumMsgType.PRIORITY_ACK_TXT_MSG:
                        case EnumMsgType.ESOS_ACK_TXT_MSG:
                            {
                                // The layout is: bytes 0 to 1 left zero, 2 to 3 the sequence
                                // number, 4 a zero byte, then the message as UTF-16. A 3-character
                                // message therefore gives 6 + 5 = 11 bytes.
                                barrBuffer = new byte[vbytarrUniMsg.Length + 2 + 2 + 1];
                                Byte[] vbytSeqNo = BitConverter.GetBytes(stMessageInfo.uintSeqNo);
                                //hence The ESOS ,Priority,TextMesg msg should be small
                                Array.Copy(vbytSeqNo, 0, barrBuffer, 2, 2);
                                Array.Copy(bIN, 0, barrBuffer, 4, 1);
                                Array.Copy(vbytarrUniMsg, 0, barrBuffer, 5, vbytarrUniMsg.Length);
                                break;
                            }
                        case EnumMsgType.NORMAL_TXT_MSG:
                            {
                                /**************************************
                                *        TransportFormat for Normal,Emergency Msg will be
                                *        ---------------------------------------
                                *        OriginatingGUARDIAN3000IPAddress (UInt32) 4 Bytes 
                                *        TimeStamp (UInt32) 4 Bytes
                                *        Reserved (UInt16) 2 Bytes
                                *        MsgObj(2Bytes) 2 Bytes 
                                *        HasLog(True)  1 Byte
                                *        IndexOfOriginator(0)  1Byte
                                *        Message (Message.Length Bytes)

                                *      
                                ***************************************/
                                barrBuffer = new Byte[54];
                                // The buffer has a fixed size of 54 bytes and the text starts at
                                // byte 14. That leaves room for 40 bytes, which is 20 UTF-16
                                // characters. A longer message makes Array.Copy throw, and the
                                // method returns null.
                                Byte[] bytarrOriginatorIP = new byte[8];
                                Byte[] vbytarrIP = new byte[4];

                                //Set Day one timestamp in LG Transport header
                                DateTime vobjCurrentTS = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                                UInt32 uintTimeInSecs = GetSecondsBetweenTimeStamps(new DateTime(1900, 1, 1, 0, 0, 0), vobjCurrentTS);
                                // The timestamp is the number of seconds since 1900-01-01, swapped
                                // to network byte order. It fills bytes 0 to 3, and bytes 4 to 7
                                // stay zero.
                                vbytarrIP = Utility.ToByteArray((UInt32)IPAddress.NetworkToHostOrder(((Int32)uintTimeInSecs)));
                                Array.Copy(vbytarrIP, 0, bytarrOriginatorIP, 0, vbytarrIP.Length);

                                Array.Copy(bytarrOriginatorIP, 0, barrBuffer, 0, 8);
                                Byte[] vbytSeqNo = BitConverter.GetBytes(stMessageInfo.uintSeqNo);
                                // Bytes 8 to 9 and 12 are left zero. Byte 13 is set to zero
                                // explicitly before the message text that follows.
                                Array.Copy(vbytSeqNo, 0, barrBuffer, 10, 2);
                                Array.Copy(bIN, 0, barrBuffer, 13, 1);
                                Array.Copy(vbytarrUniMsg, 0, barrBuffer, 14, vbytarrUniMsg.Length);
                                break;
                            }
                    }
                }
            }
            catch (Exception err)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:GetLoggingTransportFormat() ", err);
            }

            return barrBuffer;
        }
        public static ushort GenerateLMSequenceNumber()
        {
            if (s_intLMSeqNumber < ushort.MaxValue)
            {
                // The counter wraps from 65535 back to 1, so 0 is never returned once the first
                // call has been made. It is a static field with no locking here, so callers on
                // several threads must serialise their calls themselves.
                s_intLMSeqNumber++;
            }
            else
            {
                s_intLMSeqNumber = 1;
            }

            return Utility.s_intLMSeqNumber;
        }

        /// <summary>
        /// Get seconds between two timestamps
        /// </summary>
        public static UInt32 GetSecondsBetweenTimeStamps(DateTime pidtFromDate, DateTime pidtToDate)
        {
            UInt32 uintSeconds = 0;
            try
            {
                // The cast drops the fractional seconds, so 90.9 seconds becomes 90.
                uintSeconds = (UInt32)pidtToDate.Subtract(pidtFromDate).TotalSeconds;


            }
            catch (Exception err)
            {

                ApplicationLogger.Instance.LogFATALException("FunName: GetSecondsBetweenTimeStamps() ", err);
            }

            return uintSeconds;
        }

        /// <summary>
        /// Updates the Normal,Fault and Alarm Device summary.
        /// </summary>
        /// <param name="pienmDevicePrevState">Device's previous state</param>
        /// <param name="pienmDeviceCurrentState">Device's current state</param>
        public static void UpdateDevicesSummary(EnumDeviceStatus pienmDevicePrevState, EnumDeviceStatus pienmDeviceCurrentState)
        {
            try
            {
                // If the state has not changed, the counters stay as they are. A state other than
                // Normal, Alarm or Fault is not counted on either side, so moving from such a
                // state into Alarm only increments the alarm count.
                if (pienmDevicePrevState != pienmDeviceCurrentState)
                {
                    //Decrement the Device Summary by one based on the Device's previous state
                    if (pienmDevicePrevState == EnumDeviceStatus.Normal)
                    {
                        Builder.DevicesSummary.NormalDevicesCount--;
                    }
                    else if (pienmDevicePrevState == EnumDeviceStatus.Alarm)
                    {
                        Builder.DevicesSummary.AlarmDevicesCount--;
                    }
                    else if (pienmDevicePrevState == EnumDeviceStatus.Fault)
                    {
                        Builder.DevicesSummary.FaultDevicesCount--;
                    }

                    //Increment the Device Summary by one based on the Device's current state
                    if (pienmDeviceCurrentState == EnumDeviceStatus.Normal)
                    {
                        Builder.DevicesSummary.NormalDevicesCount++;
                    }
                    else if (pienmDeviceCurrentState == EnumDeviceStatus.Alarm)
                    {
                        Builder.DevicesSummary.AlarmDevicesCount++;
                    }
                    else if (pienmDeviceCurrentState == EnumDeviceStatus.Fault)
                    {
                        Builder.DevicesSummary.FaultDevicesCount++;
                    }
                }
            }
            catch (Exception err)
            {
                ApplicationLogger.Instance.LogFATALException("FunName - UpdateDevicesSummary() ", err);
            }
        }

        #endregion



        private String ReadConfigValue(String strKey)
        {
            String strValue = String.Empty;

            try
            {
                // A missing key gives null rather than an empty string.
                strValue = System.Configuration.ConfigurationManager.AppSettings[strKey];
            }
            catch (Exception exception)
            {
                ApplicationLogger.Instance.LogERRORInformation("FunName:ReadConfigValue() : " + exception.ToString() + " " + DateTime.Now.ToString());
            }

            return strValue;
        }
    }
}
