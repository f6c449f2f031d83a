/*
 * Holds cached state for one device: its live DeviceInfo, a BoundingBox, its gas sensor list, a
 * Location, several latest-seen timestamps and sequence numbers, overdue flags, and packet
 * bookkeeping. Clone copies the object by writing it to JSON with Newtonsoft.Json and reading it
 * back. The copy's list and nested objects are therefore new instances built by the deserializer,
 * not shared references. Most members are data contract members; DataPacketCount is not, which
 * affects both serialization and Clone.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    /// <summary>
    /// KnownType lists the types the DataContractSerializer must accept when they appear in this
    /// object's graph. A derived type assigned to one of these members but not listed here is
    /// rejected by that serializer.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EnumDeviceState))]
    [KnownType(typeof(DeviceInfo))]
    [KnownType(typeof(GasInfoConfig))]
    [KnownType(typeof(BoundingBox))]
    [KnownType(typeof(EnumDeviceType))]
    [KnownType(typeof(EnumDeviceStatus))]

    public class DeviceCache
    {
        #region Member Object declaration

        private DeviceInfo m_objDeviceInfo;
        private BoundingBox m_objBoundingBox;
        private List<GasInfoConfig> m_objLstGasInfoConfig;
        /// <summary>
        /// SensorEnabled is a single byte, so it holds 0 to 255.
        /// </summary>
        private byte m_bytSensorEnabled;
        private DateTime m_dtDevLocTimeStamp;
        private DateTime m_dtGasTLVRTime;
        private DateTime m_dtConfigLatestTStamp;
        private DateTime m_dtESOSLatestTStamp;
        private DateTime m_dtTextMsgLatestTStamp;
        private Location m_objLocationRSSI;
        private ulong m_ulngLastTimeStamp;
        private bool m_blnBumpTestOverDue;
        private bool m_blnCalibrationOverDue;
        /// <summary>
        /// LatestESOSSequenceNum is 16-bit (0 to 65535) and LatestLMTextMsgSeqNum is 8-bit (0 to
        /// 255). ChatMessage.SequenceNo is also UInt16, so it fits the first without a cast.
        /// </summary>
        private UInt16 m_uintESOSSequenceNum;
        private byte m_bytLMTextMsgSeqNum;
        #endregion

        /// <summary>
        /// Returns Object, so callers must cast the result to DeviceCache.
        /// </summary>
        public Object Clone()
        {
            // On success, the deserialized instance replaces the one created here. If
            // serialization throws, the catch rethrows with the original stack and nothing is
            // returned.
            DeviceCache objCloned = new DeviceCache();

            try
            {
                // Newtonsoft.Json treats [DataContract] as opt-in, so only [DataMember] properties
                // are written. DataPacketCount is left out, and the clone's value is 0 whatever
                // the original held.
                string serString = Newtonsoft.Json.JsonConvert.SerializeObject(this);
                objCloned = Newtonsoft.Json.JsonConvert.DeserializeObject<DeviceCache>(serString);
            }
            catch
            {
                throw;
            }
            return objCloned;
        }

        #region Public Properties

        [DataMember]
        public DeviceInfo DeviceRealTimeInfo
        {
            get { return m_objDeviceInfo; }
            set { m_objDeviceInfo = value; }
        }

        [DataMember]
        public Location LocationRSSIInfo
        {
            get { return m_objLocationRSSI; }
            set { m_objLocationRSSI = value; }
        }

        [DataMember]
        public BoundingBox BoundingBoxInfo
        {
            get { return m_objBoundingBox; }
            set { m_objBoundingBox = value; }
        }

        [DataMember]
        public List<GasInfoConfig> GasInfoConfigList
        {
            get { return m_objLstGasInfoConfig; }
            set { m_objLstGasInfoConfig = value; }
        }

        [DataMember]
        public byte SensorEnabled
        {
            get { return m_bytSensorEnabled; }
            set { m_bytSensorEnabled = value; }
        }

        [DataMember]
        public DateTime DeviceLocTimeStamp
        {
            get { return m_dtDevLocTimeStamp; }
            set { m_dtDevLocTimeStamp = value; }
        }

        [DataMember]
        public ulong LastTimeStamp
        {
            get { return m_ulngLastTimeStamp; }
            set { m_ulngLastTimeStamp = value; }
        }

        [DataMember]
        public DateTime GasRTSDULatestTimeStamp
        {
            get { return m_dtGasTLVRTime; }
            set { m_dtGasTLVRTime = value; }
        }

        [DataMember]
        public DateTime DevConfigLatestTimeStamp
        {
            get { return m_dtConfigLatestTStamp; }
            set { m_dtConfigLatestTStamp = value; }
        }

        [DataMember]
        public Boolean BumpTestOverDue
        {
            get { return m_blnBumpTestOverDue; }
            set { m_blnBumpTestOverDue = value; }
        }

        [DataMember]
        public Boolean CalibrationOverDue
        {
            get { return m_blnCalibrationOverDue; }
            set { m_blnCalibrationOverDue = value; }
        }

        [DataMember]
        public DateTime DevESOSLatestTimeStamp
        {
            get { return m_dtESOSLatestTStamp; }
            set { m_dtESOSLatestTStamp = value; }
        }

        [DataMember]
        public DateTime DevTextLatestTimeStamp
        {
            get { return m_dtTextMsgLatestTStamp; }
            set { m_dtTextMsgLatestTStamp = value; }
        }

        [DataMember]
        public UInt16 LatestESOSSequenceNum
        {
            get { return m_uintESOSSequenceNum; }
            set { m_uintESOSSequenceNum = value; }
        }

        [DataMember]
        public byte LatestLMTextMsgSeqNum
        {
            get { return m_bytLMTextMsgSeqNum; }
            set { m_bytLMTextMsgSeqNum = value; }
        }

        [DataMember]
        public message.calrovik.InstrumentRealtimeInfo InstrumentRealtimeInfo
        {
            get;
            set;
        }

        [DataMember]
        public Boolean IsHistoricalData
        {
            get;
            set;
        }

        [DataMember]
        public DateTime DataTimeThisPacket 
        { 
            get; 
            set; 
        }

        [DataMember]
        public Boolean IsValidDataTime
        {
            get;
            set;
        }

        [DataMember]
        public DateTime MostRecentEventTime
        {
            get;
            set;
        }

        /// <summary>
        /// DataPacketCount has no [DataMember], so it is excluded from contract serialization and
        /// from Clone. It exists only on the in-memory instance where it was set.
        /// </summary>
        public long DataPacketCount
        {
            get;
            set;
        }
        #endregion
    }
}
