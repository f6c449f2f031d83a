/*
 * Represents one message record exchanged with a device, as a data contract. It holds the
 * identities on both sides, the text, language, sequence number, timestamp, X/Y/Z position,
 * message type and direction, delivery status, and an optional Location object. Every property
 * passes straight through to its private field, so the class enforces no relation between members,
 * such as a direction matching which user ID is filled. Enum-typed members hold the enum value 0
 * until set.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract]
    public class ChatMessage
    {
        #region Member objects declaration
        /// <summary>
        /// LanguageID is a byte, so only codes 0 to 255 fit. Casting a wider value keeps just its
        /// low 8 bits; for example, 300 becomes 44.
        /// </summary>
        private byte m_intLanguageID;
        /// <summary>
        /// SequenceNo is 16-bit unsigned and covers 0 to 65535. A counter that feeds it past 65535
        /// has to be cast; for example, 65536 cast to UInt16 becomes 0.
        /// </summary>
        private UInt16 m_uintSequenceNo;
        /// <summary>
        /// DeviceID and ClientID are both 64-bit unsigned, like the DeviceID of AlarmOrigin and
        /// DeviceConfig, so IDs can be copied between these types without conversion.
        /// </summary>
        private UInt64 m_uintDeviceID;
        private string m_strDeviceSN;
        private string m_strOperatorID;
        private string m_strLMUserID;
        private string m_strMessage;
        private string m_LMStationName;
        private DateTime m_dtTimeStamp;
        private EnumMessageType m_enmMessageType;
        private EnumDeviceType m_enmDeviceType;
        /// <summary>
        /// MsgID and MsgType use two different enum types, so a value of one cannot be assigned to
        /// the other without an explicit cast.
        /// </summary>
        private EnumGasMessageType m_enmMessageID;
        private bool m_blnIsDeviceFault;
        private float m_fltX;
        private float m_fltY;
        private float m_fltZ;
        private EnumSOSPanicType m_enmESOSPanicType;
        private ulong m_uintClientID;
        private EnumTextMessageDirection m_enmTextDirection;
        private EnumTextMessageDeliveryStatus m_enmMsgDeliveryStatus;
        /// <summary>
        /// LocationRSSIInfo references a Location object and stays null unless assigned.
        /// DeviceCache and GasConcListLog hold the same type, so code reading any of them must
        /// handle null.
        /// </summary>
        private Location m_objLocationRSSI;

        #endregion
        #region Public Properties

        [DataMember]
        public Location LocationRSSIInfo
        {
            get { return m_objLocationRSSI; }
            set { m_objLocationRSSI = value; }
        }

        [DataMember]
        public EnumMessageType MsgType
        {
            get { return m_enmMessageType; }
            set { m_enmMessageType = value; }
        }

        [DataMember]
        public EnumDeviceType DeviceType
        {
            get { return m_enmDeviceType; }
            set { m_enmDeviceType = value; }
        }

        [DataMember]
        public EnumGasMessageType MsgID
        {
            get { return m_enmMessageID; }
            set { m_enmMessageID = value; }
        }
    
        [DataMember]
        public byte LanguageID
        {
            get { return m_intLanguageID; }
            set { m_intLanguageID = value; }
        }

        [DataMember]
        public DateTime TimeStamp
        {
            get { return m_dtTimeStamp; }
            set { m_dtTimeStamp = value; }
        }

        [DataMember]
        public UInt16 SequenceNo
        {
            get { return m_uintSequenceNo; }
            set { m_uintSequenceNo = value; }
        }

        [DataMember]
        public UInt64 DeviceID
        {
            get { return m_uintDeviceID; }
            set { m_uintDeviceID = value; }
        }

        [DataMember]
        public string OperatorID
        {
            get { return m_strOperatorID; }
            set { m_strOperatorID = value; }
        }

        [DataMember]
        public string LMUserID
        {
            get { return m_strLMUserID; }
            set { m_strLMUserID = value; }
        }

        [DataMember]
        public string LMStationName
        {
            get { return m_LMStationName; }
            set { m_LMStationName = value; }
        }

        [DataMember]
        public string MsgText
        {
            get { return m_strMessage; }
            set { m_strMessage = value; }
        }

        [DataMember]
        public string DeviceSN
        {
            get { return m_strDeviceSN; }
            set { m_strDeviceSN = value; }
        }
      
        [DataMember]
        public float X
        {
            get { return m_fltX; }
            set { m_fltX = value; }
        }

        [DataMember]
        public float Y
        {
            get { return m_fltY; }
            set { m_fltY = value; }
        }

        [DataMember]
        public float Z
        {
            get { return m_fltZ; }
            set { m_fltZ = value; }
        }

        [DataMember]
        public bool IsFault
        {
            get { return m_blnIsDeviceFault; }
            set { m_blnIsDeviceFault = value; }
        }

        [DataMember]
        public EnumSOSPanicType ESOSPanicType
        {
            get { return m_enmESOSPanicType; }
            set { m_enmESOSPanicType = value; }
        }

        [DataMember]
        public ulong ClientID
        {
            get { return m_uintClientID; }
            set { m_uintClientID = value; }
        }

        [DataMember]
        public EnumTextMessageDirection TextDirection
        {
            get { return m_enmTextDirection; }
            set { m_enmTextDirection = value; }
        }

        [DataMember]
        public EnumTextMessageDeliveryStatus MessageDeliveryStatus
        {
            get { return m_enmMsgDeliveryStatus; }
            set { m_enmMsgDeliveryStatus = value; }
        }
        #endregion
    }
}
