using System.Collections;

namespace com.honeywell.guardian.LocationDataService
{
    /// <summary>
    /// This class is used to hold data related to particular device.
    /// </summary>
    public class DeviceInfoPacket
    {
        /// <summary>
        /// array of messages to be sent to paqrticular device
        /// </summary>
        public ArrayList arrlstMessages;
        /// <summary>
        /// indicates the esos message
        /// </summary>
        public byte[] arrESOSBuffer;
        /// <summary>
        /// contains ESOS Ack Tx Status
        /// </summary>
        public EnumTxStatus enumESOSAckTxStatus;
        /// <summary>
        /// contains Ack Tx Status
        /// </summary>
        public EnumTxStatus enumAckTxStatus;
        /// <summary>
        /// Indicates the device config Request
        /// </summary>
        public byte[] arrDeviceConfigRequest;
    }
}
