/*
 * Shared constants for the location service: numeric error codes, event IDs, protocol message
 * types, byte offsets and field lengths for location, gas, status, text and network-health
 * packets, timing values, ports, configuration key names and XML element names, plus two hex
 * conversion helpers. Every field is const, so each value is compiled into the code that reads it,
 * and any assembly that uses a changed value must be rebuilt. Many offsets are sums of earlier
 * field lengths, and several value-start positions equal the 4-byte TLV type and length header.
 * The two helpers convert between bytes and hex text, but they read and write different text
 * formats.
 */
using System;
using System.Linq;
using System.Text;

namespace com.honeywell.guardian.LocationDataService
{
    /// <summary>
    /// This class defines macro variables through out the code.
    /// </summary>
    public class ParserInclude
    {
        #region LocationDataParser Error Codes
        /// <summary>
        /// Zero is the only success code; every other code here is nonzero, so a caller can test a
        /// result against ERR_OK alone.
        /// </summary>
        public const uint ERR_OK = 0;
        /// <summary>
        /// 30000 lies outside the 20001 to 20051 block used by all the specific failure codes, so
        /// it never matches one of them.
        /// </summary>
        public const uint ERR_NOT_DEFINED = 30000;
        public const uint ERR_FAILED_TO_ESTABLISH_CONNECTION = 20001;
        public const uint ERR_WRONG_CONNECTION_STRING_FORMAT = 20002;
        public const uint ERR_FAILED_TO_FETCH_DATA = 20003;
        public const uint ERR_FAILED_TO_UPDATE_DATA = 20004;
        public const uint ERR_FAILED_IN_SP = 20005;
        public const uint ERR_FAILED_TO_CREATE = 20006;
        public const uint ERR_DEV_GRACEFUL_EXIT_FAILED = 20007;
        public const uint ERR_DEV_UNGRACEFUL_EXIT_FAILED = 20008;
        public const uint ERR_FAILED_TO_CREATE_DEVICE = 20009;
        public const uint ERR_PROCESS_GAS_DATA_FAILED = 20010;
        public const uint ERR_PROCESS_DEV_RTSI_MSG_FAILED = 20011;
        public const uint ERR_PROCESS_DEV_ESOS_MSG_FAILED = 20012;
        public const uint ERR_PROCESS_DEV_TEXT_MSG_FAILED = 20013;
        public const uint ERR_LOG_DEVICE_TEXT_MSG_FAILED = 20014;
        public const uint ERR_LOG_LM_TEXT_MSG_FAILED = 20015;
        public const uint ERR_PROCESS_LM_TEXT_MSG_FAILED = 20016;
        public const uint ERR_DEV_CONFIG_UPDATE_FAILED = 20017;
        public const uint ERR_PROCESS_DEV_EVENT_FAILED = 20018;
        public const uint ERR_UPDATE_LOC_FAILED = 20019;
        public const uint ERR_STOP_SERVER_FAILED = 20020;
        public const uint ERR_DEVICE_EXIT_TO_CLIENT_FAILED = 20021;
        public const uint ERR_DEV_RTS_TO_CLIENT_FAILED = 20022;
        public const uint ERR_DEV_EVENT_TO_CLIENT_FAILED = 20023;
        public const uint ERR_DEV_TEXT_TO_CLIENT_FAILED = 20024;
        public const uint ERR_LM_TXT_TO_DEV_FAILED = 20025;
        public const uint ERR_CLIENT_MODE_CHANGE_FAILED = 20026;
        public const uint ERR_LOG_CLIENT_CONN_FAILED = 20027;
        public const uint ERR_LOG_CLIENT_DISCONN_FAILED = 20028;
        public const uint ERR_DEV_CONFIG_TO_CLIENT_FAILED = 20029;
        public const uint ERR_LOG_LE_NO_RESP_FAILED = 20030;
        public const uint ERR_LOG_LE_NOTIFY_STATUS_FAILED = 20031;
        public const uint ERR_ALM_FLT_DEVS_TO_CLIENT_FAILED = 20032;
        public const uint ERR_DEV_SNSR_CONFIG_TO_CLIENT_FAILED = 20033;
        public const uint ERR_SERVER_INITIALIZATION_FAILED = 20034;
        public const uint ERR_NOTIFY_LM_CONFIG_TO_LE_FAILED = 20035;
        public const uint ERR_COMPUTE_LOC_TO_LE_FAILED = 20036;
        public const uint ERR_INITIALIZE_LOC_PARSER_FAILED = 20037;
        public const uint ERR_BUILD_HEART_BT_MSG_FAILED = 20038;
        public const uint ERR_HEART_BT_REQUEST_TO_LE_FAILED = 20039;
        public const uint ERR_UNINITIALIZE_LOC_PARSER_FAILED = 20040;
        public const uint ERR_FAILED_TO_START_LOC_ENGINE = 20041;
        public const uint ERR_FAILED_TO_STOP_LOC_ENGINE = 20042;

