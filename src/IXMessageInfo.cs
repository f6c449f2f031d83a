namespace com.honeywell.guardian.LocationDataService
{
    /// <summary>
    /// This structure contains TLV message information.
    /// </summary>
    public class IXMessageInfo
    {
        /// <summary>
        /// Message type is used in Logging.
        /// </summary>
        public EnumMsgType enumMsg;
        /// <summary>
        /// Message TLV string.
        /// </summary>
        public string strMessage;
        /// <summary>
        /// UniqueSequence number stored per message.
        /// </summary>
        public uint uintSeqNo;
        /// <summary>
        /// Status of the message- sent/failed/pending.
        /// </summary>
        public EnumTxStatus enumStatus;
        /// <summary>
        /// TLV packet-Used in failure scenarios.
        /// </summary>
        public byte[] arrTLVPacket;
        /// <summary>
        /// Retries count for sending message.
        /// </summary>
        public uint sendRetryCount;
    }
}
