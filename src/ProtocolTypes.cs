/*
 * Declares the device protocol's fixed numbers as enums and constants: field widths and offsets,
 * return codes, event ids, status bytes and TLV types. Nothing here runs. Many members take their
 * values from ParserInclude, EnumGasMessageType or EnumAlarmType constants, so changing those
 * constants changes these members too.
 */
namespace com.honeywell.guardian.LocationDataService
{
    /// <summary>
    /// Field widths and offsets of the gas and location SDUs, in bytes.
    /// </summary>
    public enum EnumVariousSizeAttrib : int
    {
        /// <summary>
        /// These are byte counts and indices, not flags. Several members share a value (many are 1,
        /// many are 4), so turning a number back into a member name with ToString may give any
        /// member with that value.
        /// </summary>
        DSP_TAG_INDEX = 1,
        DSP_LEN_INDEX = 2,
        DSP_NUM_SIZE = ParserInclude.BYT_MIN_GASSDU_LEN,
        DSP_SZ_HEADER_GAS_SDU = 2,
        DSP_SZ_COMMON_HEADER = 2,
        DSP_SZ_TIMESTAMP = 8,
        /// <summary>
        /// DSP_SZ_DEV_MAIN_VER 3, DSP_SZ_DEV_PROTOCOL_VER 2 and DSP_SZ_DEV_BILINGUAL_SUPPORT 0 add
        /// up to 5 bytes.
        /// </summary>
        DSP_SZ_DEV_MAIN_VER = 3,
        DSP_SZ_DEV_PROTOCOL_VER = 2,
        DSP_SZ_DEV_BILINGUAL_SUPPORT = 0,
        DSP_SZ_TLV_TRIPLET_HEADER = 3,
        DSP_SZ_TYPE = 1,
        DSP_SZ_LENGTH = 10,
        DSP_SZ_LOCATION_TYPE = 1,
        /// <summary>
        /// With DSP_SZ_LOCATION_TYPE at 1, the byte at index 23 is followed by the next field at
        /// index 24.
        /// </summary>
        DSP_SZ_LOCATION_TYPE_INDEX = 23,
        DSP_DEV_RT_SIZE = 55,
        DSP_DEV_ESOS_SIZE = 18,
        DSP_SZ_EVENT_SIZE = 28,
        DSP_SZ_TEXT_NON_TXT_SZ = 18,
        /// <summary>
        /// DSP_DEV_TEXT_MAX_SIZE 58 minus DSP_SZ_TEXT_NON_TXT_SZ 18 leaves 40 bytes.
        /// </summary>
        DSP_DEV_TEXT_MAX_SIZE = 58,
        DSP_SZ_LANG_CODE = 1,
        DSP_SZ_SEQ_NUM = 2,
        DSP_SZ_ESOS_BUZZER_CONTROL = 1,
        DSP_SZ_EVENT_TYPE = 1,
        DSP_SZ_EVENT_ID = 2,
        DSP_SZ_EVENT_DATA = 4,
        DSP_SZ_EVENT_FGENERIC = 4,
        DSP_SZ_DEV_STATUS_INDICATOR = 4,
        DSP_SZ_SENS_STATUS_INDICATOR = 4,
        DSP_SZ_CONC = 4,
        DSP_SIZE_SN = 18,
        DSP_SZ_DEV_TYPE = 1,
        DSP_SIZE_IX_OPERATOR_ID = 24,
        DSP_SZ_SENSOR_LOC = 1,
        DSP_DEV_CONFIG_RSP_SZ = 69,
        /// <summary>
        /// Index 68 plus DSP_SZ_SENSOR_LOC 1 reaches 69, which is both DSP_DEV_CONFIG_START_INDEX
        /// and DSP_DEV_CONFIG_RSP_SZ, so what follows begins right after that single byte.
        /// </summary>
        DSP_DEV_CONFIG_SENSORS_LOCATION_INDEX = 68,
        DSP_DEV_CONFIG_START_INDEX = 69,
        DSP_SZ_GAS_ID = ParserInclude.BYT_GASID_LEN,
        DSP_SIZE_GAS_DISP_NAME = ParserInclude.BYT_DISP_GASNAME_LEN,
        DSP_SIZE_GAS_TAGET_NAME = ParserInclude.BYT_TARG_GASNAME_LEN,
        DSP_SIZE_GAS_UNIT = ParserInclude.BYT_GASUNIT_LEN,
        DSP_SZ_DECIMAL_POINT = ParserInclude.BYT_DECIMAL_POINT_LEN,
        DSP_SZ_FULLSCALE = ParserInclude.BYT_GASFULLSCL_LEN,
        DSP_SZ_ALARM1_THRESHOLD = 4,
        DSP_SZ_ALARM2_THRESHOLD = 4,
        DSP_SZ_STEL_THRESHOLD = 4,
        DSP_SZ_LTEL_THRESHOLD = 4,
        DSP_SZ_SENSOR_TAG = 1,
        /// <summary>
        /// Defined as one less than ParserInclude.BYT_SENSOR_INFO_OFFSET, so it moves whenever that
        /// offset changes.
        /// </summary>
        DSP_SZ_SENSOR_DATA_EXCEPT_IDS = ParserInclude.BYT_SENSOR_INFO_OFFSET - 1,
        DSP_SZ_ASSOCIATION_ATTEMPTS = 1,
        DSP_SZ_ASSOCIATION_FAILURES = 1,
        DSP_SZ_AUTHENTICATION_ATTEMPTS = 1,
        DSP_SZ_AUTHENTICATION_FAILURES = 1,
        DSP_SZ_DHCP_ATTEMPTS = 1,
        DSP_SZ_DHCP_FAILURES = 1,
        DSP_SZ_STALE_MSG_TRANSFER = 1,
        DSP_SZ_SENT_TO_LM = 1,
        DSP_SZ_ACK_RECEIVED_FROM_LM = 1,
        MAX_LM_TEXT_SZ = 20
    }