        /// <summary>
        /// Numbering continues at 20043 to 20045 and then jumps to 20050, so no code between 20046
        /// and 20049 is defined in this class.
        /// </summary>
        public const uint ERR_RECORD_ALREADY_EXISTS = 20043;
        public const uint ERR_FAILED_TO_START_SQL_INSTANCE = 20044;
        public const uint ERR_CLIENT_ALREADY_EXISTS = 20045;
        
        public const uint ERR_LICENSE_SERVICE_NOT_INITIALIZED = 20050;
        public const uint ERR_CLIENT_ALREADY_SUBSCRIBED = 20051;

        #endregion

        #region LocationDataParser Error Strings

        /// <summary>
        /// Despite the region name, these are descriptive labels for device message kinds rather
        /// than error messages.
        /// </summary>
        public const string STR_DEVICE_CONN_REQUEST = "Device Connection Request";
        public const string STR_DEVICE_CONFIG_UPDATE = "Device Configuration Update";
        public const string STR_DEVICE_RTSI = "Device Real Time Status Indicator";
        public const string STR_DEVICE_TEXT = "Device Text Message";
        public const string STR_DEVICE_EVENT = "Device Event";
        public const string STR_DEVICE_EXIT = "Device Exit";
        public const string STR_DEVICE_RTSI_DETAILS = "Device RTSI Status Details";

        public const string STR_DEVICE_HEALTH_PACKET = "Device Health packet";
        public const string STR_BADLOCATION_LOG = "Bad Location from Location Engine";

        /// <summary>
        /// Each folder string starts with a backslash so it can be appended to a base directory;
        /// this one has no trailing separator, while the two content folders end with one, so a
        /// file name can be appended to those directly.
        /// </summary>
        public const string STR_RESOURCE_FOLDER = "\\Resources";

        public const string STR_XML_FOLDER = "\\PRISAREN Systems by Honeywell\\ProPRISAREN Guardian\\content\\";
        /// <summary>
        /// Same text as the final segment of STR_XML_FOLDER.
        /// </summary>
        public const string STR_XML_CONETEN_FOLDER = "\\content\\";

        public const string STR_EVENTS_RES_FILE_NAME = "EventsDescription";

        public const string STR_DBG_CLM = "CLM Packet";

        public const string STR_RADIO_DATA_WIFI = "WiFi";

        #endregion

        #region LMServerMacros

        /// <summary>
        /// Publish Location Message Type.
        /// </summary>
        public const byte BYT_PUBLISH_LOC_MSG = 3;
        /// <summary>
        /// Heart Beat Message Type.
        /// </summary>
        public const byte BYT_HEART_BEAT_MSG_ACK = 33;
        /// <summary>
        /// Location Engine Notify Status Message Type.
        /// </summary>
        public const byte BYT_NOTIFY_STATUS_MSG = 0x04;
        /// <summary>
        /// Configuration update Message Ack.
        /// </summary>
        public const byte BYT_CONFIG_UPDATE_MSG_ACK = 37;
        /// <summary>
        /// Configuration Update Message Type.
        /// </summary>
        public const byte BYT_CONFIG_UPDATE_MSG = 133;
        /// <summary>
        /// Heart Beat Request Message Type
        /// </summary>
        public const byte BYT_HEART_BEAT_MSG_REQUEST = 0x81;
        /// <summary>
        /// LT Acknowledgement not required Message
        /// </summary>
        public const byte BYT_NO_LT_ACK_REQ_MSG = 0;

        /// <summary>
        /// 0x80 is bit 7, matching BYT_LT_ACK_REQUIRED_BIT_POS; the heart beat request 0x81 is 0x80
        /// | 0x01 and the config update 133 (0x85) is 0x80 | 0x05.
        /// </summary>
        public const byte BYT_LT_ACK_REQ_MSG = 0x80;
        /// <summary>
        /// 0x20 equals USH_LT_ACK_VALUE (32). The heart beat ack 33 (0x21) and config ack 37 (0x25)
        /// are 0x20 ORed with the same low bits as their requests.
        /// </summary>
        public const byte BYT_ACK_LM_MSG = 0x20;
        /// <summary>
        /// Aggregated and non-aggregated flags are separate single bits (0x01 and 0x02), so each
        /// can be tested with a bitwise AND.
        /// </summary>
        public const byte BYT_NON_AGGR_MSG = 0x01;
        public const byte BYT_AGGR_MSG = 0x02;

