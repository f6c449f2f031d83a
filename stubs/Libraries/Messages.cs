// Stand-in for the outside message library: the protobuf contracts exchanged with the management
// portal, holding only the types and members that the service uses.
using System.Collections.Generic;
using ProtoBuf;

namespace message
{
    public enum EnumReturnValues
    {
        Success = 0,
        InvalidParameter = 1,
        ExceptionOccured = 2
    }

    public enum EnumInterfaceErrorCodes
    {
        IEC_Success = 0,
        IEC_SessionNotFound = 1001,
        IEC_UnknownMessageClass = 1002,
        IEC_InvalidMessage = 1003
    }
}

namespace message.communication
{
    public enum enmMessagePostType
    {
        RealtimeNotification = 1
    }

    public enum enmRequestType
    {
        InsertR = 1
    }

    [ProtoContract]
    public class messagePost
    {
        [ProtoMember(1)]
        public string message_content { get; set; }

        [ProtoMember(2)]
        public int message_type { get; set; }
    }

    [ProtoContract]
    public class AddmessagePost
    {
        [ProtoMember(1)]
        public messagePost message_post { get; set; }
    }

    [ProtoContract]
    public class InstrumentMessage
    {
        [ProtoMember(1)]
        public string instrument_sn { get; set; }

        [ProtoMember(2)]
        public long gmt_timestamp { get; set; }

        [ProtoMember(3)]
        public string message_content { get; set; }
    }

    [ProtoContract]
    public class ReceiveInstrumentMessages
    {
        [ProtoMember(1)]
        public List<InstrumentMessage> instrument_messages { get; set; } = new List<InstrumentMessage>();
    }
}

namespace message.realtime
{
    [ProtoContract]
    public class BatchUpdateInstrumentRealtimeInfo
    {
        [ProtoMember(1)]
        public List<message.calrovik.InstrumentRealtimeInfo> instrument_realtime_info { get; set; } = new List<message.calrovik.InstrumentRealtimeInfo>();
    }
}

namespace message.raeinstrument
{
    public enum EnumDeviceAlarmStatus
    {
        NORMAL = 0,
        FAULT = 1,
        EVAC = 2
    }

    public enum EnumSensorAlarmStatus
    {
        NOALARM = 0,
        ZeroFail = 4,
        LOW = 5,
        HIGH = 6,
        TWA = 7,
        STEL = 8
    }

    public enum EnumDeviceDetectionMode
    {
        DMODE_CONC_NORMAL = 0,
        DMODE_CONC_OVER_RANGE = 1,
        DMODE_NOTHING = 2,
        DMODE_STANDBY = 3
    }

    public enum EnumSoftAlarmMask
    {
        UDM_SOFT_ALARM_MASK_LOW = 0x02,
        UDM_SOFT_ALARM_MASK_HIGH = 0x04,
        UDM_SOFT_ALARM_MASK_OVER = 0x10,
        UDM_SOFT_ALARM_MASK_STEL = 0x20,
        UDM_SOFT_ALARM_MASK_LTEL = 0x40
    }

    public enum EnumDeviceFaultStatus
    {
        SENSOR_FAULT = 1
    }

    public enum EnumDeviceInstrumentIncidentType
    {
        ENS_SENSOR_ALRAM = 1,
        ENS_SESSION_CLOSE = 2
    }

    public enum EnumInstrumentProductType
    {
        ENS_PD_DIO = 1,
        ENS_PD_PRISAREN = 2
    }

    public enum EnumFromProtocol
    {
        honeywellAPI2014 = 1
    }

    public enum EnumWifiRSSIType
    {
        PanicAlarm = 1,
        ManDown = 2
    }

    public enum InboundMessageTypes
    {
        OUT_OF_RANGE = 101,
        ZERO_FAILURE = 102,
        SENSOR_FAULT = 103,
        PANIC_ALARM = 201,
        MAN_DOWN_ALARM = 202
    }
}

namespace Honeywell.Firesafety.MessageLibrary.locationdataservice
{
    public enum EnumDeviceIDs
    {
        GDSG_PORTABLE = 1,
        GDSG_FIXED_IO = 2,
        GDSG_SGRAE_PP = 10
    }
}

namespace message.calrovik
{
    public enum CoorStatus
    {
        GPS_NONE = 0,
        GPS_SUCCESS = 1
    }

    public enum DeviceActive
    {
        INACTIVE_DEVICE = 0,
        ACTIVE_DEVICE = 1
    }