    public enum EnumHealthPacketSizeAttrib : int
    {
        DSP_SZ_TOTAL_PACKET_SIZE = 41
    }

    /// <summary>
    /// The underlying type is uint, so every ParserInclude error constant used here must be a
    /// non-negative compile-time constant.
    /// </summary>
    public enum EnumRetStatus : uint
    {
        NO_ERROR = ParserInclude.ERR_OK,
        UNKNOWN_ERROR = ParserInclude.ERR_NOT_DEFINED,
        DEVICE_EXIT_ERROR = ParserInclude.ERR_DEV_GRACEFUL_EXIT_FAILED,
        DEVICE_UNGRACEFUL_EXIT_ERROR = ParserInclude.ERR_DEV_UNGRACEFUL_EXIT_FAILED,
        DEVICE_CONN_ERROR = ParserInclude.ERR_FAILED_TO_CREATE_DEVICE,
        DEVICE_SDU_ERROR = ParserInclude.ERR_PROCESS_GAS_DATA_FAILED,
        DEVICE_RTSI_ERROR = ParserInclude.ERR_PROCESS_DEV_RTSI_MSG_FAILED,
        DEVICE_ESOS_ERROR = ParserInclude.ERR_PROCESS_DEV_ESOS_MSG_FAILED,
        DEVICE_CHAT_ERROR = ParserInclude.ERR_PROCESS_DEV_TEXT_MSG_FAILED,
        DEVICE_NEW_MSG_LOG_ERROR = ParserInclude.ERR_LOG_DEVICE_TEXT_MSG_FAILED,
        DEVICE_LM_MSG_LOG_ERROR = ParserInclude.ERR_LOG_LM_TEXT_MSG_FAILED,
        DEVICE_LM_NEW_MSG_ERROR = ParserInclude.ERR_PROCESS_LM_TEXT_MSG_FAILED,
        DEVICE_CONFIG_ERROR = ParserInclude.ERR_DEV_CONFIG_UPDATE_FAILED,
        DEVICE_EVENT_ERROR = ParserInclude.ERR_PROCESS_DEV_EVENT_FAILED,
        NO_LOCATION = ParserInclude.ERR_UPDATE_LOC_FAILED,
        SEND_MESSAGE_ERROR = ParserInclude.ERR_LM_TXT_TO_DEV_FAILED
    }