        /// <summary>
        /// Length of LT Header 
        /// </summary>
        public const ushort USH_LT_HEADER_LENGTH = 16;
        /// <summary>
        /// Location Packet Device ID length
        /// </summary>
        public const byte BYT_PUB_LOC_DEVICEID_MIN_LEN = 0x0B;
        /// <summary>
        /// Location Packet TimeStamp minimum packet length.
        /// </summary>
        public const byte BYT_PUB_LOC_TIMESTAMP_MIN_LEN = 0x17;
        /// <summary>
        /// Index 5 follows from the 4-byte header (BYT_PUBLISH_LOC_VALUE_START_POS) plus the 1-byte
        /// version field.
        /// </summary>
        public const byte BYT_PUB_LOC_DEVID_START_INDX = 0x05;
        /// <summary>
        /// Object IDs 1 and 2 here and BYT_LM_OBJECT_ID (4) in the SDU region are all distinct.
        /// </summary>
        public const byte BYT_GAS_OBJECT_ID = 0x01;
        public const byte BYT_LE_OBJECT_ID = 0x02;
        public const byte BYT_MESSAGE_TYPE_POS = 0x01;
        /// <summary>
        /// Same value, 0x1F, as BYT_GASSDU_MSGCHK.
        /// </summary>
        public const byte BYT_LOCSDU_MSGCHK = 0x1F;
        public const byte BYT_LOC_MESSAGE_LEN = 0x02;
        /// <summary>
        /// Event IDs are spread over several regions; all of them are distinct, and 10010 to 10017
        /// and 10025 are not defined in this class.
        /// </summary>
        public const int INT_EVENT_GPSANCHORSMISSING = 10009;
        public const int INT_EVENT_STARTINGLMSERVICE = 10001;
        public const int INT_EVENT_LMCLIENTCONNECTED = 10002;
        public const int INT_EVENT_LMCLIENTDISCONNECTED = 10003;
        public const int INT_EVENT_MODESWITCHMONITOR = 10004;
        public const int INT_EVENT_MODESWITCHCONFIGURE = 10005;
        public const int INT_EVENT_MESSAGEDELIVERED = 10006;
        public const int INT_EVENT_FAILEDTODELIVERMSG = 10007;
        public const int INT_EVENT_DEVICEGRACEFULEXIT = 10008;
        public const int INT_EVENT_START_LE_SERVICE_FAILED = 10018;
        public const int INT_EVENT_RESUME_LE_SERVICE_FAILED = 10019;
        public const int INT_EVENT_BAD_LOCATION = 10022;
        /// <summary>
        /// The NUL character, kept as a char constant for comparisons against text built from
        /// fixed-length byte fields.
        /// </summary>
        public const char CHR_ASCII_NULL = '\0';
        #endregion

        #region LocationPacketDefines
        /// <summary>
        /// Ungraceful Shutdown encountered.
        /// </summary>
        public const int INT_EVENT_DEVICEGRACEFULEXIT_UNKNOWN = 10024;

        /// Min length required to get access to TimeStamp and Link Strength etc.
        public const byte BYT_PUBLISH_LOC_MIN_LEN = 0x3D;
        /// <summary>
        /// zero based indexing of publish location packet starts from value field.
        /// </summary>
        public const byte BYT_PUBLISH_LOC_VALUE_START_POS = 0x04;
        /// <summary>
        /// Offsets traced from value start 4: version 1 byte ends at 5; device ID 6 bytes spans 5
        /// to 10, so 11 (0x0B) bytes are needed; sequence 4 bytes ends at 15; timestamp 8 bytes
        /// ends at 23 (0x17); link strength sits at 23 and estimation at 24, which is
        /// BYT_LOC_ESTMN_VAL_LOC (0x18).
        /// </summary>
        public const byte BYT_LOC_VERSION_LEN = 0x01;
        public const byte BYT_LOC_DEVICE_ID_LEN = 0x06;
        public const byte BYT_LOC_SEQ_NUM_LEN = 0x04;
        public const byte BYT_LOC_TIME_STAMP_LEN = 0x08;
        public const byte BYT_LOC_LINK_STRENGTH_LEN = 0x01;
        public const byte BYT_LOC_ESTIMATION_MTD_LEN = 0x01;
        public const byte BYT_LOC_COORDINATE_LEN = 0x04;
        /// <summary>
        /// Together with the 0x3D minimum, accepted publish-location lengths run from 61 to 97
        /// bytes.
        /// </summary>
        public const byte BYT_PUBLISH_LOC_MAX_LEN = 0x61;
        /// <summary>
        /// Estimation Value field bitwise information.
        /// </summary>
        public const byte BYT_LOC_ESTMN_VAL_LOC = 0x18;
        /// <summary>
        /// Bit position of cartesian field.
        /// </summary>
        public const byte BYT_LOC_ESTMN_CARTN_BIT_POS = 0x01;
        /// <summary>
        /// Bit position of GPS field.
        /// </summary>
        public const byte BYT_LOC_ESTMN_GPS_BIT_POS = 0x00;

