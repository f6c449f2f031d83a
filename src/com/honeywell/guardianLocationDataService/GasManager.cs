/*
 * Parses raw gas-detector packets, keeps the shared device state in Builder.DeviceCache and
 * Builder.DeviceConfigCache current, and passes the results on for upload. ProcessDeviceGasData
 * checks a packet's length and tag, raises DeviceConnected for most tags so a cache entry exists,
 * and hands the bytes to one parser, several of which return a DeviceMessage.
 * AddDeviceMessageToQueue stamps a location on that message and enqueues it under m_objLock; a
 * background thread drains the queue in batches and sends them through RealtimeDataUploadHandler.
 * ProcessNewLMMessage sends operator text to devices, and UpdateMessageDeliveryStatus marks it
 * delivered by sequence number. InitGasManager must run first: it wires the raised events and
 * creates the handler and the thread.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections;
using System.Timers;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Collections.Generic;

using com.honeywell.guardian.applicationlogger;
using com.honeywell.guardian.LocationDataService;
using com.honeywell.guardian.LocationDataService.implementation;

namespace com.honeywell.guardianLocationDataService
{
    /// <summary>
    /// One instance serves every device; per-device state lives in Builder's shared caches, not in
    /// this object. The queue, its lock and its wake-up event are the only state shared between the
    /// caller's thread and the upload thread.
    /// </summary>
    public class GasManager : IGasManager
    {
        #region Private Declarations

        /// <summary>
        /// Minimum gap in milliseconds between upload passes, compared against
        /// Environment.TickCount differences. It only triggers a single 150 ms sleep: if the last
        /// send was 400 ms ago, the thread sleeps 150 ms and then waits for data, so passes can
        /// still come closer than 1000 ms apart.
        /// </summary>
        private const Int32 MIN_SOAP_SEND_INTERVAL = 1000;

        #region Event Definitions

        /// <summary>
        /// Raised by ProcessDeviceGasData for exit-request packets. The only subscriber shown is
        /// GasManager_DeviceGraceFulExit, added in InitGasManager. Before that call the event is
        /// null, and raising it throws, which ProcessDeviceGasData turns into UNKNOWN_ERROR.
        /// </summary>
        public event DeviceGraceFulExit DeviceGraceFulExit;
        /// <summary>
        /// Raised before most packet parsers so that a Builder.DeviceCache entry exists when the
        /// parser looks the device up. It is wired to GasManager_DeviceConnected in InitGasManager.
        /// </summary>
        public event DeviceConnection DeviceConnected;
        /// <summary>
        /// Raised for connection-request packets; its return value becomes ProcessDeviceGasData's
        /// result. With more than one subscriber, C# returns the last handler's value.
        /// </summary>
        public event DeviceConnectionRequest DeviceConnRequest;
        #endregion

        /// <summary>
        /// Holds DeviceMessage objects waiting for upload. AddDeviceMessageToQueue is the producer,
        /// and UploadDevInfoToFog drains it; both touch it only inside lock(m_objLock), as the
        /// non-generic Queue has no locking of its own.
        /// </summary>
        private Queue m_objDevInfoToUploadQueue = new Queue(ParserInclude.INT_RX_TX_QUEUE_SIZE, ParserInclude.FLT_QUEUE_EXPANDABLE_NUM);
        /// <summary>
        /// Wakes the upload thread. It is set after every enqueue. Being auto-reset, several sets
        /// before a wait count as one wake-up, which is why the consumer empties the whole queue on
        /// each pass rather than taking one item.
        /// </summary>
        private AutoResetEvent m_objDevInfoToUploadArrived = new AutoResetEvent(false);
        /// <summary>
        /// Guards only m_objDevInfoToUploadQueue. Cache and counter updates elsewhere in the class
        /// do not take it.
        /// </summary>
        private Object m_objLock = new Object();
        private Thread objTrdDevInfoToFog;
        /// <summary>
        /// Turns a drained list of DeviceMessage objects into the batches the upload thread checks
        /// (aBatchUpdateInstrumentRealtimeInfo and m_ReceiveInstrumentMessages), builds the
        /// outgoing messages and performs the send.
        /// </summary>
        private RealtimeDataUploadHandler aRealtimeDataUploadHandler;
        /// <summary>
        /// Table of outgoing operator text messages, looked up by device ID in
        /// UpdateMessageDeliveryStatus. InitGasManager creates it and hands the same instance to
        /// the upload handler, so both read and write one table.
        /// </summary>
        public Hashtable m_objHtDeviceMessageList;

        /// <summary>
        /// Tick count of the last upload attempt, whether it succeeded or not. It is static, so
        /// every GasManager instance shares one throttle. It starts at 0, so the first check
        /// compares against the raw tick count.
        /// </summary>
        static private Int32 m_nTickSoapSend = 0;
        #endregion

        #region Public Functions

        /// <summary>
        /// Wires the event handlers, reads the two XML description files into a new upload handler,
        /// starts the upload thread and creates the shared message table. It returns 0 on success
        /// and UNKNOWN_ERROR if any step throws; steps before the failing one remain done. Calling
        /// it twice adds a second subscription to each event, so each handler would run twice per
        /// raise.
        /// </summary>
        public UInt32 InitGasManager()
        {
            UInt32 iRetVal = 0;
            try
            {
                this.DeviceConnected += new DeviceConnection(GasManager_DeviceConnected);
                // Ungraceful exits are not parsed from a packet here; Builder.IDIM reports them
                // through its own event, and IDIM_DeviceUnGraceFulExit builds the resulting
                // message.
                Builder.IDIM.DeviceUnGraceFulExit += new DeviceUnGracefulExit(IDIM_DeviceUnGraceFulExit);
                this.DeviceGraceFulExit += new DeviceGraceFulExit(GasManager_DeviceGraceFulExit);
                this.DeviceConnRequest += new DeviceConnectionRequest(GasManager_DeviceConnRequest);
                // Runs before the handler exists; it only builds a file path under the common
                // application data folder and passes it on.
                getURL();
                this.aRealtimeDataUploadHandler = new RealtimeDataUploadHandler();

                // Both XML files are read from a subfolder of the directory holding the running
                // assembly, not from the working directory. Moving the binaries without that
                // folder breaks loading, and the exception lands in the catch below.
                this.aRealtimeDataUploadHandler.aIDXml = MasterTableConvert.GetIdXML(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + ParserInclude.STR_XML_CONETEN_FOLDER, ParserInclude.STR_IDXML_FILE_NAME);
                this.aRealtimeDataUploadHandler.aStatusXml = MasterTableConvert.GetStatusXML(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + ParserInclude.STR_XML_CONETEN_FOLDER, ParserInclude.STR_STATUSXML_FILE_NAME);
                
                // The consumer loop in UploadDevInfoToFog never returns, so it gets its own
                // thread. As a background thread it does not keep the process alive at shutdown,
                // and it runs at the highest priority to compete with the packet-processing
                // threads.
                ThreadStart tsUploadDevInfoToFog = new ThreadStart(UploadDevInfoToFog);
                this.objTrdDevInfoToFog = new Thread(tsUploadDevInfoToFog);
                this.objTrdDevInfoToFog.IsBackground = true;
                this.objTrdDevInfoToFog.Priority = ThreadPriority.Highest;
                this.objTrdDevInfoToFog.Start();

                // The same table object is assigned to the handler, so entries either side adds
                // are visible to UpdateMessageDeliveryStatus. Replacing this field later would not
                // update the handler's reference.
                m_objHtDeviceMessageList = new Hashtable();
                this.aRealtimeDataUploadHandler.m_objHtDeviceMessageList = m_objHtDeviceMessageList;
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:InitGasManager() ", objEx);
                // A caller sees only the status code; the exception detail goes to the fatal log.
                iRetVal = (UInt32)EnumRetStatus.UNKNOWN_ERROR;
            }
            return iRetVal;
        }

        #region Gas Checker Device
        /// <summary>
        /// Builds the path of ProPRISARENGuardian.dat under the machine-wide common application data
        /// folder and passes it to getUploadURLConfigurations.
        /// </summary>
        private void getURL()
        {
            // Machine-wide data folder, shared by all users, rather than a per-user one.
            string commonApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string UIConfigFilePath = @"\RAE Systems by Honeywell\ProPRISAREN Guardian\";
            
            // The fixed subfolder string starts and ends with a backslash, so plain concatenation
            // gives a full folder path ending in a separator, and the file name is appended
            // directly.
            string ProPrisarenGuardianPath = commonApplicationDataPath + UIConfigFilePath;
            string ProPrisarenGuardianFilename = ProPrisarenGuardianPath + "ProPRISARENGuardian.dat";

            if (string.IsNullOrEmpty(ProPrisarenGuardianFilename))
            {
                ApplicationLogger.Instance.LogERRORInformation("Cannot find ProPRISARENGuardian.dat, pls help to check.");
                return;
            }

            getUploadURLConfigurations(ProPrisarenGuardianFilename);
           
        }

        private void getUploadURLConfigurations(string filename)
        {
        }


        /// <summary>
        /// Upload loop for the background thread. Each pass waits for the wake-up event, takes
        /// everything queued, lets the handler sort it into a realtime batch and a text batch, and
        /// sends each non-empty batch with up to three tries. An exception ends that pass only; it
        /// is logged and the loop keeps going.
        /// </summary>
        private void UploadDevInfoToFog()
        {
            DeviceMessage objGasDeviceMessage;
            List<DeviceMessage> lstDeviceMessageList;
            Int32 iIndex;
            bool iRetVal;
            
            while (true)
            {                
                // Throttle: if the previous send attempt was less than MIN_SOAP_SEND_INTERVAL ago,
                // pause once. The int subtraction wraps along with TickCount, so the difference
                // stays correct across the wrap about every 24.9 days.
                if(Environment.TickCount - m_nTickSoapSend < MIN_SOAP_SEND_INTERVAL)
                {
                    Thread.Sleep(150);
                }

                // Blocks until a producer signals. Nothing else ends this wait, so the thread
                // sleeps here while no messages arrive.
                m_objDevInfoToUploadArrived.WaitOne();
                try
                {
                    // An empty queue, possible after the self-signal below, makes this pass do
                    // nothing. The count is read again under the lock when draining.
                    if (m_objDevInfoToUploadQueue.Count > 0)
                    {
                        objGasDeviceMessage = null;
                        lstDeviceMessageList = new List<DeviceMessage>();
                
                        // The lock is held only while moving items into a private list. Producers
                        // are blocked briefly, and never for the duration of a network send.
                        lock (m_objLock)
                        {                           
                            while (m_objDevInfoToUploadQueue.Count > 0)
                            {
                                objGasDeviceMessage = (DeviceMessage)m_objDevInfoToUploadQueue.Dequeue();
                                lstDeviceMessageList.Add(objGasDeviceMessage);
                            }
                        }
                        // Re-signals itself so the next loop pass does not block. The pass after
                        // this one drains anything enqueued meanwhile, or finds the queue empty
                        // and waits again.
                        m_objDevInfoToUploadArrived.Set();
                        
                        if (lstDeviceMessageList != null && lstDeviceMessageList.Count > 0)
                        {                          
                            // The handler takes the whole list and fills the two batch properties
                            // checked below. Either may end up null or empty, and then that part
                            // is not sent.
                            aRealtimeDataUploadHandler.GetUploadDeviceRealtimeInfo(lstDeviceMessageList);                           
                                // Realtime batch: skipped when null or empty, so a pass that only
                                // drained text messages sends nothing here.
                                if (aRealtimeDataUploadHandler.aBatchUpdateInstrumentRealtimeInfo != null && aRealtimeDataUploadHandler.aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Count > 0)
                                {
                                        iRetVal = false;
                                        // Up to three tries. The outgoing message is rebuilt on
                                        // every try, and the batch object's full type name goes
                                        // along as the second argument. After three false returns,
                                        // nothing here keeps the batch for a later pass.
                                        for (iIndex = 0; iIndex < 3; iIndex++)
                                        {                                            
                                          iRetVal = RealtimeDataUploadHandler.Send(
                                                                            aRealtimeDataUploadHandler.SetUploadDeviceRealtimeInfoToProtoMessage(),
                                                                            aRealtimeDataUploadHandler.aBatchUpdateInstrumentRealtimeInfo.GetType().FullName);
                                          if (iRetVal == true)
                                          {
                                              break;
                                          }                                          
                                        }                                        
                                    // Recorded after the attempts regardless of success, so the
                                    // throttle measures from the last attempt, not the last
                                    // success.
                                    m_nTickSoapSend = Environment.TickCount;
                                }                                
                               // Text-message batch from the same drained list, sent with the same
                               // three-try pattern, independently of whether the realtime batch
                               // got through.
                               if (aRealtimeDataUploadHandler.m_ReceiveInstrumentMessages != null && aRealtimeDataUploadHandler.m_ReceiveInstrumentMessages.instrument_messages.Count > 0)
                                {                                    
                                    for (iIndex = 0; iIndex < 3; iIndex++)
                                    {
                                        iRetVal = RealtimeDataUploadHandler.Send(aRealtimeDataUploadHandler.SetUploadDeviceTextMessageToProtoMessage(), aRealtimeDataUploadHandler.m_ReceiveInstrumentMessages.GetType().FullName);
                                        if (iRetVal == true)
                                        {
                                            break;
                                        }
                                    }

                                    m_nTickSoapSend = Environment.TickCount;
                                }                               
                        }
                    }
                }
                catch (Exception objEx)
                {
                    // Logged as fatal, but the while(true) loop continues with the next wait.
                    ApplicationLogger.Instance.LogFATALException("FunName:UploadDevInfoToFog()", objEx);
                }
            }
        }

        /// <summary>
        /// Producer side of the upload queue. For message types that carry a device object, the
        /// given location is written onto that object first; the message is then enqueued and the
        /// upload thread is woken. The location may be null, as ComputeLocation outputs when a
        /// packet has no location bits, and null is stored as is.
        /// </summary>
        public void AddDeviceMessageToQueue(DeviceMessage objGasDeviceMessage, Location objLocationRSSI)
        {
            try
            {
                // A null message throws here; the catch logs it and nothing is enqueued.
                string strMessageLog = string.Format("Receive Message: {0}", objGasDeviceMessage.MessageType.ToString());
                ApplicationLogger.Instance.LogDEBUGInformation(strMessageLog);

                switch (objGasDeviceMessage.MessageType)
                {
                    // The cache object gets the location written onto itself, then the message
                    // carries what Clone returns instead of the Builder.DeviceCache entry.
                    // DeviceExit and ungraceful-exit messages below follow the same pattern.
                    case EnumMessage.DeviceRealTimeStateChange:
                        
                        // An object of another type in Message throws InvalidCastException here,
                        // so a mismatched message type and payload is logged and never enqueued.
                        DeviceCache objDevCache = (DeviceCache)objGasDeviceMessage.Message;
                        objDevCache.LocationRSSIInfo = objLocationRSSI;                        
                        objGasDeviceMessage.Message = objDevCache.Clone();
                        
                        break;
                    case EnumMessage.DeviceStatusChanged:

                        // For log and event payloads the cast keeps the same reference, so the
                        // reassignment puts the same object back; the location change is made on
                        // the object the parser built.
                        GasConcListLog objListLog = (GasConcListLog)objGasDeviceMessage.Message;
                        objListLog.LocationRSSIInfo = objLocationRSSI;
                        objGasDeviceMessage.Message = objListLog;
                        break;

                    case EnumMessage.ActiveEvent:

                        EventLog objEventLog = (EventLog)objGasDeviceMessage.Message;
                        objEventLog.LocationRSSIInfo = objLocationRSSI;
                        objGasDeviceMessage.Message = objEventLog;
                        break;

                    case EnumMessage.UpdateESOS:
                        // ESOS alarms and device chat share ChatMessage as payload and get the
                        // same treatment.
                        ChatMessage objChatMessage = (ChatMessage)objGasDeviceMessage.Message;
                        objChatMessage.LocationRSSIInfo = objLocationRSSI;
                        objGasDeviceMessage.Message = objChatMessage;
                        break;
                    case EnumMessage.DeviceExit:
                        DeviceCache objDeviceCache= (DeviceCache)objGasDeviceMessage.Message;
                        objDeviceCache.LocationRSSIInfo = objLocationRSSI;                       
                        objGasDeviceMessage.Message = objDeviceCache.Clone();
                        break;
                    case EnumMessage.UpdateClientWithUngracefulExitDevices:
                        DeviceCache objDevCacheOnDeviceUngraceExit = (DeviceCache)objGasDeviceMessage.Message;
                        objDevCacheOnDeviceUngraceExit.LocationRSSIInfo = objLocationRSSI;                        
                        objGasDeviceMessage.Message = objDevCacheOnDeviceUngraceExit.Clone();
                        break;
                    case EnumMessage.DeviceChatMessage:
                        ChatMessage objResChatMessage = (ChatMessage)objGasDeviceMessage.Message;
                        objResChatMessage.LocationRSSIInfo = objLocationRSSI;
                        objGasDeviceMessage.Message = objResChatMessage;
                        break;
                    // These three types, and any type not listed, are enqueued without a location.
                    case EnumMessage.HMIEvent:                       
                        break;
                    case EnumMessage.DeviceSummary:
                        break;
                    case EnumMessage.DeviceBadLocAndAlarmEvent:
                        break;
                }

                lock (m_objLock)
                {
                    // The enqueue is the only step under the lock; the event is set after the lock
                    // is released.
                    m_objDevInfoToUploadQueue.Enqueue(objGasDeviceMessage);
                }
                m_objDevInfoToUploadArrived.Set();
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName : AddDeviceMessageToQueue() ", objEx);                
            }
        }

        /// <summary>
        /// Handles the connection-request event: reads the device's local timestamp, requests the
        /// device configuration and logs a connection event. The EventLog built here goes only to
        /// LogGasDetails. It returns NO_ERROR unless something throws, including for devices not
        /// yet in the cache.
        /// </summary>
        uint GasManager_DeviceConnRequest(UInt64 piuintDeviceID, byte[] pibytarrDevConnReq)
        {
            UInt32 uiRetVal = (UInt32)EnumRetStatus.UNKNOWN_ERROR;

            try
            {
                DateTime dtDevTimeStamp = new DateTime();
                DateTime dtDevConfigTimeStamp = new DateTime();
               
                // Payload fields start right after the gas SDU header and the common header. The
                // running offset is a byte, so every offset in this packet must stay below 256;
                // the additions wrap silently in an unchecked context.
                byte bytStartIndex = (byte)EnumVariousSizeAttrib.DSP_SZ_HEADER_GAS_SDU + (byte)EnumVariousSizeAttrib.DSP_SZ_COMMON_HEADER;

                //Device Local Timestamp
                Utility.GetNTPTimeStamp(pibytarrDevConnReq, bytStartIndex, out dtDevTimeStamp);
                // Layout read so far: device timestamp, then configuration timestamp, then main
                // version, protocol version and bilingual-support fields, which are skipped
                // without reading. The byte after them is the request status.
                bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;

                //Configuration Timestamp
                Utility.GetNTPTimeStamp(pibytarrDevConnReq, bytStartIndex, out dtDevConfigTimeStamp);
                bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;

                bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_MAIN_VER;               
                bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_PROTOCOL_VER;                
                bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_BILINGUAL_SUPPORT;

                // Requests the configuration on every connection request, before the event is
                // logged. DeviceRealTimeStatus and DeviceEvent send the same request again while
                // the cached DeviceSN is still null.
                SendDeviceConfigRequest(piuintDeviceID);

                //Device Connectivity Event creation
                EventLog objEventLog = new EventLog();
                objEventLog.DeviceID = piuintDeviceID;
                objEventLog.DeviceTimeStamp = dtDevTimeStamp;
                // Server time, with the kind set to Unspecified so it carries no local or UTC
                // marker.
                objEventLog.LMTimeStamp = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                objEventLog.EventState = EnumEventType.DeviceConnEvent;
                // Only the exact NORMAL status value counts as a normal connection; every other
                // byte value is reported as limited connectivity.
                if (pibytarrDevConnReq[bytStartIndex] == (byte)EnumDevConnRequestStatus.NORMAL_DEVICE_CONN_REQUEST)
                {
                    objEventLog.EventID = (UInt16)EnumConnectivityEventId.SEND_NORMAL_DEVICE_CONNECTIVITY_EVENT_ID;
                }
                else
                {
                    objEventLog.EventID = (UInt16)EnumConnectivityEventId.SEND_LIMITED_CONNECTIVITY_EVENT_ID;
                }


                //Build the event description from the event type and id
                try
                {
                    // Description is the numeric event type, an underscore and the event ID: if
                    // the type converts to 3 and the ID is 7, the text is "3_7".
                    objEventLog.EventDescription = ((Int32)objEventLog.EventState).ToString() + "_" + objEventLog.EventID.ToString();
                }
                catch (Exception objEx)
                {                                        
                    ApplicationLogger.Instance.LogFATALException("FunName: GasManager_DeviceConnRequest()", objEx);
                }

                //Fill in the device details from an existing device cache entry
                if (Builder.DeviceCache != null && Builder.DeviceCache.ContainsKey(objEventLog.DeviceID))
                {
                    DeviceCache objDevCache = (DeviceCache)Builder.DeviceCache[objEventLog.DeviceID];

                    if (objDevCache != null)
                    {                        
                        objEventLog.DeviceSN = objDevCache.DeviceRealTimeInfo.DeviceSN;
                        objEventLog.IXOperatorID = objDevCache.DeviceRealTimeInfo.OperatorID;
                    }                     
                }
                // Offset 0 and a null DeviceInfo are passed because only the EventLog is used for
                // this message type.
                LogGasDetails(ParserInclude.STR_DEVICE_CONN_REQUEST, objEventLog, 0, null);
                uiRetVal = (UInt32)EnumRetStatus.NO_ERROR;
            }
            catch (Exception objEx)
            {               
                ApplicationLogger.Instance.LogFATALException("FunName:GasManager_DeviceConnRequest() ", objEx);
            }
            return uiRetVal;
        }

        /// <summary>
        /// Handles an exit-request packet. It always logs the exit, but returns a DeviceExit
        /// message and decrements the status counters only when the device is cached and the exit
        /// is not older than any of the device's latest realtime, configuration, text or ESOS
        /// timestamps. Otherwise the result is DEVICE_EXIT_ERROR and the message is null.
        /// </summary>
        private uint GasManager_DeviceGraceFulExit(UInt64 piuintDeviceId, byte[] pibytarrDevExit, out DeviceMessage objDeviceMessage)
        {
            UInt32 uiRetVal = (UInt32)EnumRetStatus.DEVICE_EXIT_ERROR;
            DateTime dtDevLocalTimeStamp = new DateTime();
            EventLog objEventLog = new EventLog();
            objDeviceMessage = null;
            try
            {                
                DateTime dtLMLocalTimeStamp = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                // Unlike the connection request, this packet has one timestamp before the version
                // fields, so the status byte sits one timestamp earlier.
                int iStartIndex = (Int32)EnumVariousSizeAttrib.DSP_SZ_HEADER_GAS_SDU + (Int32)EnumVariousSizeAttrib.DSP_SZ_COMMON_HEADER;

                //Device Local Timestamp
                Utility.GetNTPTimeStamp(pibytarrDevExit, (Byte)iStartIndex, out dtDevLocalTimeStamp);
                iStartIndex += (Int32)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;
                                
                iStartIndex += (Int32)EnumVariousSizeAttrib.DSP_SZ_DEV_MAIN_VER;
                iStartIndex += (Int32)EnumVariousSizeAttrib.DSP_SZ_DEV_PROTOCOL_VER;
                iStartIndex += (Int32)EnumVariousSizeAttrib.DSP_SZ_DEV_BILINGUAL_SUPPORT;

                objEventLog.DeviceID = piuintDeviceId;
                objEventLog.DeviceTimeStamp = dtDevLocalTimeStamp;
                objEventLog.LMTimeStamp = dtLMLocalTimeStamp;
                objEventLog.EventState = EnumEventType.DeviceConnEvent;
                // The exit-status byte follows the skipped version fields; any value other than
                // NORMAL is reported as a limited disconnect.
                if (pibytarrDevExit[iStartIndex] == (byte)EnumDevExitRequestStatus.NORMAL_DEVICE_EXIT_REQUEST)
                {
                    objEventLog.EventID = (UInt16)EnumConnectivityEventId.SEND_NORMAL_DEVICE_DISCONNECTIVITY_EVENT_ID;
                }
                else
                {
                    objEventLog.EventID = (UInt16)EnumConnectivityEventId.SEND_LIMITED_DEVICE_DISCONNECTIVITY_EVENT_ID;
                }

                //Build the event description from the event type and id
                try
                {
                    objEventLog.EventDescription = ((Int32)objEventLog.EventState).ToString() + "_" + objEventLog.EventID.ToString();
                }
                catch (Exception objEx)
                {                
                    ApplicationLogger.Instance.LogFATALException("FunName:GasManager_DeviceGraceFulExit() ", objEx);
                }

                //Send the deviceExit event
                if (Builder.DeviceCache != null  &&  Builder.DeviceCache.ContainsKey(piuintDeviceId))
                {
                    DeviceCache objDevCach = (DeviceCache)Builder.DeviceCache[piuintDeviceId];

                    // Stale-exit guard: an exit stamped earlier than any data already accepted is
                    // ignored. Example: latest realtime data at 10:00:05 and an exit stamped
                    // 10:00:03 gives DEVICE_EXIT_ERROR, no message and unchanged counters. An
                    // equal timestamp passes.
                    if (DateTime.Compare(dtDevLocalTimeStamp, objDevCach.GasRTSDULatestTimeStamp) >= 0 &&                      
                        DateTime.Compare(dtDevLocalTimeStamp, objDevCach.DevConfigLatestTimeStamp) >= 0 &&
                        DateTime.Compare(dtDevLocalTimeStamp, objDevCach.DevTextLatestTimeStamp) >= 0 &&
                        DateTime.Compare(dtDevLocalTimeStamp, objDevCach.DevESOSLatestTimeStamp) >= 0)
                    {
                        objDeviceMessage = new DeviceMessage();
                        objDeviceMessage.MessageType = EnumMessage.DeviceExit;
                        // The message holds the live cache entry; AddDeviceMessageToQueue replaces
                        // it with a clone when it is queued.
                        objDeviceMessage.Message = objDevCach;
                        objEventLog.DeviceSN = objDevCach.DeviceRealTimeInfo.DeviceSN;
                        objEventLog.IXOperatorID = objDevCach.DeviceRealTimeInfo.OperatorID;
                        // Decrements the counter for the status the device had when it left. The
                        // cache entry itself is not removed here.
                        UpdateDevSummaryOnDeviceGraceFulExit(objDevCach.DeviceRealTimeInfo.DeviceRealTimeStatus);
                        uiRetVal = (UInt32)EnumRetStatus.NO_ERROR;
                    }
                }                
                
                LogGasDetails(ParserInclude.STR_DEVICE_EXIT, objEventLog, 0, null);
            }
            catch (Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName:GasManager_DeviceGraceFulExit() ", objEx);
                uiRetVal = (UInt32)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Handler for Builder.IDIM's ungraceful-exit event. It builds an abnormal-disconnect
        /// EventLog from the given DeviceInfo and decrements the status counters for the cached
        /// status. It outputs an UpdateClientWithUngracefulExitDevices message carrying the cache
        /// entry. It returns NO_ERROR whenever nothing throws, even for a device that is not
        /// cached.
        /// </summary>
        public UInt32 IDIM_DeviceUnGraceFulExit(DeviceInfo piobjDeviceInfo,
                                                      DateTime pidtLatestStatusTimeStamp, 
                                                      bool piblnUndeliveredMsgs , out DeviceMessage objDeviceMessage)
        {
           
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_UNGRACEFUL_EXIT_ERROR;
            objDeviceMessage = null;
            EventLog objEventLog = new EventLog();

            try
            {
                DateTime dtLMLocalTimeStamp = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

                // A null DeviceInfo throws here, and the method returns UNKNOWN_ERROR with a null
                // message.
                objEventLog.DeviceID = piobjDeviceInfo.DeviceID;
                objEventLog.EventState = EnumEventType.DeviceConnEvent;

                objEventLog.EventID = (UInt16)EnumConnectivityEventId.SEND_ABNORMAL_DEVICE_DISCONNECTIVITY_EVENT_ID;

                //Build the event description from the event type and id
                try
                {
                    objEventLog.EventDescription = ((Int32)objEventLog.EventState).ToString() + "_" + 
                                                   objEventLog.EventID.ToString();
                }
                catch (Exception objEx)
                {                    
                    ApplicationLogger.Instance.LogFATALException("FunName :IDIM_DeviceUnGraceFulExit()", objEx);
                }

                objEventLog.LMTimeStamp = dtLMLocalTimeStamp;
                objEventLog.DeviceSN = piobjDeviceInfo.DeviceSN;
                objEventLog.IXOperatorID = piobjDeviceInfo.OperatorID;
                // No exit packet exists for this case, so the device timestamp is the latest
                // status time supplied by the caller.
                objEventLog.DeviceTimeStamp = pidtLatestStatusTimeStamp;  
                objEventLog.DeviceType = piobjDeviceInfo.DevType;


                // Counters are adjusted before the message is built, using the status still stored
                // in the cache entry.
                UpdateDevSummaryOnDeviceUnGraceFulExit(piobjDeviceInfo.DeviceID);

                //Send an internal message to all authenticated clients
                if (Builder.DeviceCache != null)
                {
                    // A Hashtable indexer returns null for a missing key, so an uncached device
                    // yields a message whose payload is null. AddDeviceMessageToQueue then throws
                    // on that null and logs it instead of queuing.
                    DeviceCache objDeviceCache = (DeviceCache)Builder.DeviceCache[piobjDeviceInfo.DeviceID];
                    objDeviceMessage = new DeviceMessage();                                        
                    objDeviceMessage.MessageType = EnumMessage.UpdateClientWithUngracefulExitDevices;
                    objDeviceMessage.Message = objDeviceCache;
                }                

                uiRetVal = (uint)EnumRetStatus.NO_ERROR;
            }
            catch (Exception objEx)
            {               
                ApplicationLogger.Instance.LogFATALException("FunName:IDIM_DeviceUnGraceFulExit() ", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
            
        }

        /// <summary>
        /// Ensures a cache entry exists for the device. The first call for an ID creates an entry
        /// with Connected state, Normal status and BadLocation set, and counts it as a normal
        /// device; later calls change nothing and still return NO_ERROR. Only a null
        /// Builder.DeviceCache or an exception gives DEVICE_CONN_ERROR, and ProcessDeviceGasData
        /// ignores the result.
        /// </summary>
        public uint GasManager_DeviceConnected(UInt64 piuintDeviceId, EventArgs e)
        {
            uint uiRetVal = (uint)EnumRetStatus.NO_ERROR;
            UInt64 uintDevId = piuintDeviceId;

            try
            {
                //Create a new device cache entry if it does not exist
                if (Builder.DeviceCache != null)
                {
                    // The existence check keeps it idempotent, which matters because it runs
                    // before almost every packet and must not reset state or count a device twice.
                    if (!Builder.DeviceCache.ContainsKey(uintDevId))
                    {
                        DeviceCache objDevCache = new DeviceCache();
                        objDevCache.BoundingBoxInfo = new BoundingBox();
                        objDevCache.DeviceRealTimeInfo = new DeviceInfo();
                        objDevCache.GasInfoConfigList = new List<GasInfoConfig>();
                        objDevCache.DeviceRealTimeInfo.DeviceID = uintDevId;
                        // Last-activity time in UTC ticks, the 100-nanosecond units of DateTime;
                        // the parsers refresh it with the same expression.
                        objDevCache.LastTimeStamp = (UInt64)DateTime.UtcNow.Ticks;

                        ApplicationLogger.Instance.LogINFOString("=========================== Device Connected Begin =================================");
                        // Device IDs are logged in hexadecimal throughout, e.g. 0x1A2B prints as
                        // "1A2B".
                        ApplicationLogger.Instance.LogINFOString("MAC: " + uintDevId.ToString("X"));                        
                        ApplicationLogger.Instance.LogINFOString("=========================== Device Connected End =================================");

                        #region Temporary_Sample
                        // Every coordinate of a new entry starts at -1.0, for both the device
                        // position and both bounding-box corners.
                        objDevCache.DeviceRealTimeInfo.X = -1.0F;
                        objDevCache.DeviceRealTimeInfo.Y = -1.0F;
                        objDevCache.DeviceRealTimeInfo.Z = -1.0F;

                        objDevCache.BoundingBoxInfo.X1 = -1.0F;
                        objDevCache.BoundingBoxInfo.Y1 = -1.0F;
                        objDevCache.BoundingBoxInfo.Z1 = -1.0F;

                        objDevCache.BoundingBoxInfo.X2 = -1.0F;
                        objDevCache.BoundingBoxInfo.Y2 = -1.0F;
                        objDevCache.BoundingBoxInfo.Z2 = -1.0F;

                        objDevCache.DeviceRealTimeInfo.Latitude = -1.0F;
                        objDevCache.DeviceRealTimeInfo.Longitude = -1.0F;
                        objDevCache.DeviceRealTimeInfo.Altitude = -1.0F;

                        objDevCache.BoundingBoxInfo.Latitude1 = -1.0F;
                        objDevCache.BoundingBoxInfo.Longitude1 = -1.0F;
                        objDevCache.BoundingBoxInfo.Altitude1 = -1.0F;

                        objDevCache.BoundingBoxInfo.Latitude2 = -1.0F;
                        objDevCache.BoundingBoxInfo.Longitude2 = -1.0F;
                        objDevCache.BoundingBoxInfo.Altitude2 = -1.0F;
                        #endregion

                        objDevCache.DeviceRealTimeInfo.DeviceState = EnumDeviceState.Connected;
                        objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus = EnumDeviceStatus.Normal;
                        // A new device starts flagged with a bad location; DeviceEvent reads this
                        // flag when handling alarms.
                        objDevCache.DeviceRealTimeInfo.BadLocation = true;
                        Builder.DeviceCache.Add(objDevCache.DeviceRealTimeInfo.DeviceID, objDevCache);
                        // A new entry starts in Normal, so the Normal count goes up by one. Later
                        // transitions go through Utility.UpdateDevicesSummary, and exits
                        // decrement, keeping the per-status counts in step.
                        Builder.DevicesSummary.NormalDevicesCount++;
                    }
                }
                else
                {
                    uiRetVal = (uint)EnumRetStatus.DEVICE_CONN_ERROR;
                }
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName:GasManager_DeviceConnected() ", objEx);
                uiRetVal = (uint)EnumRetStatus.DEVICE_CONN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Frames a two-byte zeroed payload as a TLV of type DEV_CONFIG_REQ, little-endian, and
        /// hands it to Builder.IDIM for the device. It returns GetTLVFormat's status and sends
        /// nothing when framing fails or yields no buffer. The send's own result is not checked.
        /// </summary>
        private uint SendDeviceConfigRequest(UInt64 piuintDeviceID)
        {
            uint uiRetVal = (uint)EnumRetStatus.NO_ERROR;            
            byte[] pibytarrDevConfigReq = null;
            byte[] pibytarrDevConfigReqSDU = null;
            
            try
            {               
                //Frame the Config Request message using the GAS SDU TLV format
               pibytarrDevConfigReq = new byte[2];
               uiRetVal = Utility.GetTLVFormat(pibytarrDevConfigReq, (Byte)TLVProtocolType.TLV_TYPE_DEV_CONFIG_REQ, 1, 
                                    EnumEndianess.LittleEndian , out pibytarrDevConfigReqSDU);
               if (uiRetVal == (uint)EnumRetStatus.NO_ERROR && pibytarrDevConfigReqSDU != null)
               {
                    Builder.IDIM.SendDeviceConfigRequest(piuintDeviceID, pibytarrDevConfigReqSDU);
               }
 
            }
            catch(Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName:SendDeviceConfigRequest() ", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }

            return uiRetVal;
        }
        
        /// <summary>
        /// Entry point for a gas SDU from a device. A packet passes only if it is at least
        /// DSP_NUM_SIZE bytes and its length field equals the array length: a 40-byte array must
        /// carry 40 there. Otherwise nothing happens and DEVICE_SDU_ERROR is returned. Only
        /// realtime status, event, text and exit packets can set objDeviceMessage; the others leave
        /// it null.
        /// </summary>
        public uint ProcessDeviceGasData(byte[] pibytarrGasSDUData, UInt64 piuintDevID, string pistrDevIPAddr, UInt16 piuintSeqNum ,
                                               out DeviceMessage objDeviceMessage)
        {
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_SDU_ERROR;
            objDeviceMessage = null;

            try
            {
                /* Let the data come and check on the data, and return 
                  * the result of the api invocation */

                if (pibytarrGasSDUData.Length >= (UInt32)EnumVariousSizeAttrib.DSP_NUM_SIZE &&
                    pibytarrGasSDUData.Length == BitConverter.ToUInt16(pibytarrGasSDUData, (Int32)EnumVariousSizeAttrib.DSP_LEN_INDEX))
                {
                    /* Obtain the tag to understand what type of message it is */
                    EnumGasMessageType enumGasMessageType = (EnumGasMessageType)(pibytarrGasSDUData[(Int32)EnumVariousSizeAttrib.DSP_TAG_INDEX] & ParserInclude.BYT_GASSDU_MSGCHK);

                    switch (enumGasMessageType)
                    {
                        // Connect requests run DeviceConnected before DeviceConnRequest, so a
                        // brand-new device has a cache entry when its SN and operator are looked
                        // up.
                        case EnumGasMessageType.DeviceConnectionRequest:
                              
                            
                            DeviceConnected(piuintDevID, new EventArgs());
                            
                            //Do Actions as in the DeviceConnectedEvent
                            uiRetVal = DeviceConnRequest(piuintDevID, pibytarrGasSDUData);
                            break;
                        // Configuration, real-time status, event, ESOS and text packets all create
                        // the cache entry first. Configuration and ESOS return a status only and
                        // produce no message for the upload queue.
                        case EnumGasMessageType.DeviceConfigUpdate:

                            DeviceConnected(piuintDevID, new EventArgs());

                            //Process Device Config Update Message
                            uiRetVal = DeviceConfigUpdate(pibytarrGasSDUData, piuintDevID);
                          
                            break;                                               

                        case EnumGasMessageType.DeviceRealTimeStatus:
                            DeviceConnected(piuintDevID, new EventArgs());

                            //Process Device Real Time Status Message
                            uiRetVal = DeviceRealTimeStatus(pibytarrGasSDUData, piuintDevID, out objDeviceMessage);
                            break;

                        case EnumGasMessageType.DeviceEvent:
                            DeviceConnected(piuintDevID, new EventArgs());

                            //Process Device Event Message
                            uiRetVal = DeviceEvent(pibytarrGasSDUData, piuintDevID, out objDeviceMessage);
                            break;
                         
                        case EnumGasMessageType.DeviceESOSMessage:

                            DeviceConnected(piuintDevID, new EventArgs());

                            //Process ESOS Message
                            uiRetVal = ProcessESOSMessage(pibytarrGasSDUData, piuintDevID);

                            break;

                        case EnumGasMessageType.DeviceTextMessage:
                            DeviceConnected(piuintDevID, new EventArgs());

                            //Process Device Text Message
                            uiRetVal = ProcessDeviceTextMessage(pibytarrGasSDUData, piuintDevID, out objDeviceMessage);
                            break;

                        // Exit requests skip DeviceConnected: an exit from a device that was never
                        // cached gets DEVICE_EXIT_ERROR instead of a new cache entry.
                        case EnumGasMessageType.DeviceExitRequest:
                            //Do Actions as in the DeviceDisConnectedEvent
                            uiRetVal = DeviceGraceFulExit(piuintDevID, pibytarrGasSDUData ,out objDeviceMessage);                            
                            break;
                        // Health data is only parsed and written to the debug log; it produces no
                        // message and touches no cache.
                        case EnumGasMessageType.HealthPacket:
                            
                            LogHealthPacket(piuintDevID, pibytarrGasSDUData);

                            break;
                       
                        default:
                            // Unknown tags are logged with the server time and leave the result at
                            // DEVICE_SDU_ERROR.
                            ApplicationLogger.Instance.LogERRORInformation("Invalid Gas Message Type : " + enumGasMessageType.ToString() + " FunName: ProcessDeviceGasData() " + DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified).ToString());
                            break;
                    }

                }

            }
            catch(Exception objEx)
            {                
                // A null array also ends here, since reading its Length throws.
                ApplicationLogger.Instance.LogFATALException("FunName: ProcessDeviceGasData()", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Decodes the location part of a packet for a cached device. Bit 0 of the location-type
        /// byte means GPS floats follow, bit 1 alone means an access-point list follows, and both
        /// bits mean GPS and then a list. It returns NO_LOCATION when the packet is null, too short
        /// or from an unknown device, and otherwise NO_ERROR. The location output is null when
        /// neither bit is set.
        /// </summary>
        public uint ComputeLocation(byte[] pibytarrLocationSDU, UInt64 piuintDeviceID , out Location objLocationRSSI)
        {
            uint uiRetVal = (uint)EnumRetStatus.NO_LOCATION;
            objLocationRSSI = null;

            // Only the headers, timestamp, type, length and location-type byte are guaranteed by
            // this size. The GPS floats and access-point entries are not length-checked; reading
            // past the end makes Array.Copy throw, and the catch returns UNKNOWN_ERROR.
            const UInt16 intLocationSDUMinSize = (UInt16)EnumVariousSizeAttrib.DSP_SZ_HEADER_GAS_SDU +
                                         (UInt16)EnumVariousSizeAttrib.DSP_SZ_COMMON_HEADER +
                                         (UInt16)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP +
                                         (UInt16)EnumVariousSizeAttrib.DSP_SZ_TYPE +
                                         (UInt16)EnumVariousSizeAttrib.DSP_SZ_LENGTH +
                                         (UInt16)EnumVariousSizeAttrib.DSP_SZ_LOCATION_TYPE;

            try
            {
                if (pibytarrLocationSDU != null &&  pibytarrLocationSDU.Length >= intLocationSDUMinSize &&                    
                    Builder.DeviceCache != null && Builder.DeviceCache.ContainsKey(piuintDeviceID))
                {
                    Location objLocation = null;
                    DateTime dtTimeStamp = new DateTime();
                    int iStartIndex = (Int32)EnumVariousSizeAttrib.DSP_SZ_HEADER_GAS_SDU + (Int32)EnumVariousSizeAttrib.DSP_SZ_COMMON_HEADER;
                   
                    //Get Timestamp
                    Utility.GetNTPTimeStamp(pibytarrLocationSDU, (Byte)(iStartIndex + (Int32)EnumVariousSizeAttrib.DSP_SZ_TLV_TRIPLET_HEADER), out dtTimeStamp);
                    iStartIndex += (Int32)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;

                    //Skip length size
                    iStartIndex += (Int32)EnumVariousSizeAttrib.DSP_SZ_LENGTH;

                    //Skip Location Type field
                    iStartIndex++;

                    // With both bits set this block and the combined block further down both run,
                    // on the same Location object.
                    if (Utility.IsBitSet(pibytarrLocationSDU[(UInt32)EnumVariousSizeAttrib.DSP_SZ_LOCATION_TYPE_INDEX], 0))
                    {
                        byte bytIndex = (byte)EnumVariousSizeAttrib.DSP_SZ_LOCATION_TYPE_INDEX;
                        float iLatitude = 0.0F, iLongitude = 0.0F, iAltitude = 0.0F; 
                        byte[] bytFloatArray = new byte[4];
                        // Latitude, longitude and altitude are three 4-byte big-endian floats
                        // right after the type byte, at +1, +5 and +9. Reversing puts them in the
                        // order BitConverter reads on a little-endian host: wire bytes 42 28 00 00
                        // become 00 00 28 42, which reads as 42.0.
                        Array.Copy(pibytarrLocationSDU, bytIndex + 1, bytFloatArray, 0, 4);
                        Array.Reverse(bytFloatArray);
                        iLatitude = BitConverter.ToSingle(bytFloatArray, 0);

                        Array.Clear(bytFloatArray, 0, 4);
                        Array.Copy(pibytarrLocationSDU, bytIndex + 5, bytFloatArray, 0, 4);
                        Array.Reverse(bytFloatArray);
                        iLongitude = BitConverter.ToSingle(bytFloatArray, 0);

                        Array.Clear(bytFloatArray, 0, 4);
                        Array.Copy(pibytarrLocationSDU, bytIndex + 9, bytFloatArray, 0, 4);
                        Array.Reverse(bytFloatArray);
                        iAltitude = BitConverter.ToSingle(bytFloatArray, 0);
                        if (objLocation == null) { objLocation = new Location(); }
                        if (objLocation.GPSData == null) { objLocation.GPSData = new GPSData(); }
                        objLocation.DeviceID = piuintDeviceID;
                        objLocation.DeviceTimeStamp = dtTimeStamp;
                        objLocation.LMTimeStamp = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                        objLocation.GPSData.Latitude = iLatitude;
                        objLocation.GPSData.Longitude = iLongitude;
                        objLocation.GPSData.Altitude = iAltitude;
                    }
                    // Bit 1 without bit 0: the byte after the type byte is the access-point count,
                    // and the entries follow it.
                    if (Utility.IsBitSet(pibytarrLocationSDU[(UInt32)EnumVariousSizeAttrib.DSP_SZ_LOCATION_TYPE_INDEX], 1) &&
                         !Utility.IsBitSet(pibytarrLocationSDU[(UInt32)EnumVariousSizeAttrib.DSP_SZ_LOCATION_TYPE_INDEX], 0))
                    {
                        Int32 bytIndex = (Int32)EnumVariousSizeAttrib.DSP_SZ_LOCATION_TYPE_INDEX;
                        sbyte bytAPRSSIValue = 0;
                        Int32 iAPCount;
                        byte[] bytAPBSSID = new byte[6];
                        byte[] bytAPCount = new byte[1];
                        byte[] bytLong = new byte[8];
                        Array.Copy(pibytarrLocationSDU, bytIndex + 1, bytAPCount, 0, 1);
                        Array.Reverse(bytAPCount);
                        // The count is a single unsigned byte, so a packet carries at most 255
                        // entries.
                        iAPCount = bytAPCount[0];
                        if (objLocation == null) { objLocation = new Location(); }
                        objLocation.DeviceID = piuintDeviceID;
                        objLocation.DeviceTimeStamp = dtTimeStamp;
                        objLocation.LMTimeStamp = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                        // From here, bytIndex points at the count byte, and entry i occupies 8
                        // bytes starting at bytIndex + 1 + 8*i.
                        bytIndex++;
                        for (Int32 i = 0; i < iAPCount; i++)
                        {
                            // Each entry has a 6-byte BSSID at offset 8*i + 1, and the RSSI at
                            // 8*i + 7. For example, entry 1 has its BSSID at +9..+14 and its RSSI
                            // at +15.
                            Array.Copy(pibytarrLocationSDU, bytIndex + 1 + (6 * i) + (2 * i), bytAPBSSID, 0, 6);
                            // BSSID bytes are reversed and then read as the low six bytes of an
                            // 8-byte little-endian integer, whose top two bytes stay zero from
                            // allocation. Wire bytes 00 11 22 33 44 55 become the value
                            // 0x001122334455, so the first wire byte ends up most significant.
                            Array.Reverse(bytAPBSSID);
                            Array.Clear(bytAPCount, 0, 1);
                            Array.Copy(pibytarrLocationSDU, bytIndex + (6 * (i + 1)) + (2 * i) + 1, bytAPCount, 0, 1);
                            // The RSSI is a signed byte, so 0xC4 reads as -60.
                            bytAPRSSIValue = (sbyte)bytAPCount[0];
                            RSSI  objRssi = new RSSI();
                            Array.Copy(bytAPBSSID, 0, bytLong, 0, 6);
                            objRssi.APMacAddr = BitConverter.ToInt64(bytLong,0);
                            objRssi.APRSSI = bytAPRSSIValue;
                            if (objLocation.RSSIList == null) { objLocation.RSSIList = new List<RSSI>(); }
                            objLocation.RSSIList.Add(objRssi);
                        }
                    }
                    if (Utility.IsBitSet(pibytarrLocationSDU[(UInt32)EnumVariousSizeAttrib.DSP_SZ_LOCATION_TYPE_INDEX], 1) &&
                        Utility.IsBitSet(pibytarrLocationSDU[(UInt32)EnumVariousSizeAttrib.DSP_SZ_LOCATION_TYPE_INDEX], 0))
                    {
                        byte bytIndex = (byte)EnumVariousSizeAttrib.DSP_SZ_LOCATION_TYPE_INDEX;
                        sbyte bytAPRSSIValue = 0;
                        Int32 iAPCount;
                        byte[] bytAPBSSID = new byte[6];
                        byte[] bytAPCount = new byte[1];
                        byte[] bytLong = new byte[8];

                        // In the combined layout the count follows the 12 bytes of GPS floats, at
                        // +13 from the type byte, and is read without reversal.
                        Array.Copy(pibytarrLocationSDU, bytIndex + 13 , bytAPCount, 0, 1);
                        iAPCount = bytAPCount[0];
                        if (objLocation == null) { objLocation = new Location(); }
                        objLocation.DeviceID = piuintDeviceID;
                        objLocation.DeviceTimeStamp = dtTimeStamp;
                        objLocation.LMTimeStamp = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                        // Entries in the combined format are 8 bytes each from absolute offset
                        // 37: the BSSID at 8*i and the RSSI at 8*i + 6.
                        bytIndex = 37;
                        // With a count of 2, the entries occupy absolute bytes 37 to 44 and 45 to
                        // 52, each a six-byte BSSID followed by the RSSI byte.
                        for (Int32 i = 0; i < iAPCount; i++)
                        {
                            Array.Copy(pibytarrLocationSDU, bytIndex + (8 * i), bytAPBSSID, 0, 6);
                            Array.Reverse(bytAPBSSID);
                            Array.Clear(bytAPCount, 0, 1);
                            Array.Copy(pibytarrLocationSDU, bytIndex + (8 * i) + 6, bytAPCount, 0, 1);
                            bytAPRSSIValue = (sbyte)bytAPCount[0];
                            RSSI objRssi = new RSSI();
                            Array.Copy(bytAPBSSID, 0, bytLong, 0, 6);
                            objRssi.APMacAddr = BitConverter.ToInt64(bytLong,0);
                            objRssi.APRSSI = bytAPRSSIValue;
                            if (objLocation.RSSIList == null) { objLocation.RSSIList = new List<RSSI>(); }
                            objLocation.RSSIList.Add(objRssi);
                        }
                    }
                    // Success does not mean a location was found: a type byte with neither bit set
                    // gives NO_ERROR and a null output.
                    uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                    if (objLocation != null)
                    {
                        objLocationRSSI = objLocation;
                    }

                    // The raw packet goes to the debug packet log whenever parsing succeeds.
                    Utility.LogDataPackets(pibytarrLocationSDU, ParserInclude.STR_DBG_CLM);
                }
            }
            catch (Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName:ComputeLocation() ", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Parses a network-health packet into a NetworkHealthInfo and writes its fields to the
        /// debug log; the object is neither stored nor returned. A packet whose length differs from
        /// DSP_SZ_TOTAL_PACKET_SIZE is silently ignored.
        /// </summary>
        private void LogHealthPacket(UInt64 piuintDevID, byte[] pibytarrHealthPacketSDUData)
        {
            try
            {
                if (pibytarrHealthPacketSDUData.Length == ((UInt32)EnumHealthPacketSizeAttrib.DSP_SZ_TOTAL_PACKET_SIZE))
                {
                    DateTime dtTimestamp = new DateTime();
                    DateTime dtReportingStartTime = new DateTime();
                    DateTime dtReportingEndTime = new DateTime();

                    NetworkHealthInfo objNetworkHealthInfo = new NetworkHealthInfo();
                    
                    objNetworkHealthInfo.DeviceID = piuintDevID;
                    byte bytStartIndex = (byte)EnumVariousSizeAttrib.DSP_SZ_HEADER_GAS_SDU + (byte)EnumVariousSizeAttrib.DSP_SZ_COMMON_HEADER;
                    Utility.GetNTPTimeStamp(pibytarrHealthPacketSDUData, bytStartIndex, out dtTimestamp);
                    objNetworkHealthInfo.DeviceTimeStamp = dtTimestamp;
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;
                    // Layout: device timestamp, protocol-version byte, one byte skipped without
                    // reading, then a two-byte sequence number read in host byte order.
                    objNetworkHealthInfo.ProtocolVersion = pibytarrHealthPacketSDUData[bytStartIndex];
                    bytStartIndex++;
                    bytStartIndex++;
                    objNetworkHealthInfo.SequenceNumber = BitConverter.ToUInt16(pibytarrHealthPacketSDUData, bytStartIndex);
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_SEQ_NUM;
                    // Two timestamps bound the reporting period; after them come the counters,
                    // each read as a single byte and stepped over by its own size constant.
                    Utility.GetNTPTimeStamp(pibytarrHealthPacketSDUData, bytStartIndex, out dtReportingStartTime);
                    objNetworkHealthInfo.DeviceReportingStartTime = dtReportingStartTime;
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;
                    Utility.GetNTPTimeStamp(pibytarrHealthPacketSDUData, bytStartIndex, out dtReportingEndTime);
                    objNetworkHealthInfo.DeviceReportingEndTime = dtReportingEndTime;
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;
                    objNetworkHealthInfo.AttemptedAssociations = pibytarrHealthPacketSDUData[bytStartIndex];
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_ASSOCIATION_ATTEMPTS;
                    objNetworkHealthInfo.FailedAssociations = pibytarrHealthPacketSDUData[bytStartIndex];
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_ASSOCIATION_FAILURES;
                    objNetworkHealthInfo.AttemptedAuthentications = pibytarrHealthPacketSDUData[bytStartIndex];
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_AUTHENTICATION_ATTEMPTS;
                    objNetworkHealthInfo.FailedAuthentications = pibytarrHealthPacketSDUData[bytStartIndex];
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_AUTHENTICATION_FAILURES;
                    objNetworkHealthInfo.DHCPAttempts = pibytarrHealthPacketSDUData[bytStartIndex];
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DHCP_ATTEMPTS;
                    objNetworkHealthInfo.DHCPFailures = pibytarrHealthPacketSDUData[bytStartIndex];
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DHCP_FAILURES;
                    objNetworkHealthInfo.StaleMsgsToTransfer = pibytarrHealthPacketSDUData[bytStartIndex];
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_STALE_MSG_TRANSFER;
                    objNetworkHealthInfo.MessagesSentToLM = pibytarrHealthPacketSDUData[bytStartIndex];
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_SENT_TO_LM;
                    objNetworkHealthInfo.AcksReceivedFromLM = pibytarrHealthPacketSDUData[bytStartIndex];
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_ACK_RECEIVED_FROM_LM;
                    objNetworkHealthInfo.LMTimeStamp = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

                    ApplicationLogger.Instance.LogDEBUGInformation("========================== Health Packet Begin ==============================");

                    ApplicationLogger.Instance.LogDEBUGInformation("Message Type : Device Health packet");
                    ApplicationLogger.Instance.LogDEBUGInformation("Device ID : " + piuintDevID.ToString("X"));
                    ApplicationLogger.Instance.LogDEBUGInformation("Device TimeStamp : " + objNetworkHealthInfo.DeviceTimeStamp.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("Device Reporting Start Time : " + objNetworkHealthInfo.DeviceReportingStartTime.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("Device Reporting End Time : " + objNetworkHealthInfo.DeviceReportingEndTime.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("LM TimeStamp : " + DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified).ToString());

                    ApplicationLogger.Instance.LogDEBUGInformation("Protocol Version : " + objNetworkHealthInfo.ProtocolVersion.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("Seq Num : " + objNetworkHealthInfo.SequenceNumber.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("Attempted Associations : " + objNetworkHealthInfo.AttemptedAssociations.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("Failed Associations : " + objNetworkHealthInfo.FailedAssociations.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("Attempted Authentications : " + objNetworkHealthInfo.AttemptedAuthentications.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("Failed Authentications : " + objNetworkHealthInfo.FailedAuthentications.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("DHCP Attempts : " + objNetworkHealthInfo.DHCPAttempts.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("DHCP Failures : " + objNetworkHealthInfo.DHCPFailures.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("Stale Msgs to transfer : " + objNetworkHealthInfo.StaleMsgsToTransfer.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("Messages Sent to LM: " + objNetworkHealthInfo.MessagesSentToLM.ToString());
                    ApplicationLogger.Instance.LogDEBUGInformation("Acks Received from LM: " + objNetworkHealthInfo.AcksReceivedFromLM.ToString());

                    ApplicationLogger.Instance.LogDEBUGInformation("========================== Health Packet End ==============================");
                }
            }
            catch (Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName: LogHealthPacket()", objEx);
            }
        }

        /// <summary>
        /// Applies a real-time status packet to the cached device. It decodes alarm, fault and mode
        /// bits, per-sensor flags and up to six gas readings, updates the status summary, and
        /// returns a DeviceRealTimeStateChange message holding the live cache entry. It needs the
        /// exact DSP_DEV_RT_SIZE length and a cached device, otherwise it returns DEVICE_RTSI_ERROR
        /// with a null message.
        /// </summary>
        private uint DeviceRealTimeStatus(byte[] pibytarrRealTime, UInt64 piuintDeviceID, out DeviceMessage objDeviceMessage)
        {
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_RTSI_ERROR;
            objDeviceMessage = null;
            try
            {
                if (pibytarrRealTime.Length == ((UInt32)EnumVariousSizeAttrib.DSP_DEV_RT_SIZE) &&                    
                    Builder.DeviceCache != null && Builder.DeviceCache.ContainsKey(piuintDeviceID))
                {
                    GasConcListLog objGasConcListLog = new GasConcListLog();
                    objGasConcListLog.GasConcLogList = new List<GasConcLog>();
                    
                    DateTime dtTimeStamp = new DateTime();
                    Int32[] bytDeviceStatus = new Int32[1];
                    bool isFound = false;
                    Int32[] bytSensorStatus = new Int32[1];
                
                    DeviceCache objDevCache = (DeviceCache)Builder.DeviceCache[piuintDeviceID];
                    objDevCache.LastTimeStamp = (UInt64)DateTime.UtcNow.Ticks;
                    // Unlike the connection and event packets, only the main and protocol version
                    // fields are skipped here; no bilingual-support byte precedes the status word.
                    byte bytStartIndex = (byte)EnumVariousSizeAttrib.DSP_SZ_HEADER_GAS_SDU + (byte)EnumVariousSizeAttrib.DSP_SZ_COMMON_HEADER;
                    Utility.GetNTPTimeStamp(pibytarrRealTime, bytStartIndex, out dtTimeStamp);
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_MAIN_VER;
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_PROTOCOL_VER;
                    objDevCache.IsHistoricalData = true;
                    objDevCache.DataTimeThisPacket = dtTimeStamp;
                    objDevCache.IsValidDataTime = true;
                    string strLog;

                    // Packets stamped more than an hour before or after server time are marked
                    // invalid but still fully processed. With the server at 12:00, data stamped
                    // 10:30 or 13:30 gets IsValidDataTime false.
                    if (objDevCache.DataTimeThisPacket < DateTime.Now - TimeSpan.FromHours(1))
                    {
                        strLog = string.Format("Discard Data: The time [{0}] of this device real-time data is smaller than one hour before current server time [{1}].", objDevCache.DataTimeThisPacket, DateTime.Now);
                        ApplicationLogger.Instance.LogINFOString(strLog);
                        objDevCache.IsValidDataTime = false;
                    }
                    if (objDevCache.DataTimeThisPacket > DateTime.Now + TimeSpan.FromHours(1))
                    {
                        strLog = string.Format("Invalid Time Data: The time [{0}] of this device real-time data is greater than 1 hour after current server time [{1}].", objDevCache.DataTimeThisPacket, DateTime.Now);
                        ApplicationLogger.Instance.LogINFOString(strLog);
                        objDevCache.IsValidDataTime = false;
                    }
                    // Data stamped earlier than the newest accepted realtime timestamp is
                    // historical. An equal timestamp counts as current. Historical data still
                    // updates status and readings below; it just does not advance
                    // GasRTSDULatestTimeStamp.
                    if (DateTime.Compare(dtTimeStamp, objDevCache.GasRTSDULatestTimeStamp) >= 0)
                    {
                        objDevCache.IsHistoricalData = false;
                    }
                    else
                    {
                        strLog = string.Format("Invalid Time Data: It is a historical data [{0}].", dtTimeStamp);
                        ApplicationLogger.Instance.LogINFOString(strLog);
                        objDevCache.IsHistoricalData = true;
                    }

                    // When a configuration is known, the sensor list is rebuilt from it on every
                    // packet. The list then holds the same GasInfoConfig objects as
                    // Builder.DeviceConfigCache, so the concentrations and states written below
                    // also show on the cached configuration.
                    if (Builder.DeviceConfigCache.ContainsKey(piuintDeviceID))
                    {
                        DeviceConfig objDevConfig = (DeviceConfig)Builder.DeviceConfigCache[piuintDeviceID];
                        objDevCache.GasInfoConfigList.Clear();
                        for (int ii = 0; ii < objDevConfig.SensorConfigList.Count; ii++)
                        {
                            objDevCache.GasInfoConfigList.Add(objDevConfig.SensorConfigList[ii].GasInfo);
                        }
                        objDevCache.DeviceRealTimeInfo.OperatorID = objDevConfig.IXOperatorID;
                        objDevCache.SensorEnabled = objDevConfig.SensorsLocation;
                    }

                    // Only current data moves the latest-timestamp forward, so an older packet
                    // arriving late cannot pull it back.
                    if (!objDevCache.IsHistoricalData)
                    {
                        objDevCache.GasRTSDULatestTimeStamp = dtTimeStamp;
                    }

                    // Device status word: a 32-bit value read in host byte order. In a BitArray
                    // built from an int array, index 0 is the least significant bit.
                    bytDeviceStatus[0] = BitConverter.ToInt32(pibytarrRealTime, bytStartIndex );
                    System.Collections.BitArray objBitArray = new System.Collections.BitArray(bytDeviceStatus);
                    isFound = true;
                    byte index = 0;
                    EnumDeviceStatus enmDevStatus = EnumDeviceStatus.Unknown;
                    EnumAlarmType enmAlarmType  = EnumAlarmType.UnSpecified;
                    EnumDeviceStatus enmPrevStatus = objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus;
                    // The status before this packet is kept so the summary counters can move the
                    // device from its old bucket to its new one.
                    objDevCache.DeviceRealTimeInfo.PreviousState = objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus;

                    try
                    {
                        //Update defaults/clear older state
                        try
                        {
                            // Sensor states are rebuilt from scratch on each packet. With an empty
                            // list the bound is -1, so the loop does not run.
                            for (byte iDefStateIdx = 0; iDefStateIdx <= (objDevCache.GasInfoConfigList.Count - 1); iDefStateIdx++)
                            {
                                objDevCache.GasInfoConfigList[iDefStateIdx].SensorStates = String.Empty;
                            }
                        }
                        catch (Exception objEx)
                        {
                            ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus() - Clearing states for sensor.", objEx);
                        }

                        // Bits 0 to 23 are four groups of six sensor positions: group g, sensor s
                        // is bit 6*(g-1)+s, so group 3, sensor 2 is bit 14. Groups 1 and 2 map to
                        // alarm types by value, group 3 to TWA and group 4 to STEL.
                        for (byte iGasId = 1; iGasId <= 4; iGasId++)
                        {
                            byte bytGasCount = 0;// index of the sensor state array as input by FIA module

                            for (byte ii = 0; ii <= 5; ii++)
                            {
                                // Any set alarm bit makes the device status Alarm, even at a
                                // position whose sensor is not enabled in SensorEnabled.
                                if (objBitArray[index] == true)
                                {
                                    enmDevStatus = EnumDeviceStatus.Alarm;
                                }

                                #region Alarm_State
                                // bytGasCount counts only enabled positions, so the list index is
                                // compacted. With sensors 0 and 2 enabled, position 2 writes to
                                // GasInfoConfigList[1].
                                if (Utility.IsBitSet(objDevCache.SensorEnabled, ii))
                                {
                                    //Process alarm states. Construct the state list of a sensor
                                    if (objBitArray[index] == true)
                                    {
                                        enmDevStatus = EnumDeviceStatus.Alarm;

                                        if (iGasId == 3)
                                        {
                                            enmAlarmType = EnumAlarmType.TWA;
                                        }
                                        else if (iGasId == 4)
                                        {
                                            enmAlarmType = EnumAlarmType.STEL;
                                        }
                                        else
                                        {
                                            enmAlarmType = (EnumAlarmType)iGasId;
                                        }

                                        try
                                        {
                                            // States build up as a comma-led list: alarm bits in
                                            // groups 1 and 2 for one sensor give ",1,2". A sensor
                                            // whose list entry is missing throws here, and that
                                            // one state is skipped.
                                            objDevCache.GasInfoConfigList[bytGasCount].SensorStates = objDevCache.GasInfoConfigList[bytGasCount].SensorStates + "," + ((Int32)enmAlarmType).ToString();
                                        }
                                        catch (Exception objEx)
                                        {
                                            ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus()", objEx);
                                        }
                                    }

                                    bytGasCount++;
                                }
                                #endregion Alarm_State

                                index++;
                            }
                        }

                        //Process Fault from the sensors
                        if (enmDevStatus != EnumDeviceStatus.Alarm)
                        {
                            if (objBitArray[index] == true)
                            {
                                if (objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus != EnumDeviceStatus.Fault)
                                {
                                    objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus = EnumDeviceStatus.Fault;
                                }
                            }
                            else
                            {
                                if (objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus != EnumDeviceStatus.Normal)
                                {
                                    objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus = EnumDeviceStatus.Normal;
                                }
                            }
                        }
                        else
                        {
                            if (objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus != EnumDeviceStatus.Alarm) 
                            {
                                objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus = EnumDeviceStatus.Alarm;
                            }
                        }

                        objDevCache.DeviceRealTimeInfo.Fault = objBitArray[index];

                        index++;

                        // Bit 25 is calibration mode and bit 26 is bump-test mode; both are copied
                        // as they are and do not change the status.
                        objDevCache.DeviceRealTimeInfo.CalibrationMode = objBitArray[index];

                        index++;

                        objDevCache.DeviceRealTimeInfo.BumpTestMode = objBitArray[index];

                        index++;

                        objDevCache.DeviceRealTimeInfo.HeatStress = false;
                        objDevCache.DeviceRealTimeInfo.PanicAlarm = false;
                        objDevCache.DeviceRealTimeInfo.ManDownAlarm = false;
                        objDevCache.DeviceRealTimeInfo.IsDeviceInMaintenance = false;

                        // Bits 27 to 30 are heat stress, maintenance, panic and man-down. Any one
                        // of them sets its flag and forces the status to Alarm, even over a Fault
                        // decided above.
                        if (objBitArray[index] == true || objBitArray[index+1] == true
                            || objBitArray[index+2]==true || objBitArray[index+3]==true)
                        {                        
                            if (objBitArray[index] == true)
                            {
                                objDevCache.DeviceRealTimeInfo.HeatStress = true;
                            }
                            if (objBitArray[index + 1] == true)
                            {
                                objDevCache.DeviceRealTimeInfo.IsDeviceInMaintenance = true;
                            }
                            if (objBitArray[index + 2] == true)
                            {
                                objDevCache.DeviceRealTimeInfo.PanicAlarm = true;
                            }
                            if (objBitArray[index + 3] == true)
                            {
                                objDevCache.DeviceRealTimeInfo.ManDownAlarm = true;
                            }
                            if (objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus != EnumDeviceStatus.Alarm)
                            {
                                objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus = EnumDeviceStatus.Alarm;
                            }
                        }
                        else
                        {
                            objDevCache.DeviceRealTimeInfo.HeatStress = false;
                            objDevCache.DeviceRealTimeInfo.IsDeviceInMaintenance = false;
                            objDevCache.DeviceRealTimeInfo.PanicAlarm = false;
                            objDevCache.DeviceRealTimeInfo.ManDownAlarm = false;
                        }

                        // The sensor status word is a second 32-bit value right after the device
                        // status word. The four blocks below each read six bits of it, starting at
                        // their own ParserInclude bit position.
                        bytSensorStatus[0] = BitConverter.ToInt32(pibytarrRealTime, (bytStartIndex + ParserInclude.BYT_RTIME_STATUS_LEN));

                        #region BumpTestOverDue
                        try
                        {
                            byte bytConfigSnsrCnt = 0;
                            // Same compaction as the alarm groups: one bit per position 0 to 5,
                            // applied only to enabled sensors and to the list entry at that
                            // sensor's compacted index. Each enabled sensor's flag is cleared
                            // first, so a cleared bit resets it. If there are fewer list entries
                            // than enabled bits, the block stops at the first missing entry and
                            // logs it.
                            byte bytSnsrCnt = ParserInclude.INT_RT_BumpTest_OVERDUE_BIT_START;
                            System.Collections.BitArray objBitArrayBTOD = new System.Collections.BitArray(bytSensorStatus);

                            //Getting available sensors from the configuration is tried. If not available default of 6 max sensors are used.
                            for (byte iIdx = 0; iIdx <= 5; iIdx++)
                            {
                                if (Utility.IsBitSet(objDevCache.SensorEnabled, iIdx))
                                {
                                    objDevCache.GasInfoConfigList[bytConfigSnsrCnt].BumpTestOverDue = false;
                                    if (objBitArrayBTOD[bytSnsrCnt] == true)
                                    {
                                        try
                                        {
                                            objDevCache.GasInfoConfigList[bytConfigSnsrCnt].BumpTestOverDue = true;                                        
                                        }
                                        catch (Exception ex)
                                        {
                                            ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus() Sensor BumpTestOverDue", ex);
                                        }
                                    }
                                    bytConfigSnsrCnt++;
                                }
                                bytSnsrCnt++;
                            }
                        }
                        catch (Exception ex)
                        {
                            ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus() Sensor BumpTestOverDue", ex);
                        }
                        #endregion BumpTestOverDue

                        #region CalibrationOverDue
                        try
                        {
                            byte bytConfigSnsrCnt = 0;
                            // Calibration-overdue bits, same position-to-sensor mapping as the
                            // bump-test block.
                            byte bytSnsrCnt = ParserInclude.INT_RT_CALIBRATION_OVERDUE_BIT_START;
                            System.Collections.BitArray objBitArrayCOD = new System.Collections.BitArray(bytSensorStatus);

                            //Getting available sensors from the configuration is tried. If not available default of 6 max sensors are used.
                            for (byte iIdx = 0; iIdx <= 5; iIdx++)
                            {
                                if (Utility.IsBitSet(objDevCache.SensorEnabled, iIdx))
                                {
                                    objDevCache.GasInfoConfigList[bytConfigSnsrCnt].CalibrationOverDue = false;
                                    if (objBitArrayCOD[bytSnsrCnt] == true)
                                    {
                                        try
                                        {
                                            objDevCache.GasInfoConfigList[bytConfigSnsrCnt].CalibrationOverDue = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus() Sensor CalibrationOverDue", ex);
                                        }
                                    }
                                    bytConfigSnsrCnt++;
                                }
                                bytSnsrCnt++;
                            }
                        }
                        catch (Exception ex)
                        {
                            ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus() Sensor CalibrationOverDue", ex);
                        }
                        #endregion CalibrationOverDue

                        #region IsFault
                        try
                        {
                            byte bytConfigSnsrCnt = 0;
                            // Per-sensor fault bits, same mapping; these do not change the
                            // device-level status.
                            byte bytSnsrCnt = ParserInclude.INT_RT_FAULT_BIT_START;
                            System.Collections.BitArray objBitArrayFault = new System.Collections.BitArray(bytSensorStatus);

                            //Getting available sensors from the configuration is tried. If not available default of 6 max sensors are used.
                            for (byte iIdx = 0; iIdx <= 5; iIdx++)
                            {
                                if (Utility.IsBitSet(objDevCache.SensorEnabled, iIdx))
                                {
                                    objDevCache.GasInfoConfigList[bytConfigSnsrCnt].IsFault = false;
                                    if (objBitArrayFault[bytSnsrCnt] == true)
                                    {
                                        try
                                        {
                                            objDevCache.GasInfoConfigList[bytConfigSnsrCnt].IsFault = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus()", ex);
                                        }
                                    }
                                    bytConfigSnsrCnt++;
                                }
                                bytSnsrCnt++;
                            }
                        }
                        catch (Exception ex)
                        {
                            ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus()" , ex);
                        }
                        #endregion IsFault

                        #region IsStandBy
                        try
                        {
                            byte bytConfigSnsrCnt = 0;
                            // Per-sensor standby bits, same mapping.
                            byte bytSnsrCnt = ParserInclude.INT_RT_STAND_BY_BIT_START;
                            System.Collections.BitArray objBitArrayStandby = new System.Collections.BitArray(bytSensorStatus);

                            //Getting available sensors from the configuration is tried. If not available default of 6 max sensors are used.
                            for (byte iIdx = 0; iIdx <= 5; iIdx++)
                            {
                                if (Utility.IsBitSet(objDevCache.SensorEnabled, iIdx))
                                {
                                    objDevCache.GasInfoConfigList[bytConfigSnsrCnt].IsStandBy = false;
                                    if (objBitArrayStandby[bytSnsrCnt] == true)
                                    {
                                        try
                                        {
                                            objDevCache.GasInfoConfigList[bytConfigSnsrCnt].IsStandBy = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus()", ex);
                                        }
                                    }
                                    bytConfigSnsrCnt++;
                                }
                                bytSnsrCnt++;
                            }
                        }
                        catch (Exception ex)
                        {                        
                            ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus()" , ex);
                        }
                        #endregion IsStandBy

                        // The summary update uses the status captured before the bits were
                        // applied, so a device going from Normal to Alarm moves one count across.
                        // A failure anywhere in the status block skips this update and the parser
                        // goes on to the readings.
                        LogGasDetails(ParserInclude.STR_DEVICE_RTSI_DETAILS, bytDeviceStatus , bytSensorStatus[0] , objDevCache.DeviceRealTimeInfo);                                       
                        Utility.UpdateDevicesSummary(enmPrevStatus, objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus);
                    }
                    catch (Exception objEx)
                    {
                        ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus() - while Checking for State change.", objEx);
                    }

                    #region DeviceRealTimeStatus

                    //Skip Device Status
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_STATUS_INDICATOR; 

                    //Skip Sensor Status
                    bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_SENS_STATUS_INDICATOR;

                    objGasConcListLog.DeviceID = objDevCache.DeviceRealTimeInfo.DeviceID; 
                    objGasConcListLog.DeviceTimeStamp = dtTimeStamp;
                    objGasConcListLog.LMTimeStamp = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

                    Dictionary<int, bool> dicFoundSensor = new Dictionary<int, bool>();

                    // Six reading slots follow, each a gas-ID byte and a concentration float in
                    // host byte order, unlike the reversed location floats. Slots whose ID is
                    // GAS_NOT_USED are skipped, but the offset still moves past them.
                    for (byte bytSenIdx = 0; bytSenIdx <= 5; bytSenIdx++)
                    {
                        if (pibytarrRealTime[bytStartIndex] != (byte)EnumGasId.GAS_NOT_USED)
                        {
                            GasConcLog objGasConcLog = new GasConcLog();
                            objGasConcLog.GasID = pibytarrRealTime[bytStartIndex];
                            objGasConcLog.GasConc = BitConverter.ToSingle(pibytarrRealTime, (bytStartIndex + 1));
                            objGasConcListLog.GasConcLogList.Add(objGasConcLog);

                            if (isFound)
                            {
                                for (byte ii = 0; ii <= (objDevCache.GasInfoConfigList.Count - 1); ii++)
                                {
                                    // Each reading goes to the first sensor entry with the same
                                    // gas ID that has not been filled yet, so two sensors of one
                                    // gas get the first and second readings in order.
                                    if ((objDevCache.GasInfoConfigList[ii].GasID == objGasConcLog.GasID) && !dicFoundSensor.ContainsKey(ii))
                                    {
                                        objDevCache.GasInfoConfigList[ii].GasConc = objGasConcLog.GasConc;
                                        dicFoundSensor[ii] = true;
                                        break;
                                    }
                                }
                            }
                        }

                        //Increment To Gas Conc Field
                        bytStartIndex++;
                        bytStartIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_CONC;
                    }

                    LogGasDetails(ParserInclude.STR_DEVICE_RTSI, objGasConcListLog, 0, null);
                    #endregion DeviceRealTimeStatus

                    // Counts packets per device and logs one line with the serial number and the
                    // packet time, only once a configuration is known.
                    if (Builder.DeviceConfigCache.ContainsKey(piuintDeviceID))
                    {
                        DeviceConfig objDevConfig = (DeviceConfig)Builder.DeviceConfigCache[piuintDeviceID];
                        objDevCache = (DeviceCache)Builder.DeviceCache[piuintDeviceID];
                        objDevCache.DataPacketCount++;
                        strLog = string.Format("{0} - Packets: {1}, Current Packet Time: {2}", objDevConfig.DeviceSN, objDevCache.DataPacketCount, objDevCache.DataTimeThisPacket.ToString("yyyy-MM-dd HH:mm:ss"));
                        ApplicationLogger.Instance.LogINFOString(strLog);
                    }

                    objDeviceMessage = new DeviceMessage();
                    objDeviceMessage.MessageType = EnumMessage.DeviceRealTimeStateChange;                
                    // The message holds the live cache entry; it is cloned when
                    // AddDeviceMessageToQueue queues it.
                    objDeviceMessage.Message = objDevCache;
                    uiRetVal = (uint)EnumRetStatus.NO_ERROR;

                    // Until a configuration update supplies the serial number, every realtime
                    // packet asks the device for its configuration again.
                    if(objDevCache.DeviceRealTimeInfo.DeviceSN == null)
                    {
                        SendDeviceConfigRequest(objDevCache.DeviceRealTimeInfo.DeviceID);
                    }
                }
            }
            catch (Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName:DeviceRealTimeStatus()", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }

            return uiRetVal;
        }

        /// <summary>
        /// Handles an ESOS packet for a cached device. A packet not older than the device's latest
        /// realtime timestamp sets panic or man-down, forces Alarm, updates the summary, stores the
        /// sequence number and advances both the ESOS and realtime timestamps. An older packet only
        /// refreshes the activity time. It returns NO_ERROR for any cached device, produces no
        /// DeviceMessage, and rejects packets of the wrong size with DEVICE_ESOS_ERROR.
        /// </summary>
        private uint ProcessESOSMessage(byte[] pibytarrESOS, UInt64 piuintDeviceID)
        {          
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_ESOS_ERROR;
            try
            {
                if (pibytarrESOS.Length == ((UInt32)EnumVariousSizeAttrib.DSP_DEV_ESOS_SIZE))
                {
                    ChatMessage objChatMessage = new ChatMessage();                    
                    DateTime dtTimeStamp = new DateTime();
              
                    byte bytBuzzerControl = 0;

                    byte bytI = (byte)EnumVariousSizeAttrib.DSP_SZ_HEADER_GAS_SDU + (byte)EnumVariousSizeAttrib.DSP_SZ_COMMON_HEADER;
                    Utility.GetNTPTimeStamp(pibytarrESOS, bytI, out dtTimeStamp);
                    bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;

                    // Only the main version field is skipped here; the two-byte sequence number
                    // comes right after it, followed by the buzzer-control byte.
                    bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_MAIN_VER;
                    objChatMessage.TimeStamp = dtTimeStamp;
                    objChatMessage.SequenceNo = BitConverter.ToUInt16(pibytarrESOS, bytI);
                    bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_SEQ_NUM;
                    bytBuzzerControl = pibytarrESOS[bytI];
                    bytI += (byte) EnumVariousSizeAttrib.DSP_SZ_ESOS_BUZZER_CONTROL;

                    if (Builder.EventResourceMng != null)
                    {
                        try
                        {
                            // The text is the fixed key "ESOS_1", set only when an event resource
                            // manager exists; otherwise MsgText stays unset.
                            objChatMessage.MsgText = "ESOS_1";
                        }
                        catch (Exception objEx)
                        {                            
                            ApplicationLogger.Instance.LogFATALException("FunName: ProcessESOSMessage()", objEx);
                        }
                    }

                    objChatMessage.DeviceID = piuintDeviceID;
                    objChatMessage.MsgType = EnumMessageType.Message;
                    objChatMessage.MsgID = EnumGasMessageType.DeviceESOSMessage;
                    // The buzzer-control byte becomes the panic type by value; only the
                    // user-initiated and man-down values set a flag below.
                    objChatMessage.ESOSPanicType = (EnumSOSPanicType)bytBuzzerControl;

                    //Update the device cache entry if it exists
                    if (Builder.DeviceCache != null && Builder.DeviceCache.ContainsKey(piuintDeviceID))
                    {
                        DeviceCache objDevCache = (DeviceCache)Builder.DeviceCache[piuintDeviceID];
                        if (objDevCache != null)
                        {
                            objChatMessage.DeviceSN = objDevCache.DeviceRealTimeInfo.DeviceSN;
                            objChatMessage.OperatorID = objDevCache.DeviceRealTimeInfo.OperatorID;
                            objDevCache.LastTimeStamp = (UInt64)DateTime.UtcNow.Ticks;

                            // Moving GasRTSDULatestTimeStamp forward here makes any realtime
                            // packet stamped before this ESOS count as historical afterwards.
                            // DevESOSLatestTimeStamp is one of the four times an exit must not
                            // predate.
                            if (DateTime.Compare(dtTimeStamp, objDevCache.GasRTSDULatestTimeStamp) >= 0)
                            {
                                objDevCache.DevESOSLatestTimeStamp = dtTimeStamp;
                                objDevCache.GasRTSDULatestTimeStamp = dtTimeStamp;

                                if (objChatMessage.ESOSPanicType == EnumSOSPanicType.PanicUserInitiated)
                                {
                                    objDevCache.DeviceRealTimeInfo.PanicAlarm = true;
                                }
                                else if (objChatMessage.ESOSPanicType == EnumSOSPanicType.PanicManDownCondition)
                                {
                                    objDevCache.DeviceRealTimeInfo.ManDownAlarm = true;
                                }
                                //Update_Device_State_Summary
                                EnumDeviceStatus enmPrevStatus = objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus;
                                // An accepted ESOS always puts the device in Alarm, whatever the
                                // panic type; the summary moves one count from the old status.
                                objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus = EnumDeviceStatus.Alarm;
                                Utility.UpdateDevicesSummary(enmPrevStatus, objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus);

                                objDevCache.LatestESOSSequenceNum = objChatMessage.SequenceNo;
                                objChatMessage.X = objDevCache.DeviceRealTimeInfo.X;
                                objChatMessage.Y = objDevCache.DeviceRealTimeInfo.Y;
                                objChatMessage.Z = objDevCache.DeviceRealTimeInfo.Z;                               
                                objChatMessage.DeviceType = objDevCache.DeviceRealTimeInfo.DevType;
                                objChatMessage.IsFault = objDevCache.DeviceRealTimeInfo.Fault;
                            }
                            uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                        }
                    }                    
                    // Logged as device text whether or not the device was cached or the packet was
                    // current.
                    LogGasDetails(ParserInclude.STR_DEVICE_TEXT, objChatMessage, 0, null);
                }
            }
            catch(Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName: ProcessESOSMessage()", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Turns a device text packet into a DeviceChatMessage. The language byte follows the
        /// version fields, and the text follows it as UTF-16 little-endian with trailing NULs
        /// trimmed. Any packet at least DSP_DEV_TEXT_MAX_SIZE long returns NO_ERROR and a message,
        /// also for a device that is not cached; shorter ones give DEVICE_CHAT_ERROR and a null
        /// message.
        /// </summary>
        private uint ProcessDeviceTextMessage(byte[] pibytarrDeviceMsg, ulong piuintDeviceID, out DeviceMessage objDeviceMessage)
        {            
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_CHAT_ERROR;
            objDeviceMessage = null;

            try
            {
                if (pibytarrDeviceMsg.Length >= ((UInt32)EnumVariousSizeAttrib.DSP_DEV_TEXT_MAX_SIZE))
                {
                    ChatMessage objChatMessage = new ChatMessage();
                    DateTime dtTimeStamp = new DateTime();
                    objChatMessage.DeviceID = piuintDeviceID;

                    byte bytI = (byte)EnumVariousSizeAttrib.DSP_SZ_HEADER_GAS_SDU + (byte)EnumVariousSizeAttrib.DSP_SZ_COMMON_HEADER;
                    Utility.GetNTPTimeStamp(pibytarrDeviceMsg, bytI, out dtTimeStamp);
                    bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;
                    bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_MAIN_VER;
                    bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_PROTOCOL_VER;
                    bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_BILINGUAL_SUPPORT;
                    
                    objChatMessage.TimeStamp = dtTimeStamp;
                    objChatMessage.LanguageID = pibytarrDeviceMsg[bytI];
                    bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_LANG_CODE;                    

                    if (pibytarrDeviceMsg.Length > bytI)
                    {
                        // The byte count is the array length minus DSP_SZ_TEXT_NON_TXT_SZ: 10 text
                        // bytes give 5 UTF-16 characters. If the start offset plus that count runs
                        // past the end, GetString throws and the catch returns UNKNOWN_ERROR.
                        objChatMessage.MsgText = (Encoding.Unicode.GetString(pibytarrDeviceMsg, bytI, (pibytarrDeviceMsg.Length - (int)EnumVariousSizeAttrib.DSP_SZ_TEXT_NON_TXT_SZ))).Trim('\0');
                    }

                    objChatMessage.MsgType = EnumMessageType.Message;
                    objChatMessage.MsgID = EnumGasMessageType.DeviceTextMessage;
                    objChatMessage.TextDirection = EnumTextMessageDirection.DeviceToLM;

                    //Fill in the device details if the device is known
                    if (Builder.DeviceCache != null && Builder.DeviceCache.ContainsKey(piuintDeviceID))
                    {
                        // Device type and X and Y position come from the cache when it holds the
                        // device; otherwise they keep their defaults.
                        DeviceCache objDevCache = (DeviceCache)Builder.DeviceCache[piuintDeviceID];
                        if (objDevCache != null)
                        {
                            objDevCache.LastTimeStamp = (UInt64)DateTime.UtcNow.Ticks;
                            objChatMessage.DeviceType = objDevCache.DeviceRealTimeInfo.DevType;
                            objChatMessage.X = objDevCache.DeviceRealTimeInfo.X;
                            objChatMessage.Y = objDevCache.DeviceRealTimeInfo.Y;
                        }
                    }
                    uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                    
                    objDeviceMessage = new DeviceMessage();
                    objDeviceMessage.MessageType = EnumMessage.DeviceChatMessage;
                    objDeviceMessage.Message = objChatMessage;                    

                    LogGasDetails(ParserInclude.STR_DEVICE_TEXT, objChatMessage, 0, null);
                }
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName: ProcessDeviceTextMessage()" , objEx);                
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Appends one line for a message from a device to a per-device text file in the directory
        /// of the running assembly, named by the device ID in hex (device 0x1A2B writes
        /// "1A2B.log"). The file is opened and closed on every call. It returns NO_ERROR after
        /// writing, DEVICE_NEW_MSG_LOG_ERROR for a null message, and UNKNOWN_ERROR if the write
        /// throws.
        /// </summary>
        public uint LogNewDeviceMessage(ChatMessage piobjChatMessage)
        {
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_NEW_MSG_LOG_ERROR;
            try
            {
                if (piobjChatMessage != null)
                {
                    string strAppExecPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    //Write the device chat text to a file by device ID
                    string strDevIDLogFile = strAppExecPath + @"\" + piobjChatMessage.DeviceID.ToString("X") + ".log";
                    // The true argument opens the file for appending, creating it if needed;
                    // device and operator messages for one device share this file.
                    System.IO.StreamWriter writer = new System.IO.StreamWriter(strDevIDLogFile, true);

                    writer.WriteLine("Device Operator ID: " + piobjChatMessage.OperatorID + " Device TimeStamp [" +
                                     piobjChatMessage.TimeStamp + "]:  LM TimeStamp [" + DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified) +
                                      "] : " + piobjChatMessage.MsgText);
                    writer.Close();
                    writer.Dispose();
                    uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                }
            }
            catch(Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName:LogNewDeviceMessage()", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Same per-device file as LogNewDeviceMessage, with a line that also names the station and
        /// operator user. ProcessNewLMMessage calls it for every message that passes validation.
        /// </summary>
        public uint LogNewLMMessage(ChatMessage piobjChatMessage)
        {
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_LM_MSG_LOG_ERROR;
            try
            {
                if (piobjChatMessage != null)
                {
                    string strAppExecPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    //Write the LM Chat text to a file by device ID
                    string strDevIDLogFile = strAppExecPath + @"\" + piobjChatMessage.DeviceID.ToString("X") + ".log";
                    System.IO.StreamWriter writer = new System.IO.StreamWriter(strDevIDLogFile, true);

                    writer.WriteLine("LM Station Name: " + piobjChatMessage.LMStationName + " LM Operator: " + piobjChatMessage.LMUserID +
                                     " Device Operator ID: " + piobjChatMessage.OperatorID + " LM Time Stamp: [" + piobjChatMessage.TimeStamp +
                                     "]: " + piobjChatMessage.MsgText);
                    writer.Close();
                    writer.Dispose();
                    uiRetVal = (uint)EnumRetStatus.NO_ERROR;                    
                }
            }
            catch (Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName:LogNewLMMessage()", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Writes one line per message, opening and closing each device's file separately. The
        /// status becomes NO_ERROR after the first write. An exception part-way through stops the
        /// remaining messages and returns UNKNOWN_ERROR, though earlier lines are already in their
        /// files. A null or empty list returns DEVICE_LM_MSG_LOG_ERROR.
        /// </summary>
        public uint LogNewLMMessages(List<ChatMessage> piobjLstChatMessage)
        {
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_LM_MSG_LOG_ERROR;
            try
            {
                if (piobjLstChatMessage != null && piobjLstChatMessage.Count > 0)
                {
                    string strAppExecPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    for (Int32 i = 0; i < piobjLstChatMessage.Count; i++)
                    {
                        //Write the LM Chat text to a file by device ID
                        string strDevIDLogFile = strAppExecPath + @"\" + piobjLstChatMessage[i].DeviceID.ToString("X") + ".log";
                        System.IO.StreamWriter writer = new System.IO.StreamWriter(strDevIDLogFile, true);

                        writer.WriteLine("LM Station Name:" + piobjLstChatMessage[i].LMStationName + " Device Operator ID: " + piobjLstChatMessage[i].OperatorID
                                        + " [" + piobjLstChatMessage[i].TimeStamp + "]: " + piobjLstChatMessage[i].MsgText);
                        writer.Close();
                        writer.Dispose();
                        uiRetVal = (uint)EnumRetStatus.NO_ERROR;                        
                    }
                }
            }
            catch (Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName:ProcessNewLMMessage()", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Sends one operator message to a device. The text must be non-empty and at most
        /// MAX_LM_TEXT_SZ characters. ESOS acknowledgements reuse the message's own sequence number
        /// and device ID; normal text gets a fresh sequence number and a device ID looked up from
        /// DeviceSN. Any message passing validation is written to the device's log file, sent or
        /// not. Only a completed send returns NO_ERROR.
        /// </summary>
        public uint ProcessNewLMMessage(ChatMessage piobjChatMessage)
        {
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_LM_NEW_MSG_ERROR;
            try
            {
                if (piobjChatMessage != null && piobjChatMessage.MsgText != null && piobjChatMessage.MsgText.Length > 0 &&
                    piobjChatMessage.MsgText.Length <= (UInt32)EnumVariousSizeAttrib.MAX_LM_TEXT_SZ)
                {
                    // Acknowledging an ESOS echoes the sequence number the device sent, so the
                    // device can pair the reply with its alarm.
                    if (piobjChatMessage.MsgID == EnumGasMessageType.DeviceESOSMessage)
                    {
                        byte[] bytTLVData = null;
                        byte[] bytDataofTLV = Utility.GetTxtMsgBuffer(new IXMessageInfo
                        {
                            enumMsg = EnumMsgType.ESOS_ACK_TXT_MSG,
                            uintSeqNo = piobjChatMessage.SequenceNo,
                            strMessage = piobjChatMessage.MsgText
                        });


                        if (bytDataofTLV != null)
                        {
                            Utility.GetTLVFormat(bytDataofTLV,(Byte)TLVProtocolType.TLV_TYPE_ESOS_ACK_TXT_MSG, 1, EnumEndianess.LittleEndian, out bytTLVData);
                        }

                        if (bytTLVData != null)
                        {
                            // The ack is sent with an empty IXMessageInfo; the framed bytes carry
                            // the content.
                            Builder.IDIM.SendESOSAck(piobjChatMessage.DeviceID,new IXMessageInfo(), bytTLVData);
                            uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                        }
                    }
                    else if (piobjChatMessage.MsgID == EnumGasMessageType.LMTextMessage)
                    {
                        byte[] bytTLVData = null;
                        IXMessageInfo piIXMessageInfo = new IXMessageInfo();
                        piIXMessageInfo.enumMsg = EnumMsgType.NORMAL_TXT_MSG;
                        piIXMessageInfo.strMessage = piobjChatMessage.MsgText;
                        piIXMessageInfo.sendRetryCount = 0;
                        DeviceCache objDevCache;

                        try
                        {
                            objDevCache = null;
                            if (objDevCache != null)
                            {
                                if (objDevCache.LatestLMTextMsgSeqNum >= Constants.MAX_SEQ_NUM)
                                {
                                    objDevCache.LatestLMTextMsgSeqNum = 0;
                                }
                                objDevCache.LatestLMTextMsgSeqNum += Constants.SEQ_NUM_INCREMENT;
                                piIXMessageInfo.uintSeqNo = objDevCache.LatestLMTextMsgSeqNum;
                            }
                        }
                        catch (Exception objEx)
                        {                            
                            ApplicationLogger.Instance.LogFATALException("FunName:ProcessNewLMMessage()", objEx);
                        }

                        // A fresh sequence number for each outgoing text, set before the frame is
                        // built so the device gets the number recorded here. It is later compared
                        // by UpdateMessageDeliveryStatus, truncated to 16 bits.
                        piIXMessageInfo.uintSeqNo = Utility.GenerateLMSequenceNumber();
                        byte[] bytTxtMsg = Utility.GetTxtMsgBuffer(piIXMessageInfo);
                        if (bytTxtMsg != null)
                        {
                            Utility.GetTLVFormat(bytTxtMsg, (Byte)TLVProtocolType.TLV_TYPE_DATA, 1, EnumEndianess.LittleEndian, out bytTLVData);
                        }
                        
                        if (bytTLVData != null)
                        {
                            // The device ID is resolved from the serial number through
                            // Builder.DeviceConfigCache, so a device that has not reported a
                            // configuration cannot receive text. A result of 0 means no match, and
                            // nothing is sent.
                            UInt64 uintDeviceID = GetDeviceIDBySN(piobjChatMessage.DeviceSN);
                            if (uintDeviceID > 0)
                            {
                                piobjChatMessage.DeviceID = uintDeviceID;                                
                                // The outgoing number truncated to 16 bits, as the stored message
                                // holds it: 70000 becomes 4464.
                                piobjChatMessage.SequenceNo = (UInt16)piIXMessageInfo.uintSeqNo;

                                // The message is handed to the upload handler before sending.
                                // Status and direction are set just after on that same object, so
                                // the handler sees them as well.
                                aRealtimeDataUploadHandler.AddDeviceMessageToList(piobjChatMessage);
                                Builder.IDIM.SendTextMessage(piobjChatMessage.DeviceID, piIXMessageInfo, bytTLVData);                                
                                piobjChatMessage.MessageDeliveryStatus = EnumTextMessageDeliveryStatus.InQueue;
                                piobjChatMessage.TextDirection = EnumTextMessageDirection.LMToDevice;
                                uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                            }
                        }
                    }
                    LogNewLMMessage(piobjChatMessage);
                }
            }
            catch (Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName:ProcessNewLMMessage()", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Parses a configuration response into a DeviceConfig and stores it in
        /// Builder.DeviceConfigCache, whether or not the device is cached. For a cached device, a
        /// configuration time newer than the stored one also updates the serial number, type,
        /// operator, enabled-sensor mask and sensor list. It returns NO_ERROR only when the device
        /// is cached, and DEVICE_CONFIG_ERROR when the length does not match.
        /// </summary>
        public uint DeviceConfigUpdate(byte[] pibytarrGasSDU, UInt64 piuintDeviceID)
        {
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_CONFIG_ERROR;
            

            try
            {
                byte bytNumSensors = 0;
                // This first check only guarantees the sensor-location byte can be read; the exact
                // length check follows once the sensor count is known.
                if (pibytarrGasSDU.Length >= ((UInt32)EnumVariousSizeAttrib.DSP_DEV_CONFIG_START_INDEX))
                {
                    // Only bits 0 to 5 of the mask count as sensors: a mask of 0x0B has bits 0, 1
                    // and 3 set and gives 3 sensors. Bits 6 and 7 are ignored.
                    for (byte bytSnsrIdx = 0; bytSnsrIdx <= 5; bytSnsrIdx++)
                    {
                        if (Utility.IsBitSet(pibytarrGasSDU[(Int32)EnumVariousSizeAttrib.DSP_DEV_CONFIG_SENSORS_LOCATION_INDEX], bytSnsrIdx))
                        {
                            bytNumSensors++;
                        }
                    }


                    byte bytI = (byte)EnumVariousSizeAttrib.DSP_SZ_HEADER_GAS_SDU + (byte)EnumVariousSizeAttrib.DSP_SZ_COMMON_HEADER;
                    // Exact size: the fixed response size plus one tag-and-data block per enabled
                    // sensor. With 3 sensors the array must be the fixed size plus three blocks,
                    // or it is silently ignored.
                    if (pibytarrGasSDU.Length == ((UInt32)EnumVariousSizeAttrib.DSP_DEV_CONFIG_RSP_SZ + (((UInt32)EnumVariousSizeAttrib.DSP_SZ_SENSOR_TAG + (UInt32)EnumVariousSizeAttrib.DSP_SZ_SENSOR_DATA_EXCEPT_IDS) * bytNumSensors)))
                    {
                     
                        DeviceConfig objDevConfig = new DeviceConfig();
                        objDevConfig.SensorConfigList = new List<SensorConfig>();
                        DateTime dtTimeStamp = new DateTime();
                        // Runs twice, at absolute offsets 4 and 12, and stops when the index
                        // reaches 20. The first read is the device time and the second the
                        // configuration time, and each pass moves bytI past one timestamp.
                        for (Int32 iTimeStampIndex = 4; iTimeStampIndex <= 4 + (1 * 8); iTimeStampIndex += 4 + 4)
                        {
                            Utility.GetNTPTimeStamp(pibytarrGasSDU, (Byte)iTimeStampIndex, out dtTimeStamp);

                            switch (iTimeStampIndex)
                            {
                                case 4:
                                    objDevConfig.DeviceTimeStamp = dtTimeStamp;
                                    bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;
                                    break;
                                case 12:
                                    objDevConfig.ConfigTimeStamp = dtTimeStamp;
                                    bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;
                                    break;
                            }
                        }

                        bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_MAIN_VER;
                        bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_PROTOCOL_VER;                        
                        bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_BILINGUAL_SUPPORT;

                        objDevConfig.DeviceID = piuintDeviceID;
                        // The serial number is fixed-width ASCII and the operator ID fixed-width
                        // UTF-16; trailing NULs are trimmed from both.
                        objDevConfig.DeviceSN = Utility.ASCIIByteArrayToString(pibytarrGasSDU, bytI, (Int32)EnumVariousSizeAttrib.DSP_SIZE_SN).Trim('\0');

                        bytI += (byte)EnumVariousSizeAttrib.DSP_SIZE_SN;
                        objDevConfig.DeviceType = (EnumDeviceType)pibytarrGasSDU[bytI];                        

                        bytI+= (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_TYPE;
                        objDevConfig.IXOperatorID = (Encoding.Unicode.GetString(pibytarrGasSDU, bytI, (Int32)EnumVariousSizeAttrib.DSP_SIZE_IX_OPERATOR_ID)).Trim('\0');

                        bytI += (byte)EnumVariousSizeAttrib.DSP_SIZE_IX_OPERATOR_ID;
                        // The stored mask is read at bytI. The sensor count above came from
                        // DSP_DEV_CONFIG_SENSORS_LOCATION_INDEX.
                        objDevConfig.SensorsLocation = pibytarrGasSDU[bytI];
                        bytI += (byte)EnumVariousSizeAttrib.DSP_SZ_SENSOR_LOC;
                        if (bytNumSensors > 0)
                        {
                            int iTlvSnsrStartIdx = bytI;

                            // Each sensor record holds a gas-ID byte, an ASCII display name, a
                            // UTF-16 target name, an ASCII unit, a decimal-point byte, then full
                            // scale and four thresholds as floats in host byte order.
                            for (UInt32 iSnsrCnt = 1; iSnsrCnt <= bytNumSensors; iSnsrCnt++)
                            {
                                SensorConfig objTempSnsrConfigData = new SensorConfig();
                                objTempSnsrConfigData.GasInfo = new GasInfoConfig();
                                objTempSnsrConfigData.GasAlarmSettings = new GasAlarmConfig();
                                objTempSnsrConfigData.GasInfo.GasID =  pibytarrGasSDU[iTlvSnsrStartIdx];
                                iTlvSnsrStartIdx += (byte)EnumVariousSizeAttrib.DSP_SZ_GAS_ID;
                                objTempSnsrConfigData.GasInfo.DisplayGasName = Utility.ASCIIByteArrayToString(pibytarrGasSDU, iTlvSnsrStartIdx, (Int32)EnumVariousSizeAttrib.DSP_SIZE_GAS_DISP_NAME).Trim('\0');
                                iTlvSnsrStartIdx += (byte)EnumVariousSizeAttrib.DSP_SIZE_GAS_DISP_NAME;

                                objTempSnsrConfigData.GasInfo.TargetGasName = (Encoding.Unicode.GetString(pibytarrGasSDU, iTlvSnsrStartIdx, (Int32)EnumVariousSizeAttrib.DSP_SIZE_GAS_TAGET_NAME)).Trim('\0');
                                iTlvSnsrStartIdx += (byte)EnumVariousSizeAttrib.DSP_SIZE_GAS_TAGET_NAME;
                                objTempSnsrConfigData.GasInfo.Unit = Utility.ASCIIByteArrayToString(pibytarrGasSDU, iTlvSnsrStartIdx, (Int32)EnumVariousSizeAttrib.DSP_SIZE_GAS_UNIT).Trim('\0');
                                iTlvSnsrStartIdx += (byte)EnumVariousSizeAttrib.DSP_SIZE_GAS_UNIT;
                                objTempSnsrConfigData.GasInfo.DecimalPoint =  pibytarrGasSDU[iTlvSnsrStartIdx];
                                iTlvSnsrStartIdx += (byte)EnumVariousSizeAttrib.DSP_SZ_DECIMAL_POINT;
                                objTempSnsrConfigData.GasInfo.FullScale = BitConverter.ToSingle(pibytarrGasSDU, iTlvSnsrStartIdx);
                                iTlvSnsrStartIdx += (byte)EnumVariousSizeAttrib.DSP_SZ_FULLSCALE;
                                objTempSnsrConfigData.GasAlarmSettings.Alarm1Threshold = BitConverter.ToSingle(pibytarrGasSDU, iTlvSnsrStartIdx);
                                iTlvSnsrStartIdx += (byte)EnumVariousSizeAttrib.DSP_SZ_ALARM1_THRESHOLD;
                                objTempSnsrConfigData.GasAlarmSettings.Alarm2Threshold = BitConverter.ToSingle(pibytarrGasSDU, iTlvSnsrStartIdx);
                                iTlvSnsrStartIdx += (byte)EnumVariousSizeAttrib.DSP_SZ_ALARM2_THRESHOLD;
                                objTempSnsrConfigData.GasAlarmSettings.STELThreshold = BitConverter.ToSingle(pibytarrGasSDU, iTlvSnsrStartIdx);
                                iTlvSnsrStartIdx += (byte)EnumVariousSizeAttrib.DSP_SZ_STEL_THRESHOLD;
                                objTempSnsrConfigData.GasAlarmSettings.LTELThreshold = BitConverter.ToSingle(pibytarrGasSDU, iTlvSnsrStartIdx);
                                iTlvSnsrStartIdx += (byte)EnumVariousSizeAttrib.DSP_SZ_LTEL_THRESHOLD;
                                // Records with a gas ID not above NOT_USED are logged and dropped,
                                // so the list can hold fewer entries than the enabled-bit count.
                                if (objTempSnsrConfigData.GasInfo.GasID > (int)EnumGasId.NOT_USED)
                                    objDevConfig.SensorConfigList.Add(objTempSnsrConfigData);
                                else
                                {
                                    string strLog = string.Format("DeviceConfigUpdate: Gas Index: {0}, invalid GasID: {1}, GasConc: {2}", (iSnsrCnt - 1), objTempSnsrConfigData.GasInfo.GasID, objTempSnsrConfigData.GasInfo.GasConc);
                                    ApplicationLogger.Instance.LogERRORInformation(strLog);
                                }
                            }
                        }

                        //Update the Device Cache if the device is already authenticated
                        if (Builder.DeviceCache != null && Builder.DeviceCache.ContainsKey(piuintDeviceID))
                        {
                            DeviceCache objDevCache = (DeviceCache)Builder.DeviceCache[piuintDeviceID];

                            objDevCache.LastTimeStamp = (UInt64)DateTime.UtcNow.Ticks;

                            // Only a strictly newer configuration time touches the cache entry; an
                            // equal or older one changes nothing there but still replaces the
                            // entry in DeviceConfigCache below.
                            if (DateTime.Compare(objDevConfig.ConfigTimeStamp, objDevCache.DevConfigLatestTimeStamp) > 0)
                            {                                    
                                objDevCache.DevConfigLatestTimeStamp = objDevConfig.ConfigTimeStamp;
                                objDevCache.SensorEnabled = objDevConfig.SensorsLocation;
                
                                objDevCache.DeviceRealTimeInfo.DeviceSN = objDevConfig.DeviceSN;
                                objDevCache.DeviceRealTimeInfo.DevType = objDevConfig.DeviceType;
                                objDevCache.DeviceRealTimeInfo.OperatorID = objDevConfig.IXOperatorID;

                                //Reset the sensor export list present in the Dev RTI structure
                                for (byte iCnt = 0; iCnt <= (objDevConfig.SensorConfigList.Count - 1); iCnt++)
                                {
                                    objDevConfig.SensorConfigList[iCnt].GasInfo.GasConc = ParserInclude.FLT_DEFAULT_GAS_CONC;
                                    bool bIsFound = false;
                                    //Find the Sensor in the existing sensor list of the device cahce
                                    for (byte ii = 0; ii < objDevCache.GasInfoConfigList.Count; ii++)
                                    {
                                        if (objDevCache.GasInfoConfigList[ii].GasID == objDevConfig.SensorConfigList[iCnt].GasInfo.GasID)
                                        {
                                            bIsFound = true;
                                            objDevCache.GasInfoConfigList[ii] = objDevConfig.SensorConfigList[iCnt].GasInfo;
                                        }
                                    }

                                    //If the sensor is not found it is a new sensor. Add it to the list.
                                    if (!bIsFound)
                                    {
                                        objDevCache.GasInfoConfigList.Add(objDevConfig.SensorConfigList[iCnt].GasInfo);
                                    }                                    
                                }
                            }

                            uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                        }

                        //Even if the device is not authenticated process and save the configuration message
                        if (Builder.DeviceConfigCache.ContainsKey(objDevConfig.DeviceID))
                        {
                            Builder.DeviceConfigCache[objDevConfig.DeviceID] = objDevConfig;
                        }
                        else
                        {
                                Builder.DeviceConfigCache.Add(objDevConfig.DeviceID, objDevConfig);
                                string strLog = string.Format("New device: {0}, MAC: {1} came online.", objDevConfig.DeviceSN, objDevConfig.DeviceID.ToString("X"));
                                ApplicationLogger.Instance.LogINFOString(strLog);
                        }

                        LogGasDetails(ParserInclude.STR_DEVICE_CONFIG_UPDATE, objDevConfig, 0, null);                        
                    }
                }
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName: DeviceConfigUpdate()", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Applies a device event packet. Alarm, fault and warning events update the cached device,
        /// and any event of a known type from a cached device returns an ActiveEvent message. A
        /// packet of the wrong size, an uncached device or an unknown type leaves
        /// DEVICE_EVENT_ERROR and a null message. On an exception the output is a new empty
        /// DeviceMessage, not null.
        /// </summary>
        public uint DeviceEvent(byte[] pibytarrEventSDU, UInt64 piuintDeviceID, out DeviceMessage objDeviceMessage)
        {
            uint uiRetVal = (uint)EnumRetStatus.DEVICE_EVENT_ERROR;
            objDeviceMessage = null;

            try
            {
                if(pibytarrEventSDU.Length == (UInt32)EnumVariousSizeAttrib.DSP_SZ_EVENT_SIZE)
                {
                    EventLog objEventLog = new EventLog();
                    DateTime dtTimeStamp = new DateTime(); 
                    bool isfound = false;
                    EnumDeviceStatus enmDevStatus = EnumDeviceStatus.Unknown;

                    byte bytIndex = (byte)EnumVariousSizeAttrib.DSP_SZ_HEADER_GAS_SDU + (byte)EnumVariousSizeAttrib.DSP_SZ_COMMON_HEADER;
                    Utility.GetNTPTimeStamp(pibytarrEventSDU, bytIndex, out dtTimeStamp);
                    bytIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_TIMESTAMP;

                    bytIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_MAIN_VER;
                    bytIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_PROTOCOL_VER;
                    bytIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_DEV_BILINGUAL_SUPPORT;

                    // After the version fields come the event type byte, a 16-bit event ID, 32-bit
                    // event data (the gas ID for alarms) and a float used as the gas
                    // concentration, all in host byte order.
                    objEventLog.EventState = (EnumEventType)pibytarrEventSDU[bytIndex];
                    bytIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_EVENT_TYPE;

                    objEventLog.EventID = BitConverter.ToUInt16(pibytarrEventSDU, bytIndex);
                    bytIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_EVENT_ID;

                    objEventLog.EventData = BitConverter.ToUInt32(pibytarrEventSDU, bytIndex); 
                    bytIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_EVENT_DATA;

                    objEventLog.Fgeneric = BitConverter.ToSingle(pibytarrEventSDU, bytIndex);
                    bytIndex += (byte)EnumVariousSizeAttrib.DSP_SZ_EVENT_FGENERIC;
                    
                    objEventLog.DeviceID = piuintDeviceID;

                    objEventLog.DeviceTimeStamp = dtTimeStamp;

                    objEventLog.LMTimeStamp = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                    objEventLog.IsHistoricalEvent = false;
                    // A device clock ahead of the server is clamped to server time. The
                    // realtime-timestamp check below uses the unclamped packet time.
                    if (objEventLog.DeviceTimeStamp > DateTime.Now)
                    {
                        objEventLog.DeviceTimeStamp = DateTime.Now;
                        string strLog = string.Format("Protect DataTime: The time [{0}] of this device event data is greater than current server time [{1}], change to current server time.", objEventLog.DeviceTimeStamp, DateTime.Now);
                        ApplicationLogger.Instance.LogINFOString(strLog);
                    }
                   
                    //Update the device status if the device cache entry exists
                    if (Builder.DeviceCache != null && Builder.DeviceCache.ContainsKey(piuintDeviceID))
                    {
                        DeviceCache objDevCache = (DeviceCache)Builder.DeviceCache[piuintDeviceID];
                        if (objDevCache != null)
                        {
                            objEventLog.DeviceSN = objDevCache.DeviceRealTimeInfo.DeviceSN;

                            objDevCache.LastTimeStamp = (UInt64)DateTime.UtcNow.Ticks;
                            objDevCache.IsHistoricalData = true;
                            objDevCache.DataTimeThisPacket = dtTimeStamp;
                            objDevCache.IsValidDataTime = true;                                                       

                            // Events must be strictly newer than the last one: an event with the
                            // same time as the previous one is marked historical. Historical
                            // events are still applied and forwarded, only flagged.
                            if (objDevCache.MostRecentEventTime < objEventLog.DeviceTimeStamp)
                            {
                                objDevCache.MostRecentEventTime = objEventLog.DeviceTimeStamp;
                            }
                            else
                            {
                                string strLog = string.Format("Discard Data: It is a historical event [{0}].", objEventLog.DeviceTimeStamp);
                                ApplicationLogger.Instance.LogINFOString(strLog);
                                objEventLog.IsHistoricalEvent = true;
                            }                      

                            // An event not older than the latest realtime data advances that
                            // timestamp, so a realtime packet stamped before this event becomes
                            // historical.
                            if (DateTime.Compare (dtTimeStamp , objDevCache.GasRTSDULatestTimeStamp ) >= 0)
                            {
                                objDevCache.IsHistoricalData = false;
                            }
                            if (!objDevCache.IsHistoricalData)
                            {
                                objDevCache.GasRTSDULatestTimeStamp = dtTimeStamp;
                            }

                            isfound = true;

                            objEventLog.IXOperatorID = objDevCache.DeviceRealTimeInfo.OperatorID;
                            objEventLog.DeviceType = objDevCache.DeviceRealTimeInfo.DevType;
                            objEventLog.PositionX = objDevCache.DeviceRealTimeInfo.X;
                            objEventLog.PositionY = objDevCache.DeviceRealTimeInfo.Y;
                            objEventLog.PositionZ = objDevCache.DeviceRealTimeInfo.Z;

                                enmDevStatus = objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus;

                            // The status before the event is kept so each branch can move the
                            // summary count from the old status to the new one.
                            objDevCache.DeviceRealTimeInfo.PreviousState = objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus;

                            switch (objEventLog.EventState)
                            {
                                case EnumEventType.Alarm:

                                    // The event ID is read as the alarm severity; any value other
                                    // than the four alarm types becomes UnSpecified.
                                    objEventLog.Severity = (EnumAlarmType)(objEventLog.EventID);
                                    try
                                    {
                                        if (objEventLog.Severity != EnumAlarmType.Alarm1 && objEventLog.Severity != EnumAlarmType.Alarm2
                                            && objEventLog.Severity != EnumAlarmType.STEL && objEventLog.Severity != EnumAlarmType.TWA)
                                        {
                                            objEventLog.Severity = EnumAlarmType.UnSpecified;
                                        }
                                    }
                                    catch (Exception ex)
                                    { }

                                    if (isfound)
                                    {
                                        for (byte ii = 0; ii <= (objDevCache.GasInfoConfigList.Count - 1); ii++)
                                        {
                                            // The sensor is found by gas ID, which arrives in the
                                            // event data. The event gets that sensor's name, scale
                                            // and unit, and the sensor gets the event's
                                            // concentration.
                                            if (objDevCache.GasInfoConfigList[ii].GasID == objEventLog.EventData)
                                            {
                                                objEventLog.GasName = objDevCache.GasInfoConfigList[ii].DisplayGasName;
                                                objEventLog.FullScale = objDevCache.GasInfoConfigList[ii].FullScale;
                                                objEventLog.Unit = objDevCache.GasInfoConfigList[ii].Unit; 
                                                objDevCache.GasInfoConfigList[ii].GasConc = objEventLog.Fgeneric;

                                                if ((objEventLog.Severity == EnumAlarmType.Alarm1 || objEventLog.Severity == EnumAlarmType.Alarm2
                                                    || objEventLog.Severity == EnumAlarmType.STEL || objEventLog.Severity == EnumAlarmType.TWA))
                                                {
                                                    // Unlike the comma-led list built from realtime
                                                    // bits, an event sets the state to the event ID
                                                    // alone.
                                                    objDevCache.GasInfoConfigList[ii].SensorStates = String.Empty;
                                                    objDevCache.GasInfoConfigList[ii].SensorStates = objEventLog.EventID.ToString();
                                                }
                                                break;
                                            }
                                        }

                                        if (objDevCache.DeviceRealTimeInfo.BadLocation)
                                        {
                                            if (objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus != EnumDeviceStatus.Alarm)
                                            {
                                                objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus = EnumDeviceStatus.Alarm;
                                            }
                                        }

                                        // Every alarm event forces Alarm, whatever the
                                        // bad-location flag says.
                                        objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus = EnumDeviceStatus.Alarm;
                                        try
                                        {
                                            // The lone-worker event IDs also raise the panic or
                                            // man-down flag; other alarm IDs leave both flags as
                                            // they were.
                                            if (objEventLog.EventID == ((UInt16)EnumAlarmEvent.SEND_LONE_WORKER_EMERGENT_EVT_ID))
                                            {
                                                objDevCache.DeviceRealTimeInfo.PanicAlarm = true;
                                            }

                                            if (objEventLog.EventID == ((UInt16)EnumAlarmEvent.SEND_LONE_WORKER_MANDOWN_EVT_ID))
                                            {
                                                objDevCache.DeviceRealTimeInfo.ManDownAlarm = true;
                                            }
                                            
                                        }
                                        catch (Exception ex)
                                        {}

                                        Utility.UpdateDevicesSummary(enmDevStatus, objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus);
                                    }
                                    uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                                    break;
                                case EnumEventType.Fault:
                                    // Fault does not override Alarm: a device already in Alarm
                                    // keeps that status but still gets its Fault flag set.
                                    if (isfound)
                                    {
                                        if (objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus != EnumDeviceStatus.Alarm)
                                        {
                                            objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus = EnumDeviceStatus.Fault;                                           
                                        }
                                        objDevCache.DeviceRealTimeInfo.Fault = true;
                                        Utility.UpdateDevicesSummary(enmDevStatus, objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus);
                                    }
                                    uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                                    break;
                                case EnumEventType.Warning:
                                    if (isfound)
                                    {
                                        // Either the named constant or the second literal ID marks
                                        // calibration as overdue; the bump-test check below
                                        // follows the same pattern. These set device-level flags,
                                        // not per-sensor ones.
                                        if (objEventLog.EventID == (UInt16)SpecialConstant.EnumCalibrationEvent.SEND_SENSOR_CAL_DUE ||objEventLog.EventID == 8)
                                        {                                            
                                            objDevCache.CalibrationOverDue = true;
                                        }

                                        if (objEventLog.EventID == (UInt16)SpecialConstant.EnumFunctionCheckEvent.SEND_SENSOR_FUNC_CHK_DUE || objEventLog.EventID == 32)
                                        {                                            
                                            objDevCache.BumpTestOverDue = true;
                                        }
                                    }
                                    uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                                    break;
                                case EnumEventType.Info:
                                    uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                                    break;
                                default:
                                    // An unknown event type is logged with the device ID and keeps
                                    // the error status, so no message is produced for it.
                                    ApplicationLogger.Instance.LogERRORInformation("Invalid Event Type : " + objEventLog.EventState.ToString() + "Device MAC ID: " + piuintDeviceID.ToString("X") + " FunName: DeviceEvent()");
                                    break;
                            }


                            // As with realtime packets, a missing serial number triggers another
                            // configuration request.
                            if (objDevCache.DeviceRealTimeInfo.DeviceSN == null)
                            {
                                SendDeviceConfigRequest(objDevCache.DeviceRealTimeInfo.DeviceID);
                            }
                        }
                        
                    }

                    if (uiRetVal == (uint)EnumRetStatus.NO_ERROR)
                    {
                        if (!isfound)
                        {
                            objEventLog.LMEventType = EnumLMEventType.LoggedEvent;
                        }
                        objDeviceMessage = new DeviceMessage();
                        objDeviceMessage.MessageType = EnumMessage.ActiveEvent;
                        objDeviceMessage.Message = objEventLog;
                    }

                    // Every correctly sized event is logged, even when it produced no message.
                    LogGasDetails(ParserInclude.STR_DEVICE_EVENT, objEventLog, 0, null);
                }
            }
            catch(Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName: DeviceEvent()", objEx);
                objDeviceMessage = new DeviceMessage();
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }

            return uiRetVal;
        }

        /// <summary>
        /// Takes one device out of the counter for the given status and never lets a counter go
        /// below zero. Any other status, such as Unknown, changes no counter.
        /// </summary>
        private void UpdateDevSummaryOnDeviceGraceFulExit(EnumDeviceStatus pienmDevStatus)
        {
            try
            {
                    if (pienmDevStatus == EnumDeviceStatus.Normal && Builder.DevicesSummary.NormalDevicesCount > 0)
                    {
                        Builder.DevicesSummary.NormalDevicesCount--;
                    }
                    else if (pienmDevStatus == EnumDeviceStatus.Alarm && Builder.DevicesSummary.AlarmDevicesCount > 0)
                    {
                        Builder.DevicesSummary.AlarmDevicesCount--;
                    }
                    else if (pienmDevStatus == EnumDeviceStatus.Fault && Builder.DevicesSummary.FaultDevicesCount > 0)
                    {
                        Builder.DevicesSummary.FaultDevicesCount--;
                    }                                       
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName - UpdateDevSummaryOnDeviceGraceFulExit() ", objEx);
            }
        }

        /// <summary>
        /// Same decrement as the graceful case, but the status is read from the cache entry. An
        /// uncached device changes nothing.
        /// </summary>
        private void UpdateDevSummaryOnDeviceUnGraceFulExit(UInt64 piuintDevID)
        {
            try
            {
                EnumDeviceStatus enmDevStatus = EnumDeviceStatus.Unknown;

                if (Builder.DeviceCache != null && Builder.DeviceCache.ContainsKey(piuintDevID))
                {
                    DeviceCache objDevCache = (DeviceCache)Builder.DeviceCache[piuintDevID];
                    enmDevStatus = objDevCache.DeviceRealTimeInfo.DeviceRealTimeStatus;
                    if (enmDevStatus == EnumDeviceStatus.Normal && Builder.DevicesSummary.NormalDevicesCount > 0)
                    {
                        Builder.DevicesSummary.NormalDevicesCount--;
                    }
                    else if (enmDevStatus == EnumDeviceStatus.Alarm && Builder.DevicesSummary.AlarmDevicesCount > 0)
                    {
                        Builder.DevicesSummary.AlarmDevicesCount--;
                    }
                    else if (enmDevStatus == EnumDeviceStatus.Fault && Builder.DevicesSummary.FaultDevicesCount > 0)
                    {
                        Builder.DevicesSummary.FaultDevicesCount--;
                    }
                }
            }
            catch (Exception objEx)
            {
                ApplicationLogger.Instance.LogFATALException("FunName - UpdateDevSummaryOnDeviceUnGraceFulExit() ", objEx);
            }
        }

        /// <summary>
        /// Writes a multi-line block to the application log for one message type. Each case checks
        /// the runtime type of the object it gets and logs nothing on a mismatch, except the
        /// status-details case, which casts without checking and lands in the catch on a mismatch.
        /// Gas readings and status details go to the debug level, the rest to info.
        /// </summary>
        private void LogGasDetails(string pistrMessageType, object piobjMessage, int piobjIntStatus, DeviceInfo piobjDevStatus)
        {
            try
            {
                // Switching on a string needs compile-time constants in the case labels, so the
                // ParserInclude STR_ values must stay const.
                switch (pistrMessageType)
                {                    
                    case ParserInclude.STR_DEVICE_CONN_REQUEST:
                        if (piobjMessage is EventLog)
                        {
                            EventLog tempGeneralLogInfo = (EventLog)piobjMessage;
                            ApplicationLogger.Instance.LogINFOString("=========================== Device Connect Request Begin =================================");
                            ApplicationLogger.Instance.LogINFOString("Message Type : Device Connection Request");
                            ApplicationLogger.Instance.LogINFOString("Device ID : " + tempGeneralLogInfo.DeviceID.ToString("X"));
                            ApplicationLogger.Instance.LogINFOString("Device TimeStamp : " + tempGeneralLogInfo.DeviceTimeStamp.ToString());
                            ApplicationLogger.Instance.LogINFOString("LM TimeStamp : " + DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified).ToString());
                            ApplicationLogger.Instance.LogINFOString("Description : " + tempGeneralLogInfo.EventDescription);
                            ApplicationLogger.Instance.LogINFOString("=========================== Device Connect Request End =================================");
                        }
                        break;
                    case ParserInclude.STR_DEVICE_CONFIG_UPDATE:
                        if (piobjMessage is DeviceConfig)
                        {
                            DeviceConfig objDeviceConfig = (DeviceConfig)piobjMessage;
                            ApplicationLogger.Instance.LogINFOString("=========================== Device Config Update Begin =================================");
                            ApplicationLogger.Instance.LogINFOString("Message Type : Device Configuration Update");
                            ApplicationLogger.Instance.LogINFOString("Device ID : " + objDeviceConfig.DeviceID.ToString("X"));
                            ApplicationLogger.Instance.LogINFOString("Device SN : " + objDeviceConfig.DeviceSN);
                            ApplicationLogger.Instance.LogINFOString("Device Type : " + objDeviceConfig.DeviceType.ToString());
                            ApplicationLogger.Instance.LogINFOString("Operator ID : " + objDeviceConfig.IXOperatorID);
                            ApplicationLogger.Instance.LogINFOString("Sensor Enabled : " + objDeviceConfig.SensorsLocation.ToString("X"));
                            ApplicationLogger.Instance.LogINFOString("Configuration TimeStamp : " + objDeviceConfig.ConfigTimeStamp.ToString());
                            ApplicationLogger.Instance.LogINFOString("Device Time Stamp : " + objDeviceConfig.DeviceTimeStamp.ToString());
                            ApplicationLogger.Instance.LogINFOString("LM Time Stamp : " + DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified).ToString());

                            foreach (SensorConfig objSensorConfig in objDeviceConfig.SensorConfigList)
                            {
                                ApplicationLogger.Instance.LogINFOString("Gas ID : " + objSensorConfig.GasInfo.GasID.ToString());
                                ApplicationLogger.Instance.LogINFOString("Displayed Gas Name : " + objSensorConfig.GasInfo.DisplayGasName);
                                ApplicationLogger.Instance.LogINFOString("Target Gas Name : " + objSensorConfig.GasInfo.TargetGasName);
                                ApplicationLogger.Instance.LogINFOString("MeasuringUnit : " + objSensorConfig.GasInfo.Unit);
                                ApplicationLogger.Instance.LogINFOString("DecimalPoint : " + objSensorConfig.GasInfo.DecimalPoint.ToString());
                                ApplicationLogger.Instance.LogINFOString("Full Scale Range : " + objSensorConfig.GasInfo.FullScale.ToString());
                                ApplicationLogger.Instance.LogINFOString("Alarm 1 Settings : " + objSensorConfig.GasAlarmSettings.Alarm1Threshold.ToString());
                                ApplicationLogger.Instance.LogINFOString("Alarm 2 Settings : " + objSensorConfig.GasAlarmSettings.Alarm2Threshold.ToString());
                                ApplicationLogger.Instance.LogINFOString("STEL Settings : " + objSensorConfig.GasAlarmSettings.STELThreshold.ToString());
                                ApplicationLogger.Instance.LogINFOString("TWA Settings : " + objSensorConfig.GasAlarmSettings.LTELThreshold.ToString());                                
                            }

                            ApplicationLogger.Instance.LogINFOString("=========================== Device Config Update End =================================");
                        }                        
                        break;
                    case ParserInclude.STR_DEVICE_RTSI:
                        if (piobjMessage is GasConcListLog)
                        {
                            GasConcListLog objGasConcListLog = (GasConcListLog)piobjMessage;                                                        

                            #region GasConcentration
                            ApplicationLogger.Instance.LogDEBUGInformation("=========================== Device Real-time Data Begin =================================");
                            ApplicationLogger.Instance.LogDEBUGInformation("Message Type : Device Real Time Status Indicator");
                            ApplicationLogger.Instance.LogDEBUGInformation("Device ID : " + objGasConcListLog.DeviceID.ToString("X"));
                            ApplicationLogger.Instance.LogDEBUGInformation("Device Time Stamp : " + objGasConcListLog.DeviceTimeStamp.ToString());
                            ApplicationLogger.Instance.LogDEBUGInformation("LM Time Stamp : " + objGasConcListLog.LMTimeStamp.ToString());

                            foreach (GasConcLog objGasLog in objGasConcListLog.GasConcLogList)
                            {
                                ApplicationLogger.Instance.LogDEBUGInformation("Gas ID : " + objGasLog.GasID.ToString());
                                ApplicationLogger.Instance.LogDEBUGInformation("Gas Conc : " + objGasLog.GasConc.ToString());
                            }
                            ApplicationLogger.Instance.LogDEBUGInformation("=========================== Device Real-time Data End =================================");
                            #endregion GasConcentration
                        }
                        break;
                    case ParserInclude.STR_DEVICE_RTSI_DETAILS:
                        #region DeviceStatusIndicator
                        ApplicationLogger.Instance.LogDEBUGInformation("=========================== Device Real-time Data Detail Begin =================================");
                        ApplicationLogger.Instance.LogDEBUGInformation("Message Type : Device Real Time Status Indicator Details");
                        ApplicationLogger.Instance.LogDEBUGInformation("Device Status : " + piobjDevStatus.DeviceRealTimeStatus);                            
                        
                        // Status words are shown in binary and hex: a value of 5 prints as "101  -
                        // 5".
                        ApplicationLogger.Instance.LogDEBUGInformation("Device Status Bytes : " + Convert.ToString(((Int32[])piobjMessage)[0], 2) + "  - " + ((Int32[])piobjMessage)[0].ToString("X"));
                        ApplicationLogger.Instance.LogDEBUGInformation("Device Sensor Status : " + Convert.ToString(piobjIntStatus, 2) + "  - " + piobjIntStatus.ToString("X"));
                        
                        ApplicationLogger.Instance.LogDEBUGInformation("LM Timestamp : " + DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified));
                        ApplicationLogger.Instance.LogDEBUGInformation("=========================== Device Real-time Data Detail End =================================");                        
                        #endregion DeviceStatusIndicator
                        break;
                    case ParserInclude.STR_DEVICE_TEXT:
                        if (piobjMessage is ChatMessage)
                        {
                            ChatMessage objChatMessage = (ChatMessage)piobjMessage;                            
                            ApplicationLogger.Instance.LogINFOString("=========================== Device Text Begin =================================");
                            ApplicationLogger.Instance.LogINFOString("Message Type : " + objChatMessage.MsgID);
                            ApplicationLogger.Instance.LogINFOString("Device ID : " + objChatMessage.DeviceID.ToString("X"));
                            ApplicationLogger.Instance.LogINFOString("Device Time Stamp : " + objChatMessage.TimeStamp.ToString());
                            ApplicationLogger.Instance.LogINFOString("LM Time Stamp : " + DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified).ToString());
                            ApplicationLogger.Instance.LogINFOString("Language ID : " + objChatMessage.LanguageID.ToString());
                            ApplicationLogger.Instance.LogINFOString("Message : " + objChatMessage.MsgText);
                            ApplicationLogger.Instance.LogINFOString("Sequence no. : " + objChatMessage.SequenceNo.ToString());
                            ApplicationLogger.Instance.LogINFOString("=========================== Device Text End =================================");
                        }
                        break;
                    case ParserInclude.STR_DEVICE_EVENT:
                        if (piobjMessage is EventLog)
                        {
                            EventLog tempGeneralLogInfo = (EventLog)piobjMessage;

                            ApplicationLogger.Instance.LogINFOString("=========================== Device Event Begin =================================");
                            ApplicationLogger.Instance.LogINFOString("Message Type : Device Event");
                            ApplicationLogger.Instance.LogINFOString("Device ID : " + tempGeneralLogInfo.DeviceID.ToString("X"));
                            ApplicationLogger.Instance.LogINFOString("Device TimeStamp : " + tempGeneralLogInfo.DeviceTimeStamp.ToString());
                            ApplicationLogger.Instance.LogINFOString("LM TimeStamp : " + DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified).ToString());
                            ApplicationLogger.Instance.LogINFOString("Event Type : " + tempGeneralLogInfo.EventState.ToString());
                            ApplicationLogger.Instance.LogINFOString("Event ID : " + tempGeneralLogInfo.EventID.ToString());
                            ApplicationLogger.Instance.LogINFOString("Description : " + tempGeneralLogInfo.EventDescription);
                            ApplicationLogger.Instance.LogINFOString("Event Data(Gas ID) : " + tempGeneralLogInfo.EventData.ToString());
                            ApplicationLogger.Instance.LogINFOString("Extended Data(Gas Conc) : " + tempGeneralLogInfo.Fgeneric.ToString());
                            ApplicationLogger.Instance.LogINFOString("=========================== Device Event End =================================");
                        }
                        break;
                    case ParserInclude.STR_DEVICE_EXIT:
                        if (piobjMessage is EventLog)
                        {
                            EventLog tempGeneralLogInfo = (EventLog)piobjMessage;
                            
                            ApplicationLogger.Instance.LogINFOString("=========================== Device Exit Begin =================================");
                            ApplicationLogger.Instance.LogINFOString("Message Type : Device Exit");
                            ApplicationLogger.Instance.LogINFOString("Device ID : " + tempGeneralLogInfo.DeviceID.ToString("X"));
                            ApplicationLogger.Instance.LogINFOString("Device TimeStamp : " + tempGeneralLogInfo.DeviceTimeStamp.ToString());
                            ApplicationLogger.Instance.LogINFOString("LM TimeStamp : " + DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified).ToString());
                            ApplicationLogger.Instance.LogINFOString("=========================== Device Exit End =================================");
                        }
                        break;
                    default:
                        ApplicationLogger.Instance.LogINFOString("Invalid Message Type : " + pistrMessageType);
                        break;
                }
           }
            catch (Exception objEx)
            {             
                ApplicationLogger.Instance.LogFATALException("FunName - LogGasDetails() ", objEx);
            }
        }

        /// <summary>
        /// Passes each message to ProcessNewLMMessage in order. Per-message results are not kept: a
        /// non-null list, even an empty one, returns NO_ERROR, and only a null list returns
        /// SEND_MESSAGE_ERROR. ProcessNewLMMessage handles its own exceptions, so a null or failing
        /// entry does not stop the rest.
        /// </summary>
        public uint SendMessage(List<ChatMessage> piobjLstChatMessage)
        {
            uint uiRetVal = (uint)EnumRetStatus.SEND_MESSAGE_ERROR;
            try
            {
                if (piobjLstChatMessage != null)
                {                    
                    foreach (ChatMessage objChatMessage in piobjLstChatMessage)
                    {
                        uiRetVal = ProcessNewLMMessage(objChatMessage);
                    }
                    uiRetVal = (uint)EnumRetStatus.NO_ERROR;
                }
            }
            catch (Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName: SendMessage()", objEx);
                uiRetVal = (uint)EnumRetStatus.UNKNOWN_ERROR;
            }
            return uiRetVal;
        }

        /// <summary>
        /// Looks up a device ID from a serial number, returning the first configuration that
        /// matches. A Hashtable gives no order, so with duplicate serial numbers the one returned
        /// is arbitrary. It returns 0 when nothing matches or the serial number is null, and
        /// callers read 0 as not found.
        /// </summary>
        private UInt64 GetDeviceIDBySN(string strDeviceSN)
        {
            try
            {
                // Enumerates a shallow copy, so changes to the shared table during the scan cannot
                // make the enumerator throw.
                Hashtable objTestDeviceCache = (Hashtable)Builder.DeviceConfigCache.Clone();
                IDictionaryEnumerator itrDevicconfigEnum = objTestDeviceCache.GetEnumerator();

                while (itrDevicconfigEnum.MoveNext())
                {
                    DeviceConfig objDevconfig = (DeviceConfig)itrDevicconfigEnum.Value;
                    if (strDeviceSN.Equals(objDevconfig.DeviceSN))
                    {
                        return objDevconfig.DeviceID;
                    }
                }
               }
            
            catch (Exception objEx)
            {                
                ApplicationLogger.Instance.LogFATALException("FunName - GetDeviceSN() ", objEx);
            }

            return 0;
        }
	
        /// <summary>
        /// Marks an operator message as delivered when a device acknowledges a sequence number. The
        /// table holds one message per device ID, and only an exact match with its SequenceNo
        /// changes anything. Otherwise, including an unknown device or an error, it returns
        /// InQueue.
        /// </summary>
        public EnumTextMessageDeliveryStatus UpdateMessageDeliveryStatus(UInt16 piuintSeqNum, UInt64 piuintDeviceId)
        {
            EnumTextMessageDeliveryStatus enmSendMsgStatus = EnumTextMessageDeliveryStatus.InQueue;
            try
            {
                // Hashtable keys compare through Equals on boxed values, so only entries stored
                // under UInt64 keys match; the same number stored as another integer type would
                // not be found.
                if (m_objHtDeviceMessageList != null && m_objHtDeviceMessageList.Contains(piuintDeviceId))
                {
                    ChatMessage objMessage = (ChatMessage)m_objHtDeviceMessageList[piuintDeviceId];
                     
                    // Only the latest message per device is kept, so an ack for an earlier one
                    // does not match. With 4464 stored, an ack of 4464 gives Delivered and an ack
                    // of 4463 gives InQueue.
                    if (objMessage.SequenceNo == piuintSeqNum)
                    {
                        objMessage.MessageDeliveryStatus = EnumTextMessageDeliveryStatus.Delivered;
                        enmSendMsgStatus = EnumTextMessageDeliveryStatus.Delivered;
                    }
                }
            }
            catch (Exception objEx)
            {                
                ApplicationLogger.Instance.LogERRORInformation("UpdateMessageDeliveryStatus " + objEx.ToString());                
            }

            return enmSendMsgStatus;
        }

        #endregion Gas Checker Device

        #endregion Public Functions        
    }
}