    /// <summary>
    /// Members run from 1 to 5 and none is 0, so default(EnumConnectivityEventId) or an unset field
    /// names no member.
    /// </summary>
    public enum EnumConnectivityEventId : int
    {
        SEND_NORMAL_DEVICE_CONNECTIVITY_EVENT_ID = 1,
        SEND_LIMITED_CONNECTIVITY_EVENT_ID = 2,
        SEND_NORMAL_DEVICE_DISCONNECTIVITY_EVENT_ID = 3,
        SEND_LIMITED_DEVICE_DISCONNECTIVITY_EVENT_ID = 4,
        SEND_ABNORMAL_DEVICE_DISCONNECTIVITY_EVENT_ID = 5
    }

    /// <summary>
    /// Only 0 is named. A status byte of any other value still converts to this type but matches no
    /// member.
    /// </summary>
    public enum EnumDevConnRequestStatus : byte
    {
        NORMAL_DEVICE_CONN_REQUEST = 0
    }

    public enum EnumDevExitRequestStatus : byte
    {
        NORMAL_DEVICE_EXIT_REQUEST = 0
    }

    /// <summary>
    /// Both names stand for 0, so comparing with either gives the same result, and ToString may
    /// return either name.
    /// </summary>
    public enum EnumGasId : int
    {
        NOT_USED = 0,
        GAS_NOT_USED = 0
    }

    /// <summary>
    /// The lone-worker alarm ids are EnumAlarmType's Panic and Mandown.
    /// </summary>
    public enum EnumAlarmEvent : int
    {
        SEND_LONE_WORKER_EMERGENT_EVT_ID = EnumAlarmType.Panic,
        SEND_LONE_WORKER_MANDOWN_EVT_ID = EnumAlarmType.Mandown
    }

    /// <summary>
    /// The two enums are nested, so code outside must name them through SpecialConstant, as in
    /// SpecialConstant.EnumCalibrationEvent.
    /// </summary>
    public class SpecialConstant
    {
        public enum EnumCalibrationEvent : int
        {
            SEND_SENSOR_CAL_DUE = 4
        }

        public enum EnumFunctionCheckEvent : int
        {
            SEND_SENSOR_FUNC_CHK_DUE = 16
        }
    }

    public static class Constants
    {
        /// <summary>
        /// MAX_SEQ_NUM equals byte.MaxValue. Adding SEQ_NUM_INCREMENT to it gives 256 as an int,
        /// which does not fit back into a byte.
        /// </summary>
        public const byte MAX_SEQ_NUM = 255;
        public const byte SEQ_NUM_INCREMENT = 1;
    }

    /// <summary>
    /// TLV types of what the service sends to a device (Utility.GetTLVFormat).
    /// </summary>
    public enum TLVProtocolType : byte
    {
        /// <summary>
        /// The underlying type is byte, so every borrowed constant must lie between 0 and 255.
        /// </summary>
        TLV_TYPE_DEV_CONFIG_REQ = EnumGasMessageType.DeviceConfigRequest,
        TLV_TYPE_DATA = EnumGasMessageType.LMTextMessage,
        TLV_TYPE_ESOS_ACK_TXT_MSG = ParserInclude.BYT_LM_ESOS_ACK_MSG
    }

    /// <summary>
    /// Bits of the location-type byte.
    /// </summary>
    public enum EnumCLM2GPSPositionValidity : byte
    {
        LT_GPSPRECISION = 0
    }
}