        #endregion

        #region LMStatusNotifyMacros

        /// <summary>
        /// 6 is the 4-byte message header (BYT_LE_MSG_VAL_START) plus the 2-byte exception enum, so
        /// a shorter status packet lacks the enum.
        /// </summary>
        public const byte BYT_NOTIFY_STATUS_MIN_LEN = 0x06;
        public const byte BYT_LE_MSG_VAL_START = 0x04;

        public const byte BYT_LE_EXCEPTION_ENUM_LEN = 0x02;

        #endregion

        #region LMHeartBeatMacros
        /// <summary>
        /// LM heart beat retries.
        /// </summary>
        public const byte BYT_HEART_BEAT_REQ_RETRIES = 0x02;
        /// <summary>
        /// HeartBeat req interval: 30 seconds.
        /// </summary>
        public const int INT_HEART_BEAT_REQ_DURATION = 30000;
        /// <summary>
        /// Heart beat response interval: 1 second.
        /// </summary>
        public const int INT_HEART_BEAT_RESP_DURATION = 1000;
        #endregion

        #region LMConfigUptateMacros

        /// <summary>
        /// Initial size of Client device Config Cache.
        /// </summary>
        public const int INT_DEVICE_CONFIG_CACHE_SIZE = 120;

        /// <summary>
        /// Starts larger than the 120-entry config cache.
        /// </summary>
        public const int INT_DEVICE_HISTORY_DATA_CACHE_SIZE = 380;
        public const byte BYT_CONFIG_FILE_LOAD_TYPE_ENUM = 1;

        #endregion

        #region LT global macros

        public const byte BYT_LE_HEART_BT_ECHO_VAL = 0x10;

        #endregion

        #region Common Macros

        /// <summary>
        /// Send, receive and LM communication ports are 50007, 50008 and 50009, so each one is
        /// distinct.
        /// </summary>
        public const int INT_SEND_TO_DEVICE_PORT = 50007;
        public const int INT_RECEIVE_FROM_DEVICE_PORT = 50008;

        /// <summary>
        /// These are key names used for lookups; the text is not itself an address or a port
        /// number.
        /// </summary>
        public const string STR_UDP_RECEIVE_PORT = "ReceivePort";
        public const string STR_UDP_SEND_PORT = "SendPort";
        public const string STR_UDP_DEST_IPADDRESS = "DestIPAddress";
        public const string STR_UDP_SRC_IPADDRESS = "SrcIPAddress";

        public const string STR_UDP_PRODUCT_NAME = "ProductName";
        public const string STR_UDP_PRODUCT_VERSION = "ProductVersion";

        #endregion

        #region SDU Macros

        /// <summary>
        /// Same value as BYT_LM_TXT_MSG, though it names an object ID, not a message type.
        /// </summary>
        public const byte BYT_LM_OBJECT_ID = 0x04;

        /// <summary>
        /// Example: 0xA3 &amp; 0xF0 gives 0xA0, which shifted right by 4 is 0x0A; 0xA3 &amp; 0x0F
        /// gives 0x03.
        /// </summary>
        public const byte BYT_HI_NIBBLE_MASK = 0xF0;
        public const byte BYT_LO_NIBBLE_MASK = 0x0F;

        /// <summary>
        /// Two bytes here, matching BYT_SEQNUM_LEN and BYT_SEQ_NO_LEN, while the location packet
        /// sequence (BYT_LOC_SEQ_NUM_LEN) uses four.
        /// </summary>
        public const byte SEQ_FLD_LEN = 0x02;
        public const byte TIMESTAMP_FLD_LEN = 0x08;


        #endregion
        #region Location Engine Service Parameters

        /// <summary>
        /// Location Engine Process Name.
        /// </summary>
        public const string STR_LE_PROCESS_NAME = "LocationEngine";

        /// <summary>
        /// Location Engine Service Name.
        /// </summary>
        public const string STR_LE_SERVICE_NAME = "LocationEngine";

        public const string STR_LM_CONFIG_VERSION = "LMConfigVersion";

        public const string STR_LM_APP_VERSION = "LMAppVersion";

        /// <summary>
        /// Service state and start-mode names are literal text, so any comparison against them must
        /// match the case and spelling exactly.
        /// </summary>
        public const string STR_LE_SERVICE_RUNNING = "Running";

        public const string STR_LE_SERVICE_STOPPED = "Stopped";

        public const string STR_LE_SERVICE_PAUSED = "Paused";

        public const string STR_LE_SERVICE_STARTTYPE_DISABLED = "Disabled";

        public const string STR_LE_SERVICE_STARTTYPE_AUTO = "Automatic";

