/*
 * Receives UDP datagrams from devices, splits each one into a header and a run of TLV items for
 * the location and gas handlers, and answers with acknowledgements that can carry queued outbound
 * data. The receive callback copies each datagram into m_objDeviceMsgQ and, when the header asks
 * for it, queues an ack header in m_objTxQueue. Two background threads drain these queues, each
 * woken by its own auto-reset event. Text messages, emergency acks and config requests wait per
 * device in m_objHtMessageList under Utility's Tx lock, and go out only with the next ack that
 * device requests. Timers drain leftover datagrams after a quiet spell and report devices that
 * have gone silent; StartManager must run before any traffic, and StopServer clears the flag both
 * threads loop on.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using com.honeywell.guardian.applicationlogger;
using com.honeywell.guardian.Common;
using com.honeywell.guardianLocationDataService;

namespace com.honeywell.guardian.LocationDataService
{
	/// <summary>
	/// Sockets, timers and I/O buffers are static and are replaced by each StartManager call, while
	/// the queues, events and per-device table belong to the instance that is passed to the threads
	/// and callbacks as state.
	/// </summary>
	public class DIM : IDIM
	{
        #region DIM_MEMBER_VARIABLES
        /// <summary>
        /// Synchronized FIFO holding one MemoryStream per datagram; RecieveCallBack enqueues on the
        /// socket's callback thread, and the input thread dequeues.
        /// </summary>
        private Queue m_objDeviceMsgQ = Queue.Synchronized(new Queue(ParserInclude.INT_RX_TX_QUEUE_SIZE, ParserInclude.FLT_QUEUE_EXPANDABLE_NUM));
        /// <summary>
        /// Set once per enqueued datagram and by DIMMoniker; because it is auto-reset, several sets
        /// before the input thread waits collapse into a single wake, which leaves datagrams in the
        /// queue for DIMMoniker to drain.
        /// </summary>
        private AutoResetEvent m_objEvtNewDataArrived = new AutoResetEvent(false);
        /// <summary>
        /// Holds LTHeader structs for devices that asked for an ack; only the output thread
        /// dequeues them.
        /// </summary>
        private Queue m_objTxQueue = Queue.Synchronized(new Queue(ParserInclude.INT_RX_TX_QUEUE_SIZE, ParserInclude.FLT_QUEUE_EXPANDABLE_NUM));
        private AutoResetEvent m_objEvtNewDataTobeTransmtd = new AutoResetEvent(false);
        /// <summary>
        /// Set by the input thread after each message once the invoker flag reads DIMMoniker,
        /// letting DIMMoniker's loop advance one datagram at a time.
        /// </summary>
        private AutoResetEvent m_objEvtDIMMonikerReqOk = new AutoResetEvent(false);
        private AutoResetEvent m_objEvtTesterInit = new AutoResetEvent(false);
        /// <summary>
        /// Maps the device key from Utility.ConstructDeviceKey to a DeviceInfoPacket; the Send
        /// methods, HandleDeviceAckPacket and the output thread take Utility.LockTxDeviceInfoList
        /// before touching it.
        /// </summary>
        private Hashtable m_objHtMessageList = new Hashtable();

        /// <summary>
        /// One receive buffer for every receive; only one BeginReceive is pending at a time, and
        /// the callback copies the datagram out before arming the next one.
        /// </summary>
        private static byte[] s_bytarrRxBuffer = new byte[ParserInclude.INT_SZ_IOBUFF];
        /// <summary>
        /// Transmit scratch buffer, written only by the output thread: header at offset 0, payload
        /// appended after the header length.
        /// </summary>
        private static byte[] s_bytarrTxBuffer = new byte[ParserInclude.INT_SZ_IOBUFF];

        /// <summary>
        /// Sending client bound to SendPort; replies go to the device's address on ReceivePort.
        /// </summary>
        private static UdpClient objUdpSendToIX = null;
        public event DeviceUnGracefulExit DeviceUnGraceFulExit;
        public event EventHandler MessageDelivered;

        /// <summary>
        /// Loop condition of both worker threads; true before they start, false after StopServer.
        /// </summary>
        private bool m_blnDIMInExecution;
        /// <summary>
        /// Drain timer; its Enabled and Interval change under s_lockDIMMoniker because both its own
        /// handler and the receive callback touch it.
        /// </summary>
        private static System.Timers.Timer s_tmrDIMMoniker;
        private static object s_lockDIMMoniker = new object();
        private static System.Timers.Timer s_tmrDeviceOnlineChecker;
        private static System.Timers.Timer s_tmrUploadRealTime;
        /// <summary>
        /// Set to DIMMoniker before each drain signal so the input thread knows to answer on
        /// m_objEvtDIMMonikerReqOk.
        /// </summary>
        private static EnumDIMReqInvoker s_enmProcessDIMInvoker;
        public static MySocket s_objSocUdpDIMServer;
        #endregion DIM_MEMBER_VARIABLES

        #region PUBLIC_METHODS

        /// <summary>
        /// Clears the running flag, then closes the three timers, the receive socket and the send
        /// client in that order, returning 0. If a close throws, the later ones are not reached,
        /// the error is logged and ERR_NOT_DEFINED is returned. Worker threads blocked on their
        /// events see the cleared flag only after their next wake.
        /// </summary>
        public UInt32 StopServer()
        {
            UInt32 retVal = 0;
            try
            {
                m_blnDIMInExecution = false;
                s_tmrDIMMoniker.Close();
                s_tmrDeviceOnlineChecker.Close();
                s_tmrUploadRealTime.Close();
                s_objSocUdpDIMServer.Close();
                objUdpSendToIX.Close();
            }
            catch (SocketException objSockEx)
            {
                ApplicationLogger.Instance.LogFATALException("--FunName:StopServer()" + "--" + "Socker Error-Code: " + objSockEx.SocketErrorCode + " " + objSockEx.Message + " ", objSockEx);
                retVal = ParserInclude.ERR_NOT_DEFINED;
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:StopServer()" + objEx.ToString() + " ", objEx);
                retVal = ParserInclude.ERR_NOT_DEFINED;
            }
            return retVal;
        }

        /// <summary>
        /// Order matters: the socket is bound and the first receive armed, the running flag is set
        /// before the threads start, then the send client and scan timers are created. Returns 0,
        /// or ERR_NOT_DEFINED after logging; a failure partway leaves whatever was already created
        /// in place.
        /// </summary>
        public UInt32 StartManager()
        {

            UInt32 retVal = 0;
            try
            {
                {

                    //Receive Socket initialization
                    s_objSocUdpDIMServer = new MySocket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    // Listens on every local IPv4 address at the port MySocket reports as
                    // ReceivePort.
                    IPEndPoint ipListen = new IPEndPoint(IPAddress.Any, s_objSocUdpDIMServer.ReceivePort);
                    s_objSocUdpDIMServer.Bind(ipListen);

                    s_tmrDIMMoniker = new System.Timers.Timer();
                    s_tmrDIMMoniker.Elapsed += new System.Timers.ElapsedEventHandler(DIMMoniker);
                    s_tmrDIMMoniker.Interval = ParserInclude.DBL_DEFAULT_DIM_MONIKER_TICK;
                    s_tmrDIMMoniker.Start();
                    s_tmrDIMMoniker.AutoReset = true;

                    // The buffer starts zeroed; after this first receive, RecieveCallBack re-arms
                    // itself after each datagram.
                    Array.Clear(s_bytarrRxBuffer, 0, s_bytarrRxBuffer.Length);
                    s_objSocUdpDIMServer.BeginReceive(s_bytarrRxBuffer, 0, s_bytarrRxBuffer.Length,
                       SocketFlags.None, new AsyncCallback(RecieveCallBack), this);

                    // Must be true before the threads start, or their while loops would exit at
                    // once.
                    m_blnDIMInExecution = true;
                    ParameterizedThreadStart objThreadDeviceMsg = new ParameterizedThreadStart(ProcessInputDeviceMessage);
                    Thread objInputThread = new Thread(objThreadDeviceMsg);
                    objInputThread.IsBackground = true;
                    objInputThread.Start(this);

                    ParameterizedThreadStart objThreadOutput = new ParameterizedThreadStart(ProcessOutputMessage);
                    Thread objOutputThread = new Thread(objThreadOutput);
                    objOutputThread.IsBackground = true;
                    objOutputThread.Start(this);

                    // Outbound packets leave from SendPort, while the listening socket keeps
                    // ReceivePort.
                    objUdpSendToIX = new UdpClient(s_objSocUdpDIMServer.SendPort);


                    // Scans the device cache on the scan interval for devices whose last timestamp
                    // is too old.
                    s_tmrDeviceOnlineChecker = new System.Timers.Timer();
                    s_tmrDeviceOnlineChecker.Elapsed += new System.Timers.ElapsedEventHandler(DeviceOnlineChecker);
                    s_tmrDeviceOnlineChecker.Interval = ParserInclude.DBL_DEFAULT_SCAN_INTERVAL;
                    s_tmrDeviceOnlineChecker.Start();
                    s_tmrDeviceOnlineChecker.AutoReset = true;

                    // This second timer raises the same DeviceOnlineChecker handler on the upload
                    // interval, so the scan also runs at that rate.
                    s_tmrUploadRealTime = new System.Timers.Timer();
                    s_tmrUploadRealTime.Elapsed += new System.Timers.ElapsedEventHandler(DeviceOnlineChecker);
                    s_tmrUploadRealTime.Interval = ParserInclude.DBL_DEFAULT_UPLOAD_INTERVAL;
                    s_tmrUploadRealTime.Start();
                    s_tmrUploadRealTime.AutoReset = true;

                }
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogDEBUGInformation("FunName:StartManager()" + objEx.ToString() + "------" + objEx.StackTrace);
                ApplicationLogger.Instance.LogFATALException("FunName:StartManager()" + objEx.ToString() + " ", objEx);
                retVal = ParserInclude.ERR_NOT_DEFINED;
            }
            return retVal;
        }

        /// <summary>
        /// Turns its own timer off while draining so ticks cannot overlap, then hands queued
        /// datagrams to the input thread one at a time: each pass sets the invoker flag, wakes the
        /// input thread and blocks until that thread confirms one message. RecieveCallBack resets
        /// Interval on every datagram, which restarts a running System.Timers.Timer's countdown, so
        /// a drain fires only after DBL_DEFAULT_DIM_MONIKER_TICK passes with no traffic. On an
        /// exception the timer is re-enabled before logging, so draining resumes.
        /// </summary>
        protected void DIMMoniker(System.Object piobjDIMAlias, System.Timers.ElapsedEventArgs piobjElapsedEvtArgs)
        {
            try
            {
                lock (s_lockDIMMoniker)
                {
                    s_tmrDIMMoniker.Enabled = false;
                }
                while (m_objDeviceMsgQ.Count > 0)
                {
                    s_enmProcessDIMInvoker = EnumDIMReqInvoker.DIMMoniker;
                    m_objEvtNewDataArrived.Set();
                    m_objEvtDIMMonikerReqOk.WaitOne();
                }
                lock (s_lockDIMMoniker)
                {
                    s_tmrDIMMoniker.Enabled = true;
                }
            }
            catch (Exception objEx)
            {
                lock (s_lockDIMMoniker)
                {
                    s_tmrDIMMoniker.Enabled = true;
                }
                ApplicationLogger.Instance.LogFATALException("FunName:DIMMoniker()", objEx);
            }
        }
        /// <summary>
        /// Works on a shallow Hashtable clone of Builder.DeviceCache, so the scan does not
        /// enumerate the live table while other code changes it. Entries that are null or lack
        /// real-time info are skipped.
        /// </summary>
        private void DeviceOnlineChecker(System.Object piobjDIMAlias, System.Timers.ElapsedEventArgs piobjElapsedEvtArgs)
        {
            try
            {
                Hashtable objTempTable = (Hashtable)(Builder.DeviceCache.Clone());
                IDictionaryEnumerator IEnumObj = objTempTable.GetEnumerator();
                while (IEnumObj.MoveNext())
                {
                    DeviceCache objDeviceCache = (DeviceCache)IEnumObj.Value;
                    if (objDeviceCache != null && objDeviceCache.DeviceRealTimeInfo != null)
                    {
                        DeviceMessage objOutDeviceMsg;
                        // LastTimeStamp is compared as DateTime ticks (100 ns each); a device last
                        // seen 90 s ago gives 900,000,000 ticks against
                        // LNG_DEFAULT_DEVICE_DISCONNECT_INTERVAL. The unsigned cast means a
                        // LastTimeStamp later than now wraps to a huge value and also counts as
                        // expired.
                        Int64 longCurrentTimeTicks = DateTime.UtcNow.Ticks;
                        ulong ulngLastTimeStamp = objDeviceCache.LastTimeStamp;
                        if ((ulong)(longCurrentTimeTicks - (Int64)ulngLastTimeStamp) > ParserInclude.LNG_DEFAULT_DEVICE_DISCONNECT_INTERVAL)
                        {
                            // Nothing here updates LastTimeStamp, so the event fires on every scan
                            // for as long as the device stays silent, not just once.
                            if (DeviceUnGraceFulExit != null)
                            {

                                // The handler gets the real-time info, the latest gas timestamp
                                // and whether text or ESOS data still waits for the device; any
                                // message it returns is queued with the cached RSSI location.
                                DeviceUnGraceFulExit(objDeviceCache.DeviceRealTimeInfo, objDeviceCache.GasRTSDULatestTimeStamp, IsLMMessagesPending(objDeviceCache.DeviceRealTimeInfo.DeviceID), out objOutDeviceMsg);
                                if (objOutDeviceMsg != null)
                                    Builder.IGasManager.AddDeviceMessageToQueue(objOutDeviceMsg, objDeviceCache.LocationRSSIInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:DeviceOnlineChecker() ", objEx);

            }
        }
        /// <summary>
        /// Completes a receive with the DIM instance as state, restarts the moniker countdown,
        /// queues a copy of the datagram, queues an ack if the header requests one, wakes both
        /// threads and re-arms the receive. Every catch path except SocketError.Interrupted falls
        /// through to the re-arm, so one bad datagram does not stop reception.
        /// </summary>
        public static void RecieveCallBack(IAsyncResult piobjAsyncResult)
        {
            DIM objDIMHelper = (DIM)piobjAsyncResult.AsyncState;
            try
            {
                UInt32 DatagramSize = (uint)s_objSocUdpDIMServer.EndReceive(piobjAsyncResult);
                lock (s_lockDIMMoniker)
                {
                    // Restarts the drain countdown, so DIMMoniker only runs once traffic pauses.
                    s_tmrDIMMoniker.Interval = ParserInclude.DBL_DEFAULT_DIM_MONIKER_TICK;
                }
                if (DatagramSize <= (uint)s_bytarrRxBuffer.Length)
                {
                    // The whole buffer is copied, and SetLength then trims the stream so readers
                    // see exactly DatagramSize bytes; a 120-byte datagram yields a stream of
                    // length 120 over the larger array.
                    byte[] bytarrReceivedData = new byte[s_bytarrRxBuffer.Length];
                    s_bytarrRxBuffer.CopyTo(bytarrReceivedData, 0);

                    Utility.LogDataPackets(bytarrReceivedData, " Debug Actual LT,CLM and Gas combined packet");

                    MemoryStream objMemStrGuardianMsg = new MemoryStream(bytarrReceivedData);
                    objMemStrGuardianMsg.SetLength(DatagramSize);
                    objDIMHelper.m_objDeviceMsgQ.Enqueue(objMemStrGuardianMsg);
                    IntPtr pIntBuffer;
                    LTHeader objLTHeader;
                    // Marshals the first Marshal.SizeOf(LTHeader) bytes into the struct through
                    // unmanaged memory, which is freed after the ack branch.
                    pIntBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LTHeader)));
                    Marshal.Copy(s_bytarrRxBuffer, 0, pIntBuffer, Marshal.SizeOf(typeof(LTHeader)));
                    objLTHeader = (LTHeader)Marshal.PtrToStructure(pIntBuffer, typeof(LTHeader));
                    // The ack-required flag is the bit at BYT_LT_ACK_REQUIRED_BIT_POS in byte 1 of
                    // the raw header.
                    if (Utility.IsBitSet(s_bytarrRxBuffer[1], ParserInclude.BYT_LT_ACK_REQUIRED_BIT_POS))
                    {
                        // The ack copies the sequence number, manufacturer, device type, device ID
                        // and IX address so the output thread can derive the target address and
                        // device key. Its length stays in host order because the output thread
                        // uses it as a byte count before swapping it, and the output thread
                        // overwrites the message type.
                        LTHeader objLTAckHeader = new LTHeader();
                        objLTAckHeader.ushMsgType = (ushort)IPAddress.NetworkToHostOrder((short)ParserInclude.UINT_SENDING_LTH_MSGTYPE_NAGGR);
                        objLTAckHeader.ushMsgLength = ParserInclude.USH_LT_HEADER_LENGTH;
                        objLTAckHeader.ushSeqNum = objLTHeader.ushSeqNum;
                        objLTAckHeader.bytManufacturerId = objLTHeader.bytManufacturerId;
                        objLTAckHeader.bytDeviceType = objLTHeader.bytDeviceType;
                        objLTAckHeader.uintDeviceID = objLTHeader.uintDeviceID;
                        objLTAckHeader.uintIXIPAddress = objLTHeader.uintIXIPAddress;
                        objDIMHelper.m_objTxQueue.Enqueue(objLTAckHeader);
                    }
                    Marshal.FreeHGlobal(pIntBuffer);
                    // Both events are set even when no ack was queued; the output thread then
                    // finds an empty Tx queue and waits again.
                    objDIMHelper.m_objEvtNewDataArrived.Set();
                    objDIMHelper.m_objEvtNewDataTobeTransmtd.Set();

                    // Clears only the bytes this datagram filled before the buffer is reused.
                    Array.Clear(s_bytarrRxBuffer, 0, (int)DatagramSize);
                }
                else
                {
                    ApplicationLogger.Instance.LogDEBUGInformation("File: DIM.cs : FunName: ReceiveCallBack() Exceeded Receive buffer size limit");
                }
            }
            catch (SocketException objSockEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:ReceiveCallBack()" + "Socker Error-Code: " + objSockEx.SocketErrorCode + " " + objSockEx.Message + " ", objSockEx);
                // A receive cut short by StopServer closing the socket is not started again, so
                // the socket that StartManager opens next keeps a single pending receive.
                if (objSockEx.SocketErrorCode == SocketError.Interrupted)
                    return;
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:ReceiveCallBack()" + objEx.ToString() + " ", objEx);
            }
            {
                try
                {
                    // Re-arms with the same instance as state, keeping a single pending receive on
                    // the socket.
                    s_objSocUdpDIMServer.BeginReceive(s_bytarrRxBuffer, 0, s_bytarrRxBuffer.Length,
                           SocketFlags.None, new AsyncCallback(RecieveCallBack), objDIMHelper);
                }
                catch (Exception objEx)
                {
                    ApplicationLogger.Instance.LogFATALException("FunName:ReceiveCallBack()" + "Socker Error: " + objEx.Message + " ", objEx);
                }
            }
        }

        /// <summary>
        /// Method(SendTextMessage) to process the message from IXSignal to Device.
        /// </summary>
        /// <param name="piuintDeviceID"> Destination Device</param>
        /// <param name="pistMessageInfo"> MessageInfo(per-device queue) </param>
        /// <param name="pibytarrLMTextMsgTLV"> Text/LM Message converted to TLV formatted byte array</param>
        public void SendTextMessage(UInt64 piuintDeviceID, IXMessageInfo pistMessageInfo, byte[] pibytarrLMTextMsgTLV)
        {
            try
            {
                // Creates the device's DeviceInfoPacket on first use. Nothing is sent here; the
                // message waits until the output thread next answers an ack request from this
                // device.
                Utility.LockTxDeviceInfoList();
                DeviceInfoPacket objDeviceInfo;
                if (m_objHtMessageList.ContainsKey(piuintDeviceID))
                {
                    objDeviceInfo = (DeviceInfoPacket)m_objHtMessageList[piuintDeviceID];
                }
                else
                {
                    objDeviceInfo = new DeviceInfoPacket();
                    objDeviceInfo.arrlstMessages = new ArrayList();
                    m_objHtMessageList.Add(piuintDeviceID, objDeviceInfo);
                }

                pistMessageInfo.arrTLVPacket = pibytarrLMTextMsgTLV;
                // When the list already holds messages, the oldest is dropped and the new one
                // appended, so the count stays the same: [A] plus B becomes [B]. An empty list
                // just gains its first entry.
                if (objDeviceInfo.arrlstMessages.Count > 0)
                {
                    if (objDeviceInfo.arrlstMessages.Count >= 1)
                    {
                        IXMessageInfo objIXMsgInfo = (IXMessageInfo)objDeviceInfo.arrlstMessages[0];

                        objDeviceInfo.arrlstMessages.RemoveAt(0);
                        objDeviceInfo.arrlstMessages.Add(pistMessageInfo);
                    }
                    else if (objDeviceInfo.arrlstMessages.Count < 1)
                    {
                        objDeviceInfo.arrlstMessages.Add(pistMessageInfo);
                    }
                }
                else
                {
                    objDeviceInfo.arrlstMessages.Add(pistMessageInfo);
                }
                Utility.UnLockTxDeviceInfoList();
            }
            catch (Exception objEx)
            {
                Utility.UnLockTxDeviceInfoList();
                ApplicationLogger.Instance.LogFATALException("FunName:SendTextMessage()", objEx);
            }
        }

        /// <summary>
        /// Stores the emergency ack TLV for the device, replacing any earlier one. The output
        /// thread sends it ahead of config requests and text, and keeps resending it with each ack
        /// until HandleDeviceAckPacket finds it marked SENT and clears it.
        /// </summary>
        public void SendESOSAck(UInt64 piuintDeviceID, IXMessageInfo pistMessageInfo, byte[] pibytarrESOSTLV)
        {
            try
            {
                Utility.LockTxDeviceInfoList();
                DeviceInfoPacket objDeviceInfo;
                if (m_objHtMessageList.ContainsKey(piuintDeviceID))
                {
                    objDeviceInfo = (DeviceInfoPacket)m_objHtMessageList[piuintDeviceID];
                }
                else
                {
                    objDeviceInfo = new DeviceInfoPacket();
                    objDeviceInfo.arrlstMessages = new ArrayList();
                    m_objHtMessageList.Add(piuintDeviceID, objDeviceInfo);
                }

                objDeviceInfo.arrESOSBuffer = null;
                objDeviceInfo.arrESOSBuffer = pibytarrESOSTLV;
                Utility.UnLockTxDeviceInfoList();
            }
            catch (Exception objEx)
            {
                Utility.UnLockTxDeviceInfoList();
                ApplicationLogger.Instance.LogFATALException("FunName:SendESOSAck()", objEx);
            }
        }


        /// <summary>
        /// Replaces any pending config request for the device. The output thread sends it only when
        /// no ESOS buffer is pending, then discards it at once without waiting for an ack.
        /// </summary>
        public void SendDeviceConfigRequest(UInt64 piuintDeviceID, byte[] pibytarrConfigReqTLV)
        {
            try
            {
                Utility.LockTxDeviceInfoList();
                DeviceInfoPacket objDeviceInfo;
                if (m_objHtMessageList.ContainsKey(piuintDeviceID))
                {
                    objDeviceInfo = (DeviceInfoPacket)m_objHtMessageList[piuintDeviceID];
                }
                else
                {
                    objDeviceInfo = new DeviceInfoPacket();
                    objDeviceInfo.arrlstMessages = new ArrayList();
                    m_objHtMessageList.Add(piuintDeviceID, objDeviceInfo);
                }

                objDeviceInfo.arrDeviceConfigRequest = pibytarrConfigReqTLV;
                Utility.UnLockTxDeviceInfoList();
            }
            catch (Exception objEx)
            {
                Utility.UnLockTxDeviceInfoList();
                ApplicationLogger.Instance.LogFATALException("FunName:SendDeviceConfigRequest()", objEx);
            }
        }
        /// <summary>
        /// Drops everything pending for the device; a later ack from it then finds no entry, and
        /// HandleDeviceAckPacket ignores it.
        /// </summary>
        public void ClearDeviceMessageList(UInt64 piuintDeviceID)
        {
            if (m_objHtMessageList.ContainsKey(piuintDeviceID))
            {
                m_objHtMessageList.Remove(piuintDeviceID);
            }
        }
        #endregion PUBLIC_METHODS

        #region PROTECTED_METHODS
        /// <summary>
        /// Each wake drains m_objTxQueue. For every header it sends a bare ack, then, if the device
        /// has an entry in m_objHtMessageList, a second packet with a header and at most one
        /// payload. blnTxDevInfoLocked lets the inner catch release the Tx lock only when it is
        /// held; errors are logged and the loop waits again.
        /// </summary>
        protected internal static void ProcessOutputMessage(System.Object piobjDIMAlias)
        {
            try
            {
                DIM objDIMHelper = (DIM)piobjDIMAlias;
                while (objDIMHelper.m_blnDIMInExecution)
                {
                    bool blnTxDevInfoLocked = false;
                    try
                    {
                        objDIMHelper.m_objEvtNewDataTobeTransmtd.WaitOne();
                        bool blnANYTXTMSGTRANS = false;
                        while (objDIMHelper.m_objTxQueue.Count > 0)
                        {
                            LTHeader objLTHeaderOut = (LTHeader)objDIMHelper.m_objTxQueue.Dequeue();
                            // The message type is replaced and swapped to network order,
                            // overwriting whatever RecieveCallBack stored.
                            objLTHeaderOut.ushMsgType = (ushort)ParserInclude.UINT_SENDING_LTH_MSGTYPE_NAGGR;
                            objLTHeaderOut.ushMsgType = (ushort)IPAddress.NetworkToHostOrder((short)objLTHeaderOut.ushMsgType);
                            // Keeps the host-order length as Send's byte count before the header
                            // field is swapped.
                            UInt16 ushtempMsgLength = objLTHeaderOut.ushMsgLength;
                            objLTHeaderOut.ushMsgLength = (UInt16)IPAddress.NetworkToHostOrder((short)objLTHeaderOut.ushMsgLength);
                            // The device's address comes from the header's IX address field, which
                            // is then replaced with Utility's integer form of that address before
                            // the header is serialized.
                            string strDevIPAddress = new System.Net.IPAddress(objLTHeaderOut.uintIXIPAddress).ToString();
                            objLTHeaderOut.uintIXIPAddress = Utility.GetIntValOfLocalIPAddr(strDevIPAddress);
                            Array.Clear(s_bytarrTxBuffer, 0, s_bytarrTxBuffer.Length);
                            byte[] bytarrLTAck = Utility.ToByteArray(objLTHeaderOut);
                            bytarrLTAck.CopyTo(s_bytarrTxBuffer, 0);
                            // Sends only the header bytes from the buffer to the device's address
                            // on ReceivePort.
                            objUdpSendToIX.Send(s_bytarrTxBuffer, ushtempMsgLength, strDevIPAddress, s_objSocUdpDIMServer.ReceivePort);
                            Utility.LogDataPackets(s_bytarrTxBuffer, "Comm Ack: " + strDevIPAddress);
                            Array.Clear(s_bytarrTxBuffer, 0, s_bytarrTxBuffer.Length);

                            UInt64 uintTempDevID = 0;
                            // Pending data is looked up with a key built by
                            // Utility.ConstructDeviceKey from the outgoing header.
                            Utility.ConstructDeviceKey(objLTHeaderOut, out uintTempDevID);
                            objLTHeaderOut.ushMsgType = (ushort)130;
                            objLTHeaderOut.ushMsgType = (ushort)IPAddress.NetworkToHostOrder((short)objLTHeaderOut.ushMsgType);
                            // Swapping the already network-order length again restores the host
                            // value: 16 stored as 0x1000 after the first swap comes back as 16.
                            // That value is the offset where the payload is appended.
                            objLTHeaderOut.ushMsgLength = (ushort)IPAddress.NetworkToHostOrder((short)objLTHeaderOut.ushMsgLength);
                            // Uses Utility.s_intLMSeqNumber in network order; a FAILED text
                            // message below replaces it with a freshly generated number.
                            objLTHeaderOut.ushSeqNum = (ushort)IPAddress.NetworkToHostOrder((short)Utility.s_intLMSeqNumber);

                            Utility.LockTxDeviceInfoList();
                            blnTxDevInfoLocked = true;
                            string MulStr = "";
                            if (objDIMHelper.m_objHtMessageList != null && objDIMHelper.m_objHtMessageList.ContainsKey(uintTempDevID))
                            {
                                DeviceInfoPacket objDeviceInfo = (DeviceInfoPacket)objDIMHelper.m_objHtMessageList[uintTempDevID];
                                // Only one payload per packet, by priority: ESOS ack first, then
                                // config request, then a single text message.
                                if (objDeviceInfo.arrESOSBuffer != null)
                                {
                                    objDeviceInfo.arrESOSBuffer.CopyTo(s_bytarrTxBuffer, objLTHeaderOut.ushMsgLength);
                                    objLTHeaderOut.ushMsgLength = (ushort)(objLTHeaderOut.ushMsgLength +
                                     (ushort)(objDeviceInfo.arrESOSBuffer.Length));
                                    // The ESOS buffer is kept and marked SENT, so it goes out
                                    // again with each ack until HandleDeviceAckPacket clears it.
                                    objDeviceInfo.enumESOSAckTxStatus = EnumTxStatus.SENT;
                                }
                                else if (objDeviceInfo.arrDeviceConfigRequest != null)
                                {
                                    objDeviceInfo.arrDeviceConfigRequest.CopyTo(s_bytarrTxBuffer, objLTHeaderOut.ushMsgLength);
                                    objLTHeaderOut.ushMsgLength = (ushort)(objLTHeaderOut.ushMsgLength +
                                     (ushort)(objDeviceInfo.arrDeviceConfigRequest.Length));
                                    // Config requests are discarded after this single send.
                                    objDeviceInfo.arrDeviceConfigRequest = null;
                                }
                                else if (objDeviceInfo.arrlstMessages.Count != 0)
                                {
                                    // The break ends the loop after its first entry, so only the
                                    // head of the list goes out each time.
                                    for (int iIterlst = 0; iIterlst < objDeviceInfo.arrlstMessages.Count; iIterlst++)
                                    {
                                        IXMessageInfo objIXMsgInfo = (IXMessageInfo)objDeviceInfo.arrlstMessages[iIterlst];
                                        // A FAILED message gets a new LM sequence number, a TLV
                                        // rebuilt from Utility.GetTxtMsgBuffer and one more retry;
                                        // if rebuilding yields null, the previous TLV is resent.
                                        // Any other status becomes SENT with retries reset, so the
                                        // next device ack can settle it.
                                        if (objIXMsgInfo.enumStatus == EnumTxStatus.FAILED)
                                        {
                                            byte[] bytarrTxtMsgTLV = null;
                                            objLTHeaderOut.ushSeqNum = Utility.GenerateLMSequenceNumber();
                                            byte[] bytarrTextMessage = Utility.GetTxtMsgBuffer(objIXMsgInfo);
                                            if (bytarrTextMessage != null)
                                            {
                                                Utility.GetTLVFormat(bytarrTextMessage, (byte)TLVProtocolType.TLV_TYPE_DATA,
                                                    1, EnumEndianess.LittleEndian, out bytarrTxtMsgTLV);
                                            }
                                            if (bytarrTxtMsgTLV != null)
                                            {
                                                objIXMsgInfo.arrTLVPacket = bytarrTxtMsgTLV;
                                            }
                                            objIXMsgInfo.sendRetryCount++;
                                        }
                                        else
                                        {
                                            objIXMsgInfo.enumStatus = EnumTxStatus.SENT;
                                            objIXMsgInfo.sendRetryCount = 0;
                                        }
                                        if (iIterlst > 0)
                                        {
                                            MulStr += "; ";
                                        }
                                        MulStr += objIXMsgInfo.strMessage;

                                        blnANYTXTMSGTRANS = true;
                                        objIXMsgInfo.arrTLVPacket.CopyTo(s_bytarrTxBuffer, objLTHeaderOut.ushMsgLength);
                                        objLTHeaderOut.ushMsgLength = (ushort)(objLTHeaderOut.ushMsgLength + (ushort)(objIXMsgInfo.arrTLVPacket.Length));
                                        break;
                                    }
                                }
                                // The host-order total is the byte count to send. The header field
                                // is then swapped, and the header is serialized over offset 0 in
                                // front of the payload. The packet goes out even when no payload
                                // was added.
                                ushort ushSendMsgLegth = objLTHeaderOut.ushMsgLength;
                                objLTHeaderOut.ushMsgLength = (UInt16)IPAddress.NetworkToHostOrder((short)objLTHeaderOut.ushMsgLength);
                                bytarrLTAck = Utility.ToByteArray(objLTHeaderOut);
                                bytarrLTAck.CopyTo(s_bytarrTxBuffer, 0);
                                objUdpSendToIX.Send(s_bytarrTxBuffer, ushSendMsgLegth, strDevIPAddress, s_objSocUdpDIMServer.ReceivePort);
                                if (blnANYTXTMSGTRANS)
                                {
                                    string sMsg = string.Format("Send message \"{0}\" to device {1}.", MulStr, uintTempDevID.ToString("X"));
                                    ApplicationLogger.Instance.LogINFOString(sMsg);
                                }

                                Utility.LogDataPackets(s_bytarrTxBuffer, "Send Data to Device");

                                //Notifies IX side that message has been delivered.
                                if (objDIMHelper.MessageDelivered != null)
                                {
                                    // Raised after every send in this branch, even with no
                                    // payload, so it marks a transmission rather than a device
                                    // confirmation.
                                    objDIMHelper.MessageDelivered(objDIMHelper, new EventArgs());
                                }
                            }
                            Utility.UnLockTxDeviceInfoList();
                            blnTxDevInfoLocked = false;
                        }
                    }
                    catch (Exception objEx)
                    {
                        if (blnTxDevInfoLocked)
                            Utility.UnLockTxDeviceInfoList();
                        ApplicationLogger.Instance.LogFATALException("FunName:ProcessOutputMessage()", objEx);
                        ApplicationLogger.Instance.LogERRORInformation("---ERROR IN PROCESS OUTPUT MESSAGE--- ");
                    }
                }

            }
            catch (Exception objEx)
            {
                if (!(objEx is ThreadAbortException))
                    Utility.UnLockTxDeviceInfoList();
                ApplicationLogger.Instance.LogFATALException("FunName:ProcessOutputMessage()", objEx);
                ApplicationLogger.Instance.LogERRORInformation("---ERROR IN PROCESS OUTPUT MESSAGE--- ");

            }

        }
        /// <summary>
        /// Runs on a background thread until the running flag is cleared. Each wake dequeues one
        /// datagram: ack messages settle pending output, and all others are walked as TLV items and
        /// routed to Builder.IGasManager. Errors are logged per datagram and the loop continues.
        /// </summary>
        protected internal void ProcessInputDeviceMessage(System.Object piobjDIMAlias)
        {
            DIM objDIMHelper = (DIM)piobjDIMAlias;
            while (objDIMHelper.m_blnDIMInExecution)
            {
                try
                {

                    // An empty queue at this point makes Dequeue throw InvalidOperationException;
                    // the catch logs it and the loop waits again.
                    objDIMHelper.m_objEvtNewDataArrived.WaitOne();
                    MemoryStream objMemStreamInMessage = (MemoryStream)objDIMHelper.m_objDeviceMsgQ.Dequeue();
                    objMemStreamInMessage.Position = 0;
                    // The header is read from the start of the stream and converted with
                    // Utility.ToObj; its fields are in network order and are swapped where they
                    // are used.
                    byte[] bytarrLTHeader = new byte[ParserInclude.USH_LT_HEADER_LENGTH];
                    objMemStreamInMessage.Read(bytarrLTHeader, 0, ParserInclude.USH_LT_HEADER_LENGTH);
                    Utility.LogDataPackets(bytarrLTHeader, "LT Header");
                    Type objTypeLTHeader = typeof(LTHeader);
                    LTHeader objLTHeader = (LTHeader)Utility.ToObj(bytarrLTHeader, objTypeLTHeader);

                    UInt64 unitTempDeviceID = 0;
                    Utility.ConstructDeviceKey(objLTHeader, out unitTempDeviceID);

                    string sIpAddress = new System.Net.IPAddress(objLTHeader.uintIXIPAddress).ToString();
                    UInt16 intDevSeqNo = (ushort)IPAddress.NetworkToHostOrder((short)objLTHeader.ushSeqNum);
                    UInt16 ushCurMsgType = ((ushort)IPAddress.NetworkToHostOrder((short)objLTHeader.ushMsgType));
                    //response (ACK)
                    if ((ushCurMsgType & ParserInclude.USH_LT_ACK_VALUE) == ParserInclude.USH_LT_ACK_VALUE)//ack device msg
                    {
                        // Any type with all USH_LT_ACK_VALUE bits set counts as an ack; its device
                        // key and sequence number go to HandleDeviceAckPacket.
                        HandleDeviceAckPacket(unitTempDeviceID, intDevSeqNo);
                    }
                    else // Connection Request and LM Messages
                    {
                        {
                            // Each item starts at ushStartIndex with a one-byte module ID. Its
                            // two-byte length at BYT_TLV_LENGTH_POS covers the whole item, since
                            // the item is read from its start and the index advances by that
                            // length.
                            byte[] bytarrTLVType = new byte[2];
                            byte[] bytarrModuleID = new byte[1];
                            ushort ushParamLength = 0;
                            ushort ushStartIndex = ParserInclude.USH_LT_HEADER_LENGTH;
                            ushort ushPosiFinalPacketLength = 0;

                            EnumDestinationModule enumDestModule = EnumDestinationModule.Unspecified;
                            // The declared length is clamped to the bytes actually received; a
                            // header claiming 300 bytes over a 120-byte datagram stops the walk at
                            // 120.
                            ushPosiFinalPacketLength = ((ushort)IPAddress.NetworkToHostOrder((short)objLTHeader.ushMsgLength));
                            ushPosiFinalPacketLength = (ushort)Math.Min(ushPosiFinalPacketLength, objMemStreamInMessage.Length);
                            DeviceMessage objOutDeviceMessage = null;
                            Location objOutLocation = null;
                            while (ushPosiFinalPacketLength >= ushStartIndex + ParserInclude.BYT_TLV_TYPE_LENGTH_LEN)//as sometime it loops infinitly and we have seen it is because of after some item its giving all zeros
                            {
                                try
                                {
                                    objMemStreamInMessage.Position = ushStartIndex;
                                    objMemStreamInMessage.Read(bytarrModuleID, 0, 1);

                                    enumDestModule = EnumDestinationModule.Unspecified;
                                    // Other module IDs stay Unspecified, and their item is stepped
                                    // over by its length without being read.
                                    if (bytarrModuleID[0] == ParserInclude.BYT_LOCSDU_SRC_DEST)
                                    {
                                        enumDestModule = EnumDestinationModule.LocationParser;
                                    }
                                    else if (bytarrModuleID[0] == ParserInclude.BYT_GASSDU_SRC_DEST)
                                    {
                                        enumDestModule = EnumDestinationModule.GasManager;
                                    }
                                    //Read TLV Type.
                                    objMemStreamInMessage.Position = ushStartIndex + ParserInclude.BYT_TLV_LENGTH_POS;
                                    objMemStreamInMessage.Read(bytarrTLVType, 0, bytarrTLVType.Length);
                                    // BitConverter reads the machine's byte order; only location
                                    // items are then swapped from network order.
                                    ushParamLength = BitConverter.ToUInt16(bytarrTLVType, 0);

                                    if (enumDestModule == EnumDestinationModule.LocationParser)
                                    {
                                        ushParamLength = (ushort)IPAddress.NetworkToHostOrder((short)ushParamLength);
                                    }
                                    if (ushParamLength == 0)//checks for increment in loop if value is zero break from loop
                                    {
                                        break;
                                    }
                                    // A length past the remaining bytes stops the walk; starting
                                    // at 40 with an end of 120 allows at most 80.
                                    if (ushParamLength > ushPosiFinalPacketLength - ushStartIndex)
                                    {
                                        break;
                                    }

                                    if (enumDestModule != EnumDestinationModule.Unspecified)
                                    {
                                        byte[] bytarrTempBuffer = new byte[ushParamLength];
                                        objMemStreamInMessage.Position = ushStartIndex;
                                        objMemStreamInMessage.Read(bytarrTempBuffer, 0, ushParamLength);
                                        if (enumDestModule == EnumDestinationModule.LocationParser)
                                        {
                                            // A location item marks the device connected, computes
                                            // its location and ends the walk, so nothing after it
                                            // in the datagram is read.
                                            Builder.IGasManager.GasManager_DeviceConnected(unitTempDeviceID, new EventArgs());
                                            Builder.IGasManager.ComputeLocation(bytarrTempBuffer, unitTempDeviceID, out objOutLocation);
                                            Utility.LogDataPackets(bytarrTempBuffer, ParserInclude.STR_DBG_CLM);
                                            break;
                                        }
                                        else if (enumDestModule == EnumDestinationModule.GasManager)
                                        {
                                            // Gas items do not stop the walk. Each may overwrite
                                            // objOutDeviceMessage, so only the last one's message
                                            // is queued below.
                                            Builder.IGasManager.ProcessDeviceGasData(bytarrTempBuffer, unitTempDeviceID, sIpAddress, intDevSeqNo, out objOutDeviceMessage);
                                            Utility.LogDataPackets(bytarrTempBuffer, "Gas Packet");
                                        }
                                    }
                                    ushStartIndex = (ushort)(ushStartIndex + ushParamLength);
                                }
                                catch (Exception objSubEx)
                                {
                                    ApplicationLogger.Instance.LogFATALException("FunName:ProcessInputMessage()- Inner while loop", objSubEx);
                                    break;
                                }
                            }
                            // Queued with the location computed from this datagram, or with null
                            // if it had none.
                            if (objOutDeviceMessage != null)
                            {
                                Builder.IGasManager.AddDeviceMessageToQueue(objOutDeviceMessage, objOutLocation);
                            }

                        }
                    }
                    // Answers DIMMoniker's wait. The flag is never cleared here, so after the
                    // first drain every later message also sets this event.
                    if (s_enmProcessDIMInvoker == EnumDIMReqInvoker.DIMMoniker)
                    {
                        objDIMHelper.m_objEvtDIMMonikerReqOk.Set();
                    }

                }
                catch (Exception objEx)
                {
                    ApplicationLogger.Instance.LogFATALException("FunName:ProcessInputMessage()", objEx);
                }
            }
        }

        /// <summary>
        /// Under the Tx lock, settles every SENT text message by asking GasManager for the delivery
        /// status of its own sequence number. Delivered messages are removed; the rest become
        /// FAILED for the output thread to resend, and are dropped once their retries reach 3. A
        /// sent ESOS buffer is cleared, and the device entry is removed when nothing is left. For
        /// an unknown device the lock is released and nothing changes.
        /// </summary>
        private void HandleDeviceAckPacket(UInt64 piulngTempDevID, ushort piuintSeqNo)
        {
            try
            {
                Utility.LockTxDeviceInfoList();
                if (m_objHtMessageList.ContainsKey(piulngTempDevID))
                {
                    DeviceInfoPacket objDeviceInfo = (DeviceInfoPacket)m_objHtMessageList[piulngTempDevID];
                    if (objDeviceInfo.arrlstMessages.Count != 0)
                    {
                        // Matches are collected first because removing from arrlstMessages inside
                        // its foreach would throw.
                        ArrayList arrlstToDelTextMessage = new ArrayList();
                        foreach (IXMessageInfo objIXMessageInfo in objDeviceInfo.arrlstMessages)
                        {
                            if (objIXMessageInfo.enumStatus == EnumTxStatus.SENT)
                            {
                                arrlstToDelTextMessage.Add(objIXMessageInfo);
                            }
                        }
                        for (int indx = 0; indx < arrlstToDelTextMessage.Count; indx++)
                        {
                            IXMessageInfo objIXMessageInfo = (IXMessageInfo)arrlstToDelTextMessage[indx];
                            {
                                EnumTextMessageDeliveryStatus enumDelvStatus = Builder.IGasManager.UpdateMessageDeliveryStatus((ushort)objIXMessageInfo.uintSeqNo, piulngTempDevID);
                                if (enumDelvStatus == EnumTextMessageDeliveryStatus.Delivered)
                                {
                                    objDeviceInfo.arrlstMessages.Remove(objIXMessageInfo);
                                    string sMsg = string.Format("Remove message: \"{0}\".", objIXMessageInfo.strMessage);
                                    ApplicationLogger.Instance.LogINFOString(sMsg);
                                }
                                else
                                {
                                    objIXMessageInfo.enumStatus = EnumTxStatus.FAILED;
                                    objDeviceInfo.arrlstMessages[indx] = objIXMessageInfo;
                                    // Retries are counted by the output thread on each resend of a
                                    // FAILED message. A message is therefore dropped when its
                                    // original send and three resends all go undelivered, as the
                                    // count reaches 3 on the third resend.
                                    if (objIXMessageInfo.sendRetryCount >= 3)
                                    {
                                        objDeviceInfo.arrlstMessages.Remove(objIXMessageInfo);
                                        string sMsg = string.Format("Remove message: \"{0}\", send retry count = {1}", objIXMessageInfo.strMessage, objIXMessageInfo.sendRetryCount);
                                        ApplicationLogger.Instance.LogINFOString(sMsg);
                                    }
                                }
                            }
                        }
                        arrlstToDelTextMessage = null;
                    }
                    if (objDeviceInfo.arrESOSBuffer != null)
                    {
                        if (objDeviceInfo.enumESOSAckTxStatus == EnumTxStatus.SENT)
                        {
                            objDeviceInfo.arrESOSBuffer = null;
                        }
                    }

                    // The entry is removed only when no text, ESOS or config data remains; a later
                    // ack for it then returns early.
                    if (objDeviceInfo.arrlstMessages.Count == 0 && objDeviceInfo.arrESOSBuffer == null
    && objDeviceInfo.arrDeviceConfigRequest == null)
                    {
                        m_objHtMessageList.Remove(piulngTempDevID);
                    }
                }
                else //device not present in the table,maybe due to refresh of DIM.
                {
                    Utility.UnLockTxDeviceInfoList();
                    return;
                }
                Utility.UnLockTxDeviceInfoList();
            }
            catch (Exception objEx)
            {
                Utility.UnLockTxDeviceInfoList();
                ApplicationLogger.Instance.LogFATALException("FunName:HandleDeviceAckPacket()", objEx);
            }

        }

        /// <summary>
        /// True when the device's entry holds text messages or an ESOS buffer; a pending config
        /// request alone does not count. On an error it logs and returns false.
        /// </summary>
        private bool IsLMMessagesPending(UInt64 piuintDevID)
        {
            bool blnBool = false;
            try
            {
                if (m_objHtMessageList != null && m_objHtMessageList.ContainsKey(piuintDevID))
                {
                    DeviceInfoPacket objDeviceInfo = (DeviceInfoPacket)m_objHtMessageList[piuintDevID];
                    if (objDeviceInfo != null)
                    {
                        if (objDeviceInfo.arrlstMessages.Count > 0 || objDeviceInfo.arrESOSBuffer != null)
                        {
                            blnBool = true;
                        }

                    }
                }
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName: IsDeviceMessagesPending()", objEx);
            }
            return blnBool;
        }

        private void LogDataPkt(byte[] pibytarrBuffer, string strInfo, string strFileName)
        {
        }
        public static void LogDIMPackets(byte[] pibytarrBuffer, string pistrToData, string pistrInfo)
        {
        }
        #endregion PROTECTED_METHODS
    }
}
