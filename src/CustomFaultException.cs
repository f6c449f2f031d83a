/*
 * Defines the data-contract types the service serializes: a fault record, an envelope pairing a
 * message type with an untyped payload, an event record, a location record with an estimated
 * position and corner points, id-and-name catalogues grouped under IDXml and StatusXml, and a
 * Location that combines access-point signal readings with a GPS fix. Apart from property
 * pass-throughs, the only logic is two Clone methods that copy differently: DeviceMessage copies
 * deeply through a Json.NET round trip, while EventLog copies only its top-level fields and shares
 * any referenced Location. List and object members start null and nothing here fills them, so
 * readers must expect null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    /// <summary>
    /// Marked as a data contract but has no members, so it serializes as an empty element and
    /// carries no data.
    /// </summary>
    [DataContract]
    public class DataManager
    {
    }

    /// <summary>
    /// <Summary> Custom fault exception</Summary>
    /// </summary>
    [DataContract]
    public class CustomFaultException
    {
        /// <summary>
        /// Does not derive from Exception. It is a plain contract of four strings, so the inner
        /// exception and stack trace travel as text rather than as objects, and any of the four may
        /// be null.
        /// </summary>
        [DataMember]
        public String Title;
        [DataMember]
        public String ExceptionMessage;
        [DataMember]
        public String InnerException;
        [DataMember]
        public String StackTrace;
    }

    /// <summary>
    /// <Summary> Device message</Summary>
    /// </summary>
    [KnownType (typeof(AreaSummary))]
    [KnownType (typeof(DeviceStatusChange))]
    [KnownType (typeof(DevicesSummary))]
    [KnownType (typeof(DeviceInfo))]
    [KnownType (typeof(AlarmOrigin))]
    [DataContract]
    [KnownType (typeof(DeviceInfo))]
    [KnownType (typeof (ChatMessage))]
    [KnownType (typeof (DeviceConfigUpdate))]
    [KnownType (typeof (DeviceDisconnection))]
    public class DeviceMessage : ICloneable
    {
        /// <summary>
        /// Together these two fields form an envelope: MessageType names the kind of message and
        /// Message holds the payload as object. The KnownType attributes let DataContractSerializer
        /// write and read the payload's runtime type. Nothing here checks that the type and the
        /// payload agree.
        /// </summary>
        private EnumMessage m_enmMessage;
        private object m_objMessage;

        /// <Summary>
        /// Clone
        /// </Summary>
        public object Clone()
        {
            DeviceMessage l_objDeviceChat = new DeviceMessage();
            // Serialization or deserialization failures propagate to the caller unchanged, and no
            // partial copy is returned.
            try
            {
                // The JSON records the type of Message, so the copy's Message keeps its original
                // type (a ChatMessage stays a ChatMessage).
                Newtonsoft.Json.JsonSerializerSettings l_objSettings = new Newtonsoft.Json.JsonSerializerSettings { TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto };
                // Json.NET honours DataContract on this class, so it writes only the DataMember
                // properties MessageType and Message. Deserializing builds a new object graph that
                // shares no references with this one, so changing the copy's payload leaves the
                // original untouched.
                String l_strJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(this, l_objSettings);

                // A payload written without a type record comes back as Json.NET's own type, so a
                // boxed Int32 in Message returns as an Int64. A null Message stays null.
                l_objDeviceChat = Newtonsoft.Json.JsonConvert.DeserializeObject<DeviceMessage>(l_strJsonString, l_objSettings);
            }
            catch
            {
                throw;
            }
            return l_objDeviceChat;
        }

         /// <Summary>
        /// To Get/Set Message Type
        /// </Summary>
        [DataMember]
        public EnumMessage MessageType
        {
            get { return m_enmMessage; }
            set { m_enmMessage = value; }
        }


        /// <Summary>
        /// To Get/Set Message
        /// </Summary>
        [DataMember]
        public object Message
        {
            get { return m_objMessage; }
            set { m_objMessage = value; }
        }
    }

    /// <summary>
    /// <Sarvey Lsog Collection Detail to LogM table</Sarvey>
    /// </summary>
    [DataContract]
    [KnownType (typeof(EnumLMEventType))]
    [KnownType (typeof(EnumDeviceType))]
    [KnownType (typeof(EnumEventType))]
    [KnownType (typeof(EnumAlarmType))]
    public class EventLog : ICloneable
    {
        /// <summary>
        /// Fgeneric starts at ParserInclude.FLT_DEFAULT_GAS_CONC when the object is built with new.
        /// DataContractSerializer creates instances without running field initializers, so a
        /// deserialized EventLog whose payload lacks Fgeneric holds 0 instead.
        /// </summary>
        private float m_fltFgeneric = ParserInclude.FLT_DEFAULT_GAS_CONC;
        /// <summary>
        /// EventID is 16-bit unsigned, so it holds 0 through 65535 only. EventData is 32-bit
        /// unsigned.
        /// </summary>
        private UInt16 m_intEventID;
        private UInt32 m_uintEventData;
        /// <summary>
        /// The same UInt64 type as Location.DeviceID and LocationLog.DeviceID, so events and
        /// location records can be compared by this value directly.
        /// </summary>
        private UInt64 m_uintDeviceID;
        private EnumDeviceType m_enmDeviceType;
        private String m_strLMUserID;
        private EnumEventType m_enmEventState;
        /// <summary>
        /// The device and LM timestamps are kept as two separate values, and this class derives
        /// neither from the other. An unset timestamp holds DateTime.MinValue.
        /// </summary>
        private DateTime m_dtDeviceTimeStamp;
        private DateTime m_dtLMTimeStamp;
        /// <summary>
        /// A reference. Clone copies the reference, not the Location, so a copy and its source
        /// share the same Location and its RSSI list.
        /// </summary>
        private Location m_objLocationRSSI;
        private UInt64 m_uintEventLogID;
        private String m_strEventDescription;
        private String m_strDeviceSN;
        private String m_strIXOperatorID;
        private String m_strGasName;
        private String m_strUnit;
        private float m_fltFullScale;
        private float m_fltPositionX;
        private float m_fltPositionY;
        private float m_fltPositionZ;
        private EnumAlarmType m_enmAlarmType;
        private String m_strComment;
        private EnumMessage m_enmMessage;
        private EnumLMEventType m_enmLMEventType;
        /// <summary>
        /// Plain strings with no validation, and any left unset are null.
        /// </summary>
        private String m_strStationName;
        private String m_strAreaID;
        private String m_strAreaName;

       
        /// <Summary>
        /// To Set or Get LocationLog
        /// </Summary>
        [DataMember]
        public Location LocationRSSIInfo
        {
            get { return this.m_objLocationRSSI; }
            set { this.m_objLocationRSSI = value; }
        }

        
        /// <Summary>
        /// To Set or Get Event ID
        /// </Summary>
        [DataMember]
        public UInt16 EventID
        {
            get { return this.m_intEventID; }
            set { this.m_intEventID = value; }
        }

        /// <Summary>
        /// To Properties Get/Set set State of Event (Active/ InActive)
        /// </Summary>
        [DataMember]
        public EnumEventType EventState
        {
            set { m_enmEventState = value; }
            get { return m_enmEventState; }
        }

       
        /// <Summary>
        /// To Set or Get Device ID
        /// </Summary>
        [DataMember]
        public UInt64 DeviceID
        {
            get { return m_uintDeviceID; }
            set { m_uintDeviceID = value; }
        }

        /// <Summary>
        /// To Set or Get Device Type
        /// </Summary>
        [DataMember]
        public EnumDeviceType DeviceType
        {
            get { return m_enmDeviceType; }
            set { m_enmDeviceType = value; }
        }

  
       
        /// <Summary>
        /// To Set or Get Device TimeStamp
        /// </Summary>
        [DataMember]
        public DateTime DeviceTimeStamp
        {
            get
            {
                return m_dtDeviceTimeStamp;
            }

            set
            {
                m_dtDeviceTimeStamp = value;
            }
        }

        /// <Summary>
        /// To Set or Get Historical or Live
        /// </Summary>
        [DataMember]
        public Boolean IsHistoricalEvent { get; set; }

        /// <Summary>
        /// To Set or Get LM TimeStamp
        /// </Summary>
        [DataMember]
        public DateTime LMTimeStamp 
        {
            get
            {
                return m_dtLMTimeStamp;
            }

            set
            {
                m_dtLMTimeStamp = value;
            }
        }

        /// <Summary>
        /// To Set or Get Event Datar
        /// </Summary>
        [DataMember]
        public UInt32 EventData 
        {
            get { return this.m_uintEventData; }
            set { this.m_uintEventData = value; }
        }

        /// <summary>
        /// Unlike the other floats in this class, this one does not start at 0 for an object built
        /// with new.
        /// </summary>
        [DataMember]
        public float Fgeneric
        {
            get { return this.m_fltFgeneric; }
            set { this.m_fltFgeneric = value; }
        }

       
        /// <Summary>
        /// To Set or Get EventLog ID
        /// </Summary>
        [DataMember]
        public UInt64 EventLogID
        {
            get { return this.m_uintEventLogID; }
            set { this.m_uintEventLogID = value; }
        }

       
        /// <Summary>
        /// To Set or Get Severity
        /// </Summary>
        [DataMember]
        public EnumAlarmType Severity
        {
            // Backed by m_enmAlarmType. The property and field names differ, so search for both
            // when tracing severity.
            get { return this.m_enmAlarmType; }
            set { this.m_enmAlarmType = value; }
        }

       
        /// <Summary>
        /// To Set or Get Event Description 
        /// </Summary>
        [DataMember]
        public String EventDescription 
        {
            get { return this.m_strEventDescription; }
            set { this.m_strEventDescription = value; }
        }

        /// <Summary>
        /// To Set or Get Device Serial NO
        /// </Summary>
        [DataMember]
        public String DeviceSN
        {
            get { return this.m_strDeviceSN; }
            set { this.m_strDeviceSN = value; }
        }

     
        /// <Summary>
        /// To Set or Get LM User ID
        /// </Summary>
        [DataMember]
        public String LMUserID
        {
            get { return this.m_strLMUserID; }
            set { this.m_strLMUserID = value; }
        }

     
        /// <Summary>
        /// To Set or Get IX Operator ID
        /// </Summary>
        [DataMember]
        public String IXOperatorID
        {
            get { return this.m_strIXOperatorID; }
            set { this.m_strIXOperatorID = value; }
        }
      
        /// <Summary>
        /// To Set or Get Gas Name
        /// </Summary>
        [DataMember]
        public String GasName
        {
            get {return this.m_strGasName; }
            set { this.m_strGasName = value; }
        }

     
        /// <Summary>
        /// To Set or Get Unit
        /// </Summary>
        [DataMember]
        public String Unit
        {
            get { return this.m_strUnit; }
            set { this.m_strUnit = value; }
        }

     
        /// <Summary>
        /// To Set or Get Fullscale
        /// </Summary>
        [DataMember]
        public float FullScale
        {
            get { return this.m_fltFullScale; }
            set { this.m_fltFullScale = value; }
        }
       

        /// <Summary>
        /// To Get/Set Comment for Event
        /// </Summary>
        [DataMember]
        public String Comment
        {
            get { return this.m_strComment; }
            set { this.m_strComment = value; }
        }

        /// <Summary>
        /// To Get/Set Event type
        /// </Summary>
        [DataMember]
        public EnumMessage MessageType
        {
            // Uses the same enum as DeviceMessage.MessageType but is stored separately, and
            // nothing here copies one to the other.
            get { return this.m_enmMessage; }
            set { this.m_enmMessage = value; }
        }

        /// <Summary>
        /// To Get/Set LM Event type
        /// </Summary>
        [DataMember]
        public EnumLMEventType LMEventType
        {
            get { return this.m_enmLMEventType; }
            set { this.m_enmLMEventType = value; }
        }
     
        /// <Summary>
        /// To Set or Get Position X
        /// </Summary>
        [DataMember]
        public float PositionX
        {
            // PositionX, PositionY and PositionZ are plain floats kept apart from
            // LocationRSSIInfo, so setting one does not update the other.
            get { return m_fltPositionX; }
            set { m_fltPositionX = value; }
        }

        /// <Summary>
        /// To Set or Get Position Y
        /// </Summary>
        [DataMember]
        public float PositionY
        {
            get { return m_fltPositionY; }
            set { m_fltPositionY = value; }
        }

       
        /// <Summary>
        /// To Set or Get PositionZ
        /// </Summary>
        [DataMember]
        public float PositionZ
        {
            get { return m_fltPositionZ; }
            set { m_fltPositionZ = value; }
        }

        /// <Summary>
        /// To Get/Set Station Name
        /// </Summary>
        [DataMember]
        public String StationName
        {
            get { return this.m_strStationName; }
            set { this.m_strStationName = value; }
        }

        /// <Summary>
        /// To Get/Set Area ID
        /// </Summary>
        [DataMember]
        public String AreaID
        {
            get { return this.m_strAreaID; }
            set { this.m_strAreaID = value; }
        }

        /// <Summary>
        /// To Get/Set Area Name
        /// </Summary>
        [DataMember]
        public String AreaName
        {
            get { return this.m_strAreaName; }
            set { this.m_strAreaName = value; }
        }

        
     
        /// <Summary>
        /// To clone this instance
        /// </Summary>
        public object Clone()
        {
            // MemberwiseClone copies every field as is. Numbers, enums and timestamps become
            // independent, strings are shared but immutable, and LocationRSSIInfo stays shared.
            // DeviceMessage.Clone, by contrast, copies deeply.
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// <Sarvey LocationLog to LocationM table</Sarvey>
    /// </summary>
    [DataContract]
    public class LocationLog
    {
        /// <summary>
        /// A flat record that holds no references, so every field is a value, and an unset one
        /// reads 0 or DateTime.MinValue.
        /// </summary>
        private UInt64 m_uintDeviceID;
        private DateTime m_dtDeviceTimeStamp;
        private DateTime m_dtLMTimeStamp;

    
        /// <summary>
        /// An estimated position plus two corner points. Nothing here checks that the top-left and
        /// bottom-right corners are ordered or that the estimate lies between them.
        /// </summary>
        private float m_fltEstimatedPosXVal;
        private float m_fltEstimatedPosYVal;
        private float m_fltEstimatedPosZVal;
        private float m_fltTopLeftXVal;
        private float m_fltTopLeftYVal;
        private float m_fltTopLeftZVal;
        private float m_fltBottomRightXVal;
        private float m_fltBottomRightYVal;
        private float m_fltBottomRightZVal;
        /// <summary>
        /// Three latitude, longitude and altitude triples with no relation between them enforced
        /// here. As 32-bit floats they keep about seven significant digits, so a latitude of
        /// 12.3456789 is stored as about 12.345679.
        /// </summary>
        private float m_fltLat;
        private float m_fltLong;
        private float m_fltAlt;
        private float m_fltLat1;
        private float m_fltLong1;
        private float m_fltAlt1;
        private float m_fltLat2;
        private float m_fltLong2;
        private float m_fltAlt2;

        /// <Summary>
        /// To Set or Get Device ID
        /// </Summary>
        [DataMember]
        public UInt64 DeviceID
        {
            get { return m_uintDeviceID; }
            set { m_uintDeviceID = value; }
        }

        /// <summary>
        /// Like the LM timestamp below, this is stored as given, with no conversion between time
        /// zones or kinds.
        /// </summary>
        [DataMember]
        public DateTime DeviceTimeStamp
        {
            get
            {
                return m_dtDeviceTimeStamp;
            }

            set
            {
                m_dtDeviceTimeStamp = value;
            }
        }

        [DataMember]
        public DateTime LMTimeStamp
        {
            get
            {
                return m_dtLMTimeStamp;
            }

            set
            {
                m_dtLMTimeStamp = value;
            }
        }

        [DataMember]
        public float EstimatedPosXVal
        {
            get
            {
                return m_fltEstimatedPosXVal;
            }

            set
            {
                m_fltEstimatedPosXVal = value;
            }
        }

        [DataMember]
        public float EstimatedPosYVal
        {
            get
            {
                return m_fltEstimatedPosYVal;
            }

            set
            {
                m_fltEstimatedPosYVal = value;
            }
        }

        [DataMember]
        public float EstimatedPosZVal
        {
            get
            {
                return m_fltEstimatedPosZVal;
            }

            set
            {
                m_fltEstimatedPosZVal = value;
            }
        }

        [DataMember]
        public float TopLeftXVal
        {
            get
            {
                return m_fltTopLeftXVal;
            }

            set
            {
                m_fltTopLeftXVal = value;
            }
        }

        [DataMember]
        public float TopLeftYVal
        {
            get
            {
                return m_fltTopLeftYVal;
            }

            set
            {
                m_fltTopLeftYVal = value;
            }
        }

        [DataMember]
        public float TopLeftZVal
        {
            get
            {
                return m_fltTopLeftZVal;
            }

            set
            {
                m_fltTopLeftZVal = value;
            }
        }

        [DataMember]
        public float BottomRightXVal
        {
            get
            {
                return m_fltBottomRightXVal;
            }

            set
            {
                m_fltBottomRightXVal = value;
            }
        }

        [DataMember]
        public float BottomRightYVal
        {
            get
            {
                return m_fltBottomRightYVal;
            }

            set
            {
                m_fltBottomRightYVal = value;
            }
        }

        [DataMember]
        public float BottomRightZVal
        {
            get
            {
                return m_fltBottomRightZVal;
            }

            set
            {
                m_fltBottomRightZVal = value;
            }
        }

        [DataMember]
        public float Latitude
        {
            get { return this.m_fltLat; }
            set { this.m_fltLat = value; }
        }

        [DataMember]
        public float Longitude
        {
            get { return this.m_fltLong; }
            set { this.m_fltLong = value; }
        }

        [DataMember]
        public float Altitude
        {
            get { return this.m_fltAlt; }
            set { this.m_fltAlt = value; }
        }

        [DataMember]
        public float Latitude1
        {
            get { return this.m_fltLat1; }
            set { this.m_fltLat1 = value; }
        }

        [DataMember]
        public float Longitude1
        {
            get { return this.m_fltLong1; }
            set { this.m_fltLong1 = value; }
        }

        [DataMember]
        public float Altitude1
        {
            get { return this.m_fltAlt1; }
            set { this.m_fltAlt1 = value; }
        }

        [DataMember]
        public float Latitude2
        {
            get { return this.m_fltLat2; }
            set { this.m_fltLat2 = value; }
        }

        [DataMember]
        public float Longitude2
        {
            get { return this.m_fltLong2; }
            set { this.m_fltLong2 = value; }
        }

        [DataMember]
        public float Altitude2
        {
            get { return this.m_fltAlt2; }
            set { this.m_fltAlt2 = value; }
        }

    }

    [DataContract]
    public class IDXml
    {
        /// <summary>
        /// The three lists start null and nothing creates them, so a payload that lacks one leaves
        /// it null rather than empty.
        /// </summary>
        private List<Instrument> m_objInstrumentList;
        private List<Sensor2> m_objSensor2List;
        private List<MeasurementGasUnit> m_objMeasurementGasUnitList;

        /// <summary>
        /// Returns the stored list itself, so callers that add to it change this object's contents.
        /// </summary>
        [DataMember]
        public List<Instrument> InstrumentList 
        {
            get { return m_objInstrumentList; }
            set { m_objInstrumentList = value; }
        }

        [DataMember]
        public List<Sensor2> Sensor2List
        {
            get { return m_objSensor2List; }
            set { m_objSensor2List = value; }
        }

        [DataMember]
        public List<MeasurementGasUnit> MeasurementGasUnitList
        {
            get { return m_objMeasurementGasUnitList; }
            set { m_objMeasurementGasUnitList = value; }
        }
    }

    [DataContract]
    public class Instrument
    {
        /// <summary>
        /// A catalogue entry with an Id. Nothing here keeps Ids unique within a list.
        /// </summary>
        private UInt32 m_id;
        private string m_name;
        private UInt32 m_model;
        private UInt32 m_modbusid;
        private UInt32 m_wifiid;

        [DataMember]
        public UInt32 Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [DataMember]
        public UInt32 Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        [DataMember]
        public UInt32 ModBusId
        {
            get { return m_modbusid; }
            set { m_modbusid = value; }
        }

        [DataMember]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        [DataMember]
        public UInt32 WifiId
        {
            get { return m_wifiid; }
            set { m_wifiid = value; }
        }
    }

    [DataContract]
    public class Sensor2
    {
        /// <summary>
        /// Id is a signed int here while Instrument.Id is UInt32, so converting between them must
        /// handle negative values and values above Int32.MaxValue.
        /// </summary>
        private int m_id;
        private string m_name;
        private UInt32 m_subid;
        private UInt32 m_wifiid;

        [DataMember]
        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [DataMember]
        public UInt32 SubId
        {
            get { return m_subid; }
            set { m_subid = value; }
        }

        /// <summary>
        /// Has no DataMember attribute, so DataContractSerializer neither writes nor reads it, and
        /// a Sensor2 deserialized that way holds 0 here.
        /// </summary>
        public UInt32 WifiId
        {
            get { return m_wifiid; }
            set { m_wifiid = value; }
        }

        [DataMember]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
    }

    [DataContract]
    public class MeasurementGasUnit
    {
        private string m_name;
        private int m_id;
        private UInt32 m_modbusid;

        [DataMember]
        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Has no DataMember attribute either, so it is left out of DataContractSerializer output,
        /// and a deserialized entry reads 0.
        /// </summary>
        public UInt32 ModBusId
        {
            get { return m_modbusid; }
            set { m_modbusid = value; }
        }

        [DataMember]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

    }

    [DataContract]
    public class StatusXml
    {
        /// <summary>
        /// Groups four id-and-name lists. As in IDXml, each list is null until assigned.
        /// </summary>
        private List<WifiAlarmStatus> m_objWifiAlarmStatusList;
        private List<SensorStatus> m_objSensorStatusList;
        private List<DeviceEvent> m_objDeviceEventList;
        private List<Limits> m_objLimitsList;

        [DataMember]
        public List<WifiAlarmStatus> WifiAlarmStatusList
        {
            get { return m_objWifiAlarmStatusList; }
            set { m_objWifiAlarmStatusList = value; }
        }

        [DataMember]
        public List<SensorStatus> SensorStatusList
        {
            get { return m_objSensorStatusList; }
            set { m_objSensorStatusList = value; }
        }

        [DataMember]
        public List<DeviceEvent> DeviceEventList
        {
            get { return m_objDeviceEventList; }
            set { m_objDeviceEventList = value; }
        }

        /// <summary>
        /// Returns the stored list reference, so an assignment replaces the whole list rather than
        /// merging entries into it.
        /// </summary>
        [DataMember]
        public List<Limits> LimitsList
        {
            get { return m_objLimitsList; }
            set { m_objLimitsList = value; }
        }
    }

    [DataContract]
    public class WifiAlarmStatus
    {
        private string m_name;
        /// <summary>
        /// Has the same Id and Name pair as SensorStatus and Limits. As distinct types they are not
        /// interchangeable between StatusXml's lists.
        /// </summary>
        private UInt32 m_id;

        [DataMember]
        public UInt32 Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [DataMember]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

    }

    [DataContract]
    public class SensorStatus
    {
        private string m_name;
        private UInt32 m_id;

        [DataMember]
        public UInt32 Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [DataMember]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
    }

    [DataContract]
    public class Limits
    {
        private string m_name;
        private UInt32 m_id;

        [DataMember]
        public UInt32 Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [DataMember]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
    }

    [DataContract]
    public class DeviceEvent
    {
        private string m_name;
        /// <summary>
        /// Unlike the other status entries, this one also carries WifiId, and here WifiId is a
        /// DataMember, so it is serialized.
        /// </summary>
        private UInt32 m_id;
        private UInt32 m_wifiid;

        [DataMember]
        public UInt32 Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [DataMember]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        [DataMember]
        public UInt32 WifiId
        {
            get { return m_wifiid; }
            set { m_wifiid = value; }
        }
    }

    [DataContract]
    public class RSSI
    {
        /// <summary>
        /// APMacAddr is a signed 64-bit value, so any 48-bit address fits without reaching the sign
        /// bit.
        /// </summary>
        private Int64 m_apMacAddr;
        /// <summary>
        /// APRSSI is a signed byte, so readings are limited to -128 through 127.
        /// </summary>
        private SByte m_apRSSI;

        [DataMember]
        public Int64 APMacAddr
        {
            get { return m_apMacAddr; }
            set { m_apMacAddr = value; }
        }

        [DataMember]
        public SByte APRSSI
        {
            get { return m_apRSSI; }
            set { m_apRSSI = value; }
        }
    }

    [DataContract]
    public class GPSData
    {
        /// <summary>
        /// Plain floats with no range check, so a latitude outside -90 to 90 or a longitude outside
        /// -180 to 180 is stored as given.
        /// </summary>
        private float m_latitude;
        private float m_longitude;
        private float m_altitude;

        [DataMember]
        public float Latitude
        {
            get { return m_latitude; }
            set { m_latitude = value; }
        }

        [DataMember]
        public float Longitude
        {
            get { return m_longitude; }
            set { m_longitude = value; }
        }

        [DataMember]
        public float Altitude
        {
            get { return m_altitude; }
            set { m_altitude = value; }
        }
    }

    [DataContract]
    public class Location
    {
        /// <summary>
        /// Bundles a device's signal readings with a GPS fix. RSSIList and GPSData start null, and
        /// EventLog.Clone shares them rather than copying them.
        /// </summary>
        private UInt64 m_uintDeviceID;
        private DateTime m_dtDeviceTimeStamp;
        private DateTime m_dtLMTimeStamp;
        private List<RSSI> m_objRSSIList;
        private GPSData m_objGPSData;

        /// <Summary>
        /// To Set or Get Device ID
        /// </Summary>
        [DataMember]
        public UInt64 DeviceID
        {
            get { return m_uintDeviceID; }
            set { m_uintDeviceID = value; }
        }

        [DataMember]
        public DateTime DeviceTimeStamp
        {
            get
            {
                return m_dtDeviceTimeStamp;
            }

            set
            {
                m_dtDeviceTimeStamp = value;
            }
        }

        [DataMember]
        public DateTime LMTimeStamp
        {
            get
            {
                return m_dtLMTimeStamp;
            }

            set
            {
                m_dtLMTimeStamp = value;
            }
        }

        /// <summary>
        /// Readings keep the order in which the list holds them. Nothing here sorts them or removes
        /// repeated access points.
        /// </summary>
        [DataMember]
        public List<RSSI> RSSIList
        {
            get { return this.m_objRSSIList; }
            set { this.m_objRSSIList = value; }
        }

        [DataMember]
        public GPSData GPSData
        {
            get { return this.m_objGPSData; }
            set { this.m_objGPSData = value; }
        }

    }

}