        public const string STR_LE_SERVICE_STARTTYPE_MANUAL = "Manual";

        public const string STR_LE_SERVICE_START_MODE = "StartMode";

        public const string STR_LE_SERVICE_STATE = "State";

        public const string STR_LE_SERVICE_CHANGE_START_MODE = "ChangeStartMode";

        #endregion

        #region Status/ID XML File related info

        /// <summary>
        /// Both file names are lowercase text; matching them on a case-sensitive file system
        /// depends on the files using the same case.
        /// </summary>
        public const string STR_IDXML_FILE_NAME = "id.xml";

        public const string STR_STATUSXML_FILE_NAME = "status.xml";

        public const string STR_IDXML_INSTRUMENTS = "instruments";

        public const string STR_XML_ATTRIBUTE_ID = "id";

        public const string STR_XML_ATTRIBUTE_NAME = "name";

        public const string STR_XML_ATTRIBUTE_WIFIID = "wifiid";

        /// <summary>
        /// Pairs with STR_IDXML_SENSOR2, differing only by the trailing s; instruments/instrument
        /// and measurementgasunits/measurementgasunit follow the same plural and singular pairing.
        /// </summary>
        public const string STR_IDXML_SENSORS2 = "sensors2"; 

        public const string STR_IDXML_MEASUREMENTGASUNITS = "measurementgasunits";
        
        public const string STR_STATUSXML_DEVICE_EVENT = "instrumentevent";

        public const string STR_STATUSXML_SENSOR_STATUS = "sensorstatus";

        public const string STR_STATUSXML_VERSION = "version";

        public const string STR_STATUSXML_DEVICE_STATUS = "instrumentstatus";

        /// <summary>
        /// STR_STATUSXML_WIFI_ALARMS, STR_STATUSXML_WIFI_ALARM and STR_STATUSXML_STATUS all hold
        /// "status", so a lookup using any of them matches the same element name.
        /// </summary>
        public const string STR_STATUSXML_WIFI_ALARMS = "status";

        public const string STR_STATUSXML_WIFI_ALARM = "status";

        public const string STR_STATUSXML_WIFI_LIMITS = "limits";

        /// <summary>
        /// The version is held as text, so it is compared as the string "3" rather than as a
        /// number.
        /// </summary>
        public const string STR_STATUSXML_VERSION_3 = "3"; 
        
        /// <summary>
        /// In ID.XML.
        /// </summary>
        public const string STR_IDXML_SENSOR2 = "sensor2";
        /// <summary>
        /// In ID.XML.
        /// </summary>
        public const string STR_IDXML_INSTRUMENT = "instrument";
        /// <summary>
        /// In ID.XML, status.XML.
        /// </summary>
        public const string STR_IDXML_MEASUREMENTGASUNIT = "measurementgasunit";
        /// <summary>
        /// In Status.XML.
        /// </summary>
        public const string STR_STATUSXML_STATUS = "status";

        /// <summary>
        /// Singular partner of STR_STATUSXML_WIFI_LIMITS ("limits").
        /// </summary>
        public const string STR_STATUSXML_WIFI_LIMIT = "limit";
        /// <summary>
        /// In Status.XML.
        /// </summary>
        public const string STR_STATUSXML_EVENT = "event";

        #endregion

        #region STR_EVENT__ALARM_
        /// <summary>
        /// Low, High, STEL and TWA hold the same text as the matching STR_LIMITS_ constants, so a
        /// string comparison between an alarm name and a limit name treats them as equal.
        /// </summary>
        public const string STR_SENSOR_ALARM_CAL_DUE = "CalDue";

        public const string STR_SENSOR_ALARM_BUMP_DUE = "BumpDue";

        public const string STR_SENSOR_ALARM_FAIL = "Fail";

        public const string STR_SENSOR_ALARM_STANDBY = "Standby";

        public const string STR_SENSOR_ALARM_TWA = "TWA";

        public const string STR_SENSOR_ALARM_STEL = "STEL";

        public const string STR_SENSOR_ALARM_LOW = "Low";

        public const string STR_SENSOR_ALARM_HIGH = "High";

        /// <summary>
        /// Span and Over exist only as limit names and have no alarm-name counterpart.
        /// </summary>
        public const string STR_LIMITS_SPAN = "Span";
        public const string STR_LIMITS_LOW = "Low";
        public const string STR_LIMITS_HIGH = "High";
        public const string STR_LIMITS_OVER = "Over";
        public const string STR_LIMITS_STEL = "STEL";
        public const string STR_LIMITS_TWA = "TWA";

        public const string STR_DEVICE_ALARM_FAULT = "General Device fault";

        public const string STR_DEVICE_ALARM_IN_CAL_PROGRESS = "Calibration in Progress";