    [ProtoContract]
    public class InstrumentCommonInfo
    {
        [ProtoMember(1)]
        public string serial_number { get; set; }

        [ProtoMember(2)]
        public string mac_address { get; set; }

        [ProtoMember(3)]
        public long mac_id { get; set; }

        [ProtoMember(4)]
        public string product_name { get; set; }

        [ProtoMember(5)]
        public int product_type { get; set; }

        [ProtoMember(6)]
        public int product_id { get; set; }
    }

    [ProtoContract]
    public class InstrumentRealtimeBaiscInfo
    {
        [ProtoMember(1)]
        public int from_protocol { get; set; }

        [ProtoMember(2)]
        public DeviceActive device_active { get; set; }

        [ProtoMember(3)]
        public bool is_active { get; set; }
    }

    [ProtoContract]
    public class InstrumentIncidentInfo
    {
        [ProtoMember(1)]
        public long gmt_timestamp { get; set; }

        [ProtoMember(2)]
        public uint iit_type { get; set; }
    }

    [ProtoContract]
    public class RadioData
    {
        [ProtoMember(1)]
        public string serial_number { get; set; }
    }

    [ProtoContract]
    public class RssiData
    {
        [ProtoMember(1)]
        public int anchor_id { get; set; }

        [ProtoMember(2)]
        public int s8DBM { get; set; }

        [ProtoMember(3)]
        public int anchorBattery { get; set; }

        [ProtoMember(4)]
        public int anchorTxPower { get; set; }
    }

    [ProtoContract]
    public class GpsData
    {
        [ProtoMember(1)]
        public float lat { get; set; }

        [ProtoMember(2)]
        public float lng { get; set; }
    }

    [ProtoContract]
    public class SensorCommonInfo
    {
        [ProtoMember(1)]
        public int sensor_id { get; set; }

        [ProtoMember(2)]
        public string sensor_name { get; set; }

        [ProtoMember(3)]
        public int unit_id { get; set; }

        [ProtoMember(4)]
        public string unit_name { get; set; }

        [ProtoMember(5)]
        public int decimal_point { get; set; }
    }

    [ProtoContract]
    public class SensorLimit
    {
        [ProtoMember(1)]
        public float limit_value { get; set; }

        [ProtoMember(2)]
        public string name { get; set; }
    }

    [ProtoContract]
    public class SensorLimitInfo
    {
        [ProtoMember(1)]
        public List<SensorLimit> limit_value { get; set; } = new List<SensorLimit>();

        [ProtoMember(2)]
        public int limit_mask { get; set; }
    }

    [ProtoContract]
    public class SensorRecordInfo
    {
        [ProtoMember(1)]
        public SensorCommonInfo common_info { get; set; }

        [ProtoMember(2)]
        public float reading { get; set; }

        [ProtoMember(3)]
        public int sensor_detection_mode { get; set; }

        [ProtoMember(4)]
        public uint sensor_alarm_status { get; set; }

        [ProtoMember(5)]
        public SensorLimitInfo limit_info { get; set; }
    }

    [ProtoContract]
    public class InstrumentRecordInfo
    {
        [ProtoMember(1)]
        public long gmt_timestamp { get; set; }

        [ProtoMember(2)]
        public uint instrument_fault_status { get; set; }

        [ProtoMember(3)]
        public uint power_type { get; set; }

        [ProtoMember(4)]
        public uint app_alarm { get; set; }

        [ProtoMember(5)]
        public uint hardware_info { get; set; }

        [ProtoMember(6)]
        public uint instrument_alarm_status { get; set; }

        [ProtoMember(7)]
        public RadioData radio_data { get; set; }

        [ProtoMember(8)]
        public List<SensorRecordInfo> sensor_record_info { get; set; } = new List<SensorRecordInfo>();

        [ProtoMember(9)]
        public List<RssiData> rssi_data { get; set; } = new List<RssiData>();

        [ProtoMember(10)]
        public GpsData gps_data { get; set; }

        [ProtoMember(11)]
        public CoorStatus coorStatus { get; set; }

        [ProtoMember(12)]
        public string user_label1 { get; set; }
    }

    [ProtoContract]
    public class InstrumentRealtimeInfo
    {
        [ProtoMember(1)]
        public InstrumentCommonInfo common_info { get; set; }

        [ProtoMember(2)]
        public InstrumentRealtimeBaiscInfo basic_info { get; set; }

        [ProtoMember(3)]
        public InstrumentIncidentInfo incident_info { get; set; }

        [ProtoMember(4)]
        public InstrumentRecordInfo record_info { get; set; }
    }
}