        public const string STR_DEVICE_ALARM_IN_BUMP_PROGRESS = "Bump test in Progress";

        public const string STR_DEVICE_ALARM_HEAT_STRESS = "Heat Stress";

        public const string STR_DEVICE_ALARM_UNDER_MAINTENANCE = "Device under maintenance";

        public const string STR_DEVICE_ALARM_PANIC = "Panic Alarm";

        public const string STR_DEVICE_ALARM_MANDOWN = "Mandown Alarm";

        #endregion

        public const string STR_FAIL_LE_SERV_NOT_PRESENT = "Location Engine Service does not Exist.";

        /// <summary>
        /// With BYT_MAX_LE_START_RETRIES at 3, retries spaced by this interval span 30000 in the
        /// same unit.
        /// </summary>
        public const int INT_LE_SERVICE_START_RETRY_INTRVL = 10000;

        public const int INT_SQL_INSTANCE_SERVICE_START_RETRY_INTRVL = 30000;

        public const byte BYT_MAX_LE_START_RETRIES = 0x03;

        /// <summary>
        /// Same value as BYT_TLV_LENGTH_POS: the length field starts at byte 2, after the 1-byte
        /// type and the 1-byte message ID.
        /// </summary>
        public const int INT_APDU_LEN_OFFSET = 0x02;

        public const int INT_LM_COMM_PORT = 50009;

        public const int INT_SZ_IOBUFF = 1216;

        public const int INT_IP_ADD_OFFSET = 4;

        /// <summary>
        /// Size in bytes of a UInt32, the same as sizeof(uint) in C#.
        /// </summary>
        public const int INT_SZ_UINT32 = 4;

        //--- Position of the gas sdu sequence number in the sdu packet. so non aggregated message should be like
        // 20 d a 0 8 XX XX XX XX XX XX ii ii c4 29 00 00 f c4 35 d 5 c8 3 0 0 a0 0 20 0 1 4 1 0 0 0 0 1f 
        public const int INT_POS_GAS_SDU_SEQ_NUM = 24;

        /// <summary>
        /// Gas notifications TLV message will be having "0" as its ID. since they are sent to LT, 
        /// but received from other Clients
        /// </summary>
        public const uint UINT_LMID = 0;

        /// <summary>
        /// Message type - Q+M4-57 message passes through LT, MA, GW and Clients, with this Value.
        /// </summary>
        public const uint UINT_SENDING_LTH_MSGTYPE_NAGGR = 0x21;

        public const double DBL_DEFAULT_DIM_MONIKER_TICK = 100;
        public const double DBL_DEFAULT_SCAN_INTERVAL = 10000;
        public const double DBL_DEFAULT_UPLOAD_INTERVAL = 1000;

        /// <summary>
        /// Declared long because 2500000000 and 36000000000 exceed int.MaxValue (2147483647); the
        /// alarm disconnect interval of 2400000000 is smaller than this default, and the remove
        /// interval is the largest of the three.
        /// </summary>
        public const long LNG_DEFAULT_DEVICE_DISCONNECT_INTERVAL = 2500000000;

        public const long LNG_DEFAULT_DEVICE_REMOVE_INTERVAL = 36000000000;

        public const long LNG_ALARM_DEVICE_DISCONNECT_INTERVAL = 2400000000;

        public const byte BYT_LOCSDU_SRC_DEST = 0x22;
        public const byte BYT_GASSDU_SRC_DEST = 0x14;

        public const int INT_NO_OF_MAX_TXT_MSGS = 1;

        public const int INT_RX_TX_QUEUE_SIZE = 2500;

        public const float FLT_QUEUE_EXPANDABLE_NUM = 4;

        /// <summary>
        /// 1 &lt;&lt; 7 is 0x80, the value of BYT_LT_ACK_REQ_MSG.
        /// </summary>
        public const byte BYT_LT_ACK_REQUIRED_BIT_POS = 0x07;

        /// <summary>
        /// 32 is 0x20, the same as BYT_ACK_LM_MSG.
        /// </summary>
        public const ushort USH_LT_ACK_VALUE = 32;

        public const byte BYT_GASSDU_MSGCHK = 0x1F;

        /// <summary>
        /// 4 equals BYT_GASSDU_VALUE_START, so a gas SDU of minimum length holds only the header
        /// and no value bytes.
        /// </summary>
        public const byte BYT_MIN_GASSDU_LEN = 0x04;

        public const byte BYT_SENSOR_INFO_OFFSET = 0x48;
        public const byte BYT_TOTAL_SENSORS = 0x06;
        public const byte BYT_GAS_INFO_LEN = 0x45;
        public const byte BYT_GASSDU_VALUE_START = 0x04;
        public const byte BYT_SESSION_ID_LEN = 0x01;
        public const byte BYT_DECIMAL_POINT_LEN = 0x1;
        public const byte BYT_VERSION_LEN = 0x02;
        public const byte BYT_GASID_LEN = 0x01;
        public const byte BYT_DISP_GASNAME_LEN = 0x05;
        public const byte BYT_TARG_GASNAME_LEN = 0x28;
        public const byte BYT_GASUNIT_LEN = 0x05;
        public const byte BYT_GASFULLSCL_LEN = 0x04;
        public const byte BYT_ALARM1_LEN = 0x04;
        public const byte BYT_ALARM2_LEN = 0x04;
        public const byte BYT_STEL_LEN = 0x04;
        public const byte BYT_LTEL_LEN = 0x04;
        public const byte BYT_CONFIG_TIMESTAMP_LEN = 0x08;

        /// <summary>
        /// Timestamps use 8 bytes throughout: BYT_LOC_TIME_STAMP_LEN, TIMESTAMP_FLD_LEN,
        /// BYT_CONFIG_TIMESTAMP_LEN and this field.
        /// </summary>
        public const byte BYT_TLV_TIMESTAMP_LEN = 0x08;
        public const byte BYT_DEVICE_ID_LEN = 0x06;
        public const byte BYT_DEVICE_SN_LEN = 0x12;
        public const byte BYT_DEVICETYPE_LEN = 0x01;

        public const byte BYT_OPERATOR_ID_LEN = 24;
        public const byte BYT_SENSOR_ENBLD_LEN = 0x01;
        public const byte BYT_DEV_REALTIME_STATUS_LEN = 0x37;
        public const byte BYT_GASCONC_LEN = 0x04;
        public const byte BYT_MAX_ALARM_LVLS = 0x04;
        /// <summary>
        /// A negative default, so an unset concentration stays distinguishable from a zero reading.
        /// </summary>
        public const float FLT_DEFAULT_GAS_CONC = -999;
        public const byte BYT_LTEL_ALM_POS = 0x03;
        public const byte BYT_STEL_ALM_POS = 0x04;

        /// <summary>
        /// The RT masks and start bits after these lengths use six-bit groups starting at bits 0,
        /// 6, 12 and 18. Example: masking with 0xFC0 and shifting right by 6 gives the calibration
        /// group as 0 to 63, and all four groups fit within the 32 bits of a 4-byte field.
        /// </summary>
        public const byte BYT_RTIME_STATUS_LEN = 0x04;
        public const byte BYT_RTIME_SENSOR_COND_LEN = 0x04;
        public const byte BYT_DEV_EVENT_SDU_LEN = 0x1C;
        public const byte BYT_DEV_LOCATION_SDU_LEN = 0x19;
        public const byte BYT_DEV_HEALTH_PACKET_SDU_LENGTH = 0x29;

        public const byte BYT_EVENT_TYPE_LEN = 0x01;
        public const byte BYT_EVENT_NUM_LEN = 0x02;
        public const byte BYT_EVENT_DATA_LEN = 0x04;
        public const byte BYT_EVENT_EXTDATA_LEN = 0x04;

        //000000111111
        public const int INT_RT_BUMP_TEST_OVERDUE_VAL = 0x03f;
        //111111000000
        public const int INT_RT_CALIBRATION_OVERDUE_VAL = 0xFC0;
        //0
        public const int INT_RT_BumpTest_OVERDUE_BIT_START = 0x00;
        //6
        public const int INT_RT_CALIBRATION_OVERDUE_BIT_START = 0x06;
        //12
        public const int INT_RT_FAULT_BIT_START = 0x0C;
        //18
        public const int INT_RT_STAND_BY_BIT_START = 0x12;

        /// <summary>
        /// 0x12 is 18 bytes, the same value as BYT_DEVICE_TXTMSG_MIN_LEN.
        /// </summary>
        public const byte BYT_ESOS_MSG_LEN = 0x12;
        public const byte BYT_SEQNUM_LEN = 0x02;
        public const byte BYT_ESOS_NUM_LEN = 0x01;
        /// <summary>
        /// Message type for LM Text Messages.
        /// </summary>
        public const byte BYT_LM_TXT_MSG = 0x04;
        /// <summary>
        /// 0x26 is 0x20 | 0x06, following the same ack-bit pattern as the other ack message types.
        /// </summary>
        public const byte BYT_LM_ESOS_ACK_MSG = 0x26;
        public const byte BYT_DEV_CONFIG_MSG = 0x01;
        public const byte BYT_LM_ESOS_ACK_MSG_LEN = 0x2F;
        /// <summary>
        /// Device Message Length.
        /// </summary>
        public const byte BYT_TEXT_MSG_LEN = 0x28;
        /// <summary>
        /// LM number of bytes to be sent to device.
        /// </summary>
        public const byte BYT_LM_TXT_MSG_LEN = 0x14;
        /// <summary>
        /// Device Message length with minimum content (not even single byte message content).
        /// </summary>
        public const byte BYT_DEVICE_TXTMSG_MIN_LEN =0x12;

        /// <summary>
        /// Equal to BYT_LM_TEXT_MSG_LEN, both 53 bytes.
        /// </summary>
        public const byte BYT_DEVICE_TEXTMSG_LEN = 0x35;

        public const byte BYT_LANGUAGE_ID_LEN = 0x01;
        public const byte BYT_SEQ_NO_LEN = 0x02;
        /// <summary>
        /// Length of the text message sent to device.
        /// </summary>
        public const byte BYT_LM_TEXT_MSG_LEN = 0x35;
        /// <summary>
        /// TLV layout: type at byte 0, message ID at 1, length at 2, and the value after the 4-byte
        /// type and length header.
        /// </summary>
        public const byte BYT_TLV_TYPE_LENGTH_LEN = 0x04;
        public const byte BYT_TLV_LENGTH_POS = 0x02;
        public const byte BYT_TLV_MSG_ID_POS = 0x01;
        public const byte BYT_TLV_PROTOCOL_VERSION_LEN = 0x01;
        public const byte BYT_TLV_RESERVED_LEN = 0x01;
        public const byte BYT_TLV_SENT_MSGS_COUNT_LEN = 0x02;
        public const byte BYT_TLV_ACKS_RECVD_COUNT_LEN = 0x02;
        public const byte BYT_TLV_ASSOCIATE_SUCCESS_COUNT_LEN = 0x02;
        public const byte BYT_TLV_ASSOCIATE_FAIL_COUNT_LEN = 0x02;
        /// <summary>
        /// One-byte health counters hold at most 255, while the 2-byte TLV counters above hold at
        /// most 65535.
        /// </summary>
        public const byte BYT_NTWK_HEALTH_ATTEMPTED_ASSOCIATIONS_LEN = 0x01;
        public const byte BYT_NTWK_HEALTH_FAILED_ASSOCIATIONS_LEN = 0x01;
        public const byte BYT_NTWK_HEALTH_ATTEMPTED_AUTHENS_LEN = 0x01;
        public const byte BYT_NTWK_HEALTH_FAILED_AUTHENS_LEN = 0x01;
        public const byte BYT_NTWK_HEALTH_DHCP_ATTEMPTS_LEN = 0x01;
        public const byte BYT_NTWK_HEALTH_DHCP_FAILED_LEN = 0x01;
        public const byte BYT_NTWK_HEALTH_STALE_MSGS_LEN = 0x01;
        public const byte BYT_NTWK_HEALTH_MSGS_SENT_LEN = 0x01;
        public const byte BYT_NTWK_HEALTH_ACKS_RECVD_LEN = 0x01;
        //"06 00 "
        public const UInt16 UINT_DEVICE_EVENT_TYPE = 0x06;

        /// <summary>
        /// Together with the regions above, device event IDs 10020, 10021 and 10023 interleave with
        /// the other IDs without repeating any of them.
        /// </summary>
        public const int INT_EVENT_DEVICE_UNGRACEFUL_EXIT = 10020;
        public const int INT_EVENT_DEVICE_CONNECTION_REQUEST = 10021;
        public const int INT_EVENT_DEVICE_CONN_REQ_INVALID_MODE = 10023;

        public const int INT_EVENT_UNDELIVERED_MESSAGES = 10026;



        /// <summary>
        /// This functions converts byte array to string
        /// </summary>
        /// <param name="ba">Receives byte array.</param>
        /// <returns>It returns a string with its Hex Equivalent</returns>
        public static string ByteArrayToString(byte[] ba)
        {
            // Throws NullReferenceException when ba is null; an empty array returns an empty
            // string.
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                // Each byte adds two lowercase hex digits and a space, so {0x1F, 0xA0} gives "1f
                // a0 ", with a trailing space.
                hex.AppendFormat("{0:x2} ", b);
            }
            return hex.ToString();
        }

        /// <summary>
        /// Converts a string to Hexadecimal equivalent.
        /// </summary>
        /// <param name="hex">string</param>
        /// <returns>byte array</returns>
        public static byte[] StringToByteArray(String hex)
        {
            // Input must be bare hex digits in pairs; "1FA0" or "1fa0" gives {0x1F, 0xA0}.
            // Space-separated text such as ByteArrayToString's output does not split into valid
            // pairs, and a null string throws at hex.Length.
            int NumberChars = hex.Length;
            // Integer division rounds down, so an odd-length string such as "1FA" allocates 1
            // byte. The loop still reaches i = 2, where Substring(2, 2) runs past the end and
            // throws ArgumentOutOfRangeException.
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }
    }
}
