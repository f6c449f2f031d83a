/*
 * Builds protobuf batches from cached device state and queued device messages, and sends protobuf
 * messages to a management web service. GetUploadDeviceRealtimeInfo walks a list of DeviceMessage
 * items and fills two batches kept in instance fields: real-time instrument records and chat text
 * messages. The SetUpload...ToProtoMessage methods then turn those fields into Base64 protobuf
 * strings, so they must run after it. The lookup helpers read the shared Builder.DeviceCache and
 * Builder.DeviceConfigCache tables. The static Send path keeps one lazily created web service
 * client and one session ID, which all threads share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using com.honeywell.guardian.LocationDataService.localhost;
using message;
using message.communication;
using Honeywell.Firesafety.MessageLibrary.locationdataservice;
using System.Threading;
using System.Threading.Tasks;
using com.honeywell.guardian.LocationDataService.implementation;
using message.realtime;
using System.Runtime.Serialization.Json;
using message.raeinstrument;
using message.calrovik;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.Configuration;
using System.Net;
using System.Data.SqlTypes;
using System.IO;
using ProtoBuf;

namespace com.honeywell.guardian.LocationDataService {
    /// <summary>
    /// This class prepares the Gas List, Device Status and IDs to be uploaded to the Portal.
    /// </summary>
    class RealtimeDataUploadHandler {

        /// <summary>
        /// This is used to get the message to be up to the portal
        /// </summary>
        public ReceiveInstrumentMessages m_ReceiveInstrumentMessages;

        /// <summary>
        /// This is used to get all the device messages to be uploaded to the portal
        /// </summary>
        public Hashtable m_objHtDeviceMessageList;

        /// <summary>
        /// This is used to initialize the objects needed to populate the device real-time information element to be uploaded to the portal.
        /// </summary>
        public BatchUpdateInstrumentRealtimeInfo aBatchUpdateInstrumentRealtimeInfo;

        /// <summary>
        /// This is used to populate the sensor data during the upload to fog.
        /// </summary>
        public IDXml aIDXml;

        /// <summary>
        /// this is used to populate the network status data to be uploaded to the portal.
        /// </summary>
        public StatusXml aStatusXml;

        /// <summary>
        /// This function enabled/disable Network Health Log
        /// </summary>
        /// <returns></returns>
        public bool GetNetworkHealthLogConfig()
        {
            // Reads the Builder flag on every call, so a change to
            // Builder.IsNetworkHealthLogEnabled takes effect on the next call without rebuilding
            // this object.
            bool isEnabled = Builder.IsNetworkHealthLogEnabled;
            return isEnabled;
        }

        /// <summary>
        /// This function enabled/disable Device Assignment Processing
        /// </summary>
        /// <returns></returns>
        public bool GetDeviceAssignmentConfig()
        {
            // Processing is on by default. Only the UAA assignment type turns it off; every other
            // EnumDeviceAssignmentType value returns true.
            bool isEnabled = true;
            if (Builder.DeviceAssignmentType == EnumDeviceAssignmentType.UAA)
            {
                isEnabled = false;
            }

            return isEnabled;
        }

        /// <summary>
        /// Adds the device message to the cache to be uploaded.
        /// </summary>
        /// <param name="piobjChatMessage">Object of type Chat Message.</param>
        public void AddDeviceMessageToList(ChatMessage piobjChatMessage)
        {
            try
            {
                // The table holds at most one message per device ID, so a newer message replaces
                // the older one for the same device rather than queuing beside it.
                if (null != m_objHtDeviceMessageList
                    && m_objHtDeviceMessageList.Contains(piobjChatMessage.DeviceID) == true)
                {
                    ChatMessage objChatMessage = (ChatMessage)m_objHtDeviceMessageList[piobjChatMessage.DeviceID];
                    // The status change is made on the replaced message object itself, so any
                    // other holder of that object also sees it become NotDelivered once it leaves
                    // this table.
                    if (EnumTextMessageDeliveryStatus.Delivered == objChatMessage.MessageDeliveryStatus)
                    {
                        objChatMessage.MessageDeliveryStatus = EnumTextMessageDeliveryStatus.NotDelivered;
                    }

                    // Removing first is required because Hashtable.Add throws ArgumentException
                    // when the key is already present.
                    m_objHtDeviceMessageList.Remove(piobjChatMessage.DeviceID);
                }

                // When m_objHtDeviceMessageList is null, the guard above is skipped and this Add
                // throws NullReferenceException. The catch below handles it, and the message is
                // not stored.
                m_objHtDeviceMessageList.Add(piobjChatMessage.DeviceID, piobjChatMessage);
            }
            catch (Exception ex)
            {
                // Failures are only logged. The caller gets no return value, so it cannot tell
                // whether the message was stored.
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName:AddDeviceMessageToList()", ex);
            }
        }

        /// <summary>
        /// Updates device config to FOG.
        /// </summary>
        /// <param name="piuintDevID">Device Id</param>
        /// <returns>Result</returns>
        public uint UpdateDeviceConfigToFog(UInt64 piuintDevID)
        {
            // Starts as InvalidParameter, so a device missing from Builder.DeviceCache, or present
            // with a null entry, returns that code unchanged.
            uint uintReturnValue = (uint)EnumReturnValues.InvalidParameter;
            try
            {
                if (null != Builder.DeviceCache
                    && Builder.DeviceCache.ContainsKey(piuintDevID) == true)
                {
                    // The cache stores untyped values, so the entry is cast back to DeviceCache. A
                    // null DeviceRealTimeInfo on it throws in the next lines and turns the result
                    // into ExceptionOccured.
                    DeviceCache objDeviceCache = (DeviceCache)Builder.DeviceCache[piuintDevID];
                    if (objDeviceCache != null)
                    {
                        DeviceConfigUpdate objDeviceConfig = new DeviceConfigUpdate();
                        objDeviceConfig.DeviceID = piuintDevID;
                        objDeviceConfig.DeviceOperatorID = objDeviceCache.DeviceRealTimeInfo.OperatorID;
                        objDeviceConfig.DeviceInfo = objDeviceCache.DeviceRealTimeInfo;
                        // Success here means only that the device was found in the cache and its
                        // real-time info could be read.
                        uintReturnValue = (uint)EnumReturnValues.Success;
                    }
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName:UpdateDeviceConfigToFog()", ex);
                uintReturnValue = (uint)EnumReturnValues.ExceptionOccured;

            }

            // Returns one of three codes: Success when the device was found, InvalidParameter when
            // it was not, and ExceptionOccured when reading the cached entry threw.
            return uintReturnValue;
        }

        /// <summary>
        /// This function gets the sensors information.
        /// </summary>
        /// <param name="piuintDeviceID">Device Id</param>
        /// <param name="piobjLstSensorsInfo">SensorsInfo list</param>
        /// <returns>Result</returns>
        public uint GetDeviceSensorsInfo(UInt64 piuintDeviceID, out List<GasInfoConfig> piobjLstSensorsInfo, out Boolean poblnBumpTestInPrg, out Boolean poblnCalibrationInPrg)
        {
            // Both out flags start as false and the list as null. A device that is not in the
            // cache returns InvalidParameter with those defaults.
            uint uintReturnValue = (uint)EnumReturnValues.InvalidParameter;
            List<GasInfoConfig> lstSensorInfo = null;
            poblnBumpTestInPrg = false;
            poblnCalibrationInPrg = false;

            try
            {
                if (null != Builder.DeviceCache
                    && Builder.DeviceCache.ContainsKey(piuintDeviceID) == true)
                {
                    DeviceCache objDeviceCache = (DeviceCache)Builder.DeviceCache[piuintDeviceID];
                    if (objDeviceCache != null)
                    {
                        // The out list is the cache's own List instance, not a copy, so a caller
                        // that edits it changes the cached device data as well.
                        lstSensorInfo = objDeviceCache.GasInfoConfigList;
                        // The bump test and calibration flags come from the same cached real-time
                        // info, so all three outputs describe one snapshot of the device.
                        poblnBumpTestInPrg = objDeviceCache.DeviceRealTimeInfo.BumpTestMode;
                        poblnCalibrationInPrg = objDeviceCache.DeviceRealTimeInfo.CalibrationMode;
                        uintReturnValue = (uint)EnumReturnValues.Success;
                    }
                }

                // Assigned after the lookup so the out parameter is set whether or not the device
                // was found.
                piobjLstSensorsInfo = lstSensorInfo;
            }
            catch (Exception ex)
            {
                // C# requires out parameters to be assigned on every exit path, so the catch
                // assigns whatever list was read before the exception, possibly null.
                piobjLstSensorsInfo = lstSensorInfo;
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName:GetDeviceSensorsInfo() ", ex);
                uintReturnValue = (uint)EnumReturnValues.ExceptionOccured;
            }

            return uintReturnValue;
        }

        /// <summary>
        /// Gets the device with specified device id, from device cache.
        /// </summary>
        /// <param name="piuintDevID">Device id.</param>
        /// <param name="poobjDevice">DeviceCache object.</param>
        public void GetDevice(UInt64 piuintDevID, out DeviceCache poobjDevice)
        {
            // Set before the try, so the caller receives null both when the device is absent and
            // when the lookup throws.
            poobjDevice = null;
            try
            {
                if (null != Builder.DeviceCache
                    && Builder.DeviceCache.ContainsKey(piuintDevID) == true)
                {
                    // Returns the cached object itself, so changes the caller makes to it show up
                    // for every other reader of Builder.DeviceCache.
                    poobjDevice = (DeviceCache)Builder.DeviceCache[piuintDevID];
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetDevice() ", ex);
            }
        }

        /// <summary>
        /// Gets all devices from the cache.
        /// </summary>
        /// <param name="poobjhtDevInfo">Hashtable devide objects.</param>
        /// <returns>Error code</returns>
        public uint GetConnectedDevices(out Hashtable poobjhtDevInfo)
        {
            // Starts as ExceptionOccured and becomes Success only after the whole cache has been
            // enumerated.
            uint uintReturnValue = (uint)EnumReturnValues.ExceptionOccured;
            Hashtable objhtDeviceInfo = new Hashtable();
            try
            {
                // There is no null check on Builder.DeviceCache here. A null cache throws, and the
                // caller gets ExceptionOccured with an empty table.
                IDictionaryEnumerator idEnum = Builder.DeviceCache.GetEnumerator();
                while (idEnum.MoveNext())
                {
                    // Null cache values are skipped. Each non-null entry contributes its
                    // DeviceRealTimeInfo, keyed by that info's DeviceID rather than by the cache
                    // key.
                    DeviceCache deviceCache = (DeviceCache)idEnum.Value;
                    if (deviceCache != null)
                    {
                        // Hashtable.Add throws on a duplicate key. If two cache entries report the
                        // same DeviceID, enumeration stops and the devices gathered so far are
                        // returned with ExceptionOccured.
                        objhtDeviceInfo.Add(deviceCache.DeviceRealTimeInfo.DeviceID, deviceCache.DeviceRealTimeInfo);
                    }
                }

                // The table is a new snapshot, but its values are the live DeviceRealTimeInfo
                // objects from the cache.
                poobjhtDevInfo = objhtDeviceInfo;
                uintReturnValue = (uint)EnumReturnValues.Success;
            }
            catch (Exception ex)
            {
                // On failure the partly filled table is still handed back, so callers should check
                // the return code before trusting it as complete.
                poobjhtDevInfo = objhtDeviceInfo;
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName:GetConnectedDevices() ", ex);
                uintReturnValue = (uint)EnumReturnValues.ExceptionOccured;
            }

            return uintReturnValue;
        }

        /// <summary>
        /// This function gets all the devices to be displayed in the search.
        /// </summary>
        /// <param name="pienmDevSearchType">Device Search Type.</param>
        /// <param name="pistrSearchString">Search String.</param>
        /// <param name="polstDevices">Device List.</param>
        /// <returns></returns>
        public uint GetDevicesOnSearch(EnumDeviceSearchType pienmDevSearchType, string pistrSearchString, out List<DeviceInfo> polstDevices)
        {
            // The result stays ExceptionOccured, with a null device list, both when an exception
            // occurs and when the search type is Unknown or the search string is empty.
            uint uintReturnValue = (uint)EnumReturnValues.ExceptionOccured;
            List<DeviceInfo> objlstDevices = null;
            Boolean blnResult = false;
            try
            {
                // Trim runs before the null test. A null search string therefore throws here and
                // reaches the catch, giving ExceptionOccured.
                pistrSearchString = pistrSearchString.Trim();
                if (pienmDevSearchType != EnumDeviceSearchType.Unknown && pistrSearchString != null && pistrSearchString != String.Empty)
                {
                    StringBuilder sb = new StringBuilder(pistrSearchString);
                    // Each asterisk becomes ".*" before matching. For example, "AB*12" becomes
                    // "AB.*12", which is then passed to Utility.CompareStrings against every
                    // device value.
                    if (pistrSearchString.Contains("*"))
                    {
                        sb.Replace("*", ".*");
                    }

                    pistrSearchString = sb.ToString();

                    // Each case below enumerates the whole device cache and keeps the
                    // DeviceRealTimeInfo of each entry whose chosen field matches the pattern.
                    IDictionaryEnumerator idEnum = null;
                    switch (pienmDevSearchType)
                    {
                        case EnumDeviceSearchType.DeviceSerialNumber:
                            objlstDevices = new List<DeviceInfo>();
                            idEnum = Builder.DeviceCache.GetEnumerator();
                            while (idEnum.MoveNext())
                            {
                                DeviceCache deviceCache = (DeviceCache)idEnum.Value;
                                // Reset for each device so a match on an earlier entry cannot
                                // carry over to an entry that has no real-time info.
                                blnResult = false;
                                if (deviceCache != null && deviceCache.DeviceRealTimeInfo != null)
                                {
                                    blnResult = Utility.CompareStrings(deviceCache.DeviceRealTimeInfo.DeviceSN, pistrSearchString);
                                }

                                // Entries with a null cache value or null real-time info leave
                                // blnResult false and are never added, so the list never contains
                                // nulls.
                                if (blnResult == true)
                                {
                                    objlstDevices.Add(deviceCache.DeviceRealTimeInfo);
                                }
                            }
                            uintReturnValue = (uint)EnumReturnValues.Success;
                            break;
                        // Same scan as the serial-number case, but the pattern is compared with
                        // the operator ID recorded on the device.
                        case EnumDeviceSearchType.DeviceOperatorID:
                            objlstDevices = new List<DeviceInfo>();
                            idEnum = Builder.DeviceCache.GetEnumerator();
                            while (idEnum.MoveNext())
                            {
                                DeviceCache deviceCache = (DeviceCache)idEnum.Value;
                                blnResult = false;
                                if (deviceCache != null && deviceCache.DeviceRealTimeInfo != null)
                                {
                                    blnResult = Utility.CompareStrings(deviceCache.DeviceRealTimeInfo.OperatorID, pistrSearchString);
                                }

                                if (blnResult == true)
                                {
                                    objlstDevices.Add(deviceCache.DeviceRealTimeInfo);
                                }
                            }
                            uintReturnValue = (uint)EnumReturnValues.Success;
                            break;
                        // Same scan, comparing the pattern with the device ID written as uppercase
                        // hexadecimal without leading zeros.
                        case EnumDeviceSearchType.DeviceMACID:
                            objlstDevices = new List<DeviceInfo>();
                            idEnum = Builder.DeviceCache.GetEnumerator();
                            while (idEnum.MoveNext())
                            {
                                DeviceCache deviceCache = (DeviceCache)idEnum.Value;
                                blnResult = false;
                                if (deviceCache != null && deviceCache.DeviceRealTimeInfo != null)
                                {
                                    // ToString("X") renders the 64-bit ID in hex. For example, ID
                                    // 6699 becomes "1A2B", so a search for "1A*" becomes "1A.*"
                                    // and is compared with that text.
                                    blnResult = Utility.CompareStrings(deviceCache.DeviceRealTimeInfo.DeviceID.ToString("X"), pistrSearchString);
                                }

                                if (blnResult == true)
                                {
                                    objlstDevices.Add(deviceCache.DeviceRealTimeInfo);
                                }
                            }
                            uintReturnValue = (uint)EnumReturnValues.Success;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName:GetDevicesOnSearch() : ", ex);
                uintReturnValue = (uint)EnumReturnValues.ExceptionOccured;
            }

            // An empty list with Success means the search ran and nothing matched. A null list
            // means the search was rejected or failed.
            polstDevices = objlstDevices;
            return uintReturnValue;
        }

        /// <summary>
        /// Send notification message.
        /// </summary>
        /// <param name="message">The string need to send.</param>
        public static void SendNotificationMessage(string message)
        {
            // The try covers only scheduling the task. Exceptions thrown inside the task body are
            // not caught here.
            try
            {
                // The notification is posted on a thread-pool task and the method returns at once,
                // without waiting for the send or reading its result.
                Task.Factory.StartNew(() =>
                {
                    messagePost post = new messagePost();
                    post.message_content = message;
                    // The message type marks this post as a real-time notification. The text is
                    // passed unchanged as the content.
                    post.message_type = (int)enmMessagePostType.RealtimeNotification;

                    // Wrapped in AddmessagePost because SendMessage uses the runtime type's full
                    // name as the message class sent to the service.
                    SendMessage<AddmessagePost>(new AddmessagePost() { message_post = post});
                });
            }
            catch { }
            return;
        }

        /// <summary>
        /// Send message to PRG.
        /// </summary>
        /// <typeparam name="T">Message type</typeparam>
        /// <param name="message">Message instance</param>
        /// <returns>Return true or false</returns>
        public static bool SendMessage<T>(T message)
        {
            try
            {
                // Serializes to a Base64 protobuf string. When serialization fails this is null,
                // and Send then returns false without calling the service.
                string strMemoryStream = SetObjectToProtoMessage<T>(message);
                // The full name of the message's runtime type is sent as the message class. A null
                // message throws here, and the catch below turns that into false.
                return Send(strMemoryStream, message.GetType().FullName);
            }
            catch { }

            // Reached only when serialization or sending threw. Every exception is swallowed, so
            // false is the caller's only signal.
            return false;
        }

        /// <summary>
        /// Holds the session ID shared by every Send call. It stays empty until a StartSession call
        /// succeeds with a non-empty ID.
        /// </summary>
        static string m_stringSessionId = "";
        /// <summary>
        /// Holds the web service client shared by all threads. It is created lazily inside the lock
        /// and reset to null after any exception in Send, so the next call builds a new one.
        /// </summary>
        static localhost.managementsvc m_ManagementSvc = null;
        /// <summary>
        /// Guards creation and replacement of the shared client, and the first StartSession call.
        /// </summary>
        static object m_lockManagementSvc = new object();
        /// <summary>
        /// Send messages to PRG.
        /// </summary>
        /// <param name="strMemoryStream">MemoryStream string.</param>
        /// <param name="strMessageClass">Requested message Class.</param>
        /// <returns>Return true or false</returns>
        public static bool Send(string strMemoryStream, string strMessageClass)
        {
            // A null payload, which SetObjectToProtoMessage returns on failure, is rejected before
            // any service call.
            if (strMemoryStream == null)
                return false;

            try
            {
                int intReturnValue = -1;
                localhost.managementsvc objManagementSvc;
                // Create web service session 
                lock (m_lockManagementSvc)
                {
                    // The client is created only when none exists, either on the first call or
                    // after a previous exception cleared it.
                    if (m_ManagementSvc == null)
                    {
                        m_ManagementSvc = new localhost.managementsvc();
                    }
                    // This call keeps its own reference, so a failing call on another thread that
                    // drops the shared client does not leave it with null.
                    objManagementSvc = m_ManagementSvc;

                    // A session is started only while no session ID is held. If StartSession
                    // fails, the ID stays empty and the send below runs with the empty ID.
                    if (string.IsNullOrEmpty(m_stringSessionId))
                    {
                        string stringNewSessionId = string.Empty;
                        intReturnValue = objManagementSvc.StartSession(out stringNewSessionId);
                        if (intReturnValue == (int)EnumReturnValues.Success && false == string.IsNullOrEmpty(stringNewSessionId))
                        {
                            m_stringSessionId = stringNewSessionId;
                        }
                    }
                }

                // Send messages to PRG by web service request
                string stringMemoryStream = string.Empty;
                // The send runs outside the lock, so calls from several threads can overlap. Each
                // call uses the session ID held at the moment it reads the field.
                intReturnValue = objManagementSvc.SendMessage(m_stringSessionId, strMessageClass, strMemoryStream, (int)enmRequestType.InsertR, out stringMemoryStream);
                // An expired session is retried once with a new session. The method returns true
                // only when the portal accepted the message.
                if (intReturnValue == (int)EnumInterfaceErrorCodes.IEC_SessionNotFound)
                {
                    string stringNewSessionId = string.Empty;
                    intReturnValue = objManagementSvc.StartSession(out stringNewSessionId);
                    // The new session ID is stored only when the restart succeeds. Otherwise the
                    // restart's own failure code flows into the check below and the method returns
                    // false.
                    if (intReturnValue == (int)EnumReturnValues.Success && false == string.IsNullOrEmpty(stringNewSessionId))
                    {
                        m_stringSessionId = stringNewSessionId;
                        intReturnValue = objManagementSvc.SendMessage(m_stringSessionId, strMessageClass, strMemoryStream, (int)enmRequestType.InsertR, out stringMemoryStream);
                    }
                }
                // Any result other than IEC_Success, including a session that still cannot be
                // found after the retry, returns false.
                if (intReturnValue != (int)EnumInterfaceErrorCodes.IEC_Success)
                    return false;
            }
            catch (Exception ex)
            {
                lock (m_lockManagementSvc)
                {
                    // Only the client is dropped. The session ID is kept, so the next call reuses
                    // it and relies on the session-not-found retry if it has expired.
                    m_ManagementSvc = null; // Wait for next time to create the client again.
                }
                
                // Logged after the lock is released, so logging does not hold up other threads
                // waiting for the client.
                applicationlogger.ApplicationLogger.Instance.LogFATALException("Send data to prg ", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the HTTP response depending on the url and the streamString.
        /// </summary>
        /// <param name="url">Url address passed.</param>
        /// <param name="streamString">MemoryStream buffer.</param>
        /// <param name="timeout">Timeout Value</param>
        /// <param name="userAgent">Browser used for the service.</param>
        /// <param name="requestEncoding">Encoding used by the browser.</param>
        /// <param name="cookies">Cookies collection</param>
        /// <returns>Returns the HTTP response.</returns>
        private static HttpWebResponse CreatePostHttpResponse(string url, 
                                                              string streamString,
                                                              int? timeout,
                                                              string userAgent, 
                                                              Encoding requestEncoding, 
                                                              CookieCollection cookies) 
        {
            // Validation, setup and writing the body are inside the try so their errors are logged
            // before being rethrown. GetResponse at the end is outside it.
            HttpWebRequest objHttpWebRequest = null;
            try
            {
                // An empty URL is treated the same as a null one and throws ArgumentNullException.
                if (string.IsNullOrEmpty(url))
                {
                    throw new ArgumentNullException("url");
                }
                // The encoding is required even when there is no body, because it is checked
                // before the body is known to be empty.
                if (requestEncoding == null)
                {
                    throw new ArgumentNullException("requestEncoding");
                }

                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    // ServicePointManager.ServerCertificateValidationCallback is process-wide.
                    // Setting it here changes certificate checking for every later HTTPS request
                    // in the process, not only this one.
                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                    objHttpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                    // HTTPS requests are pinned to HTTP/1.1. Plain HTTP requests keep the
                    // framework default version.
                    objHttpWebRequest.ProtocolVersion = HttpVersion.Version11;
                }
                else
                {
                    objHttpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                }

                // An empty soapAction header is always added, even though the body is sent as a
                // form-encoded POST.
                objHttpWebRequest.Headers.Add("soapAction", "");
                objHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
                objHttpWebRequest.Method = "POST";
                if (!string.IsNullOrEmpty(userAgent))
                {
                    objHttpWebRequest.UserAgent = userAgent;
                }
                else
                {
                    // When no user agent is supplied, the fixed agent string "gSOAP/2.8" is sent
                    // instead.
                    objHttpWebRequest.UserAgent = "gSOAP/2.8";
                }

                // Without a timeout value, HttpWebRequest keeps its own default timeout.
                if (timeout.HasValue)
                {
                    objHttpWebRequest.Timeout = timeout.Value;
                }

                // A new cookie container is created for each request, so cookies received in the
                // response are not reused across calls.
                if (cookies != null)
                {
                    objHttpWebRequest.CookieContainer = new CookieContainer();
                    objHttpWebRequest.CookieContainer.Add(cookies);
                }

                // A null or empty body skips opening the request stream, and the POST is sent with
                // no body.
                if (streamString != null && streamString.Length > 0)
                {
                    // The string is encoded with the caller's encoding. The resulting byte count,
                    // not the character count, is the length written.
                    byte[] data = requestEncoding.GetBytes(streamString);
                    using (Stream stream = objHttpWebRequest.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("CreatePostHttpResponse", ex);
                // A request that could not be built or written is not sent; the caller gets the
                // error.
                throw;
            }

            // GetResponse sends the request and waits for the reply. HttpWebRequest throws
            // WebException for non-success HTTP statuses, and that exception reaches the caller
            // without being logged here.
            return objHttpWebRequest.GetResponse() as HttpWebResponse;
        }

        /// <summary>
        /// This function checks the certificate validation result.
        /// </summary>
        /// <param name="sender">Object of type Sender.</param>
        /// <param name="certificate">Certificate.</param>
        /// <param name="chain">Certificate chain.</param>
        /// <param name="errors">Policy errors.(if any)</param>
        /// <returns>True if the certificate has no policy errors.</returns>
        private static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            // A certificate is accepted only when SslPolicyErrors is None. Any name mismatch,
            // unavailable certificate or chain error rejects the connection.
            return errors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Converts the device real-time data to a Base64 protobuf message to be uploaded to the portal.
        /// </summary>
        /// <returns>Base64 string for real-time device information.</returns>
        public string SetUploadDeviceRealtimeInfoToProtoMessage()
        {
            // Stays null unless the batch exists and has a record list, so callers can tell there
            // is nothing to upload.
            string SendMessage = null;
            try
            {
                // Reads the batch left by the last GetUploadDeviceRealtimeInfo call. That method
                // replaces the batch on each run, so this must be called before the next run.
                if (null != aBatchUpdateInstrumentRealtimeInfo &&
                    null != aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info)
                {
                    MemoryStream memoryStream = new MemoryStream();
                    // The record list is checked only for null, so an empty batch still serializes
                    // to a short, non-null string.
                    ProtoBuf.Serializer.Serialize(memoryStream, aBatchUpdateInstrumentRealtimeInfo);
                    // Base64 makes the binary protobuf bytes safe to carry as a string in the web
                    // service call.
                    SendMessage = Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            catch (Exception ex)
            {
                // A serialization failure is logged and null is returned, the same result as
                // having no data.
                applicationlogger.ApplicationLogger.Instance.LogFATALException("SetUploadDeviceRealtimeInfoToProtoMessage", ex);
            }

            return SendMessage;
        }

        /// <summary>
        /// Converts the device messages to a Base64 protobuf message.
        /// </summary>
        /// <returns>Base64 string.</returns>
        public string SetUploadDeviceTextMessageToProtoMessage()
        {
            // Stays null when there are no messages or serialization fails.
            string SendMessage = null;
            try
            {
                // Unlike the real-time batch, an empty message list returns null. A null
                // instrument_messages list throws inside the try and also ends in null.
                if (null != m_ReceiveInstrumentMessages &&
                    m_ReceiveInstrumentMessages.instrument_messages.Count > 0)
                {
                    MemoryStream memoryStream = new MemoryStream();
                    // Serializes the message batch that the last GetUploadDeviceRealtimeInfo call
                    // filled from DeviceChatMessage entries.
                    ProtoBuf.Serializer.Serialize(memoryStream, m_ReceiveInstrumentMessages);
                    SendMessage = Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("SetUploadDeviceTextMessageToProtoMessage", ex);
            }

            return SendMessage;
        }

        /// <summary>
        /// Convert any instance to ProtoMessage.
        /// </summary>
        /// <typeparam name="T">Type of instance</typeparam>
        /// <param name="obj">Specific instance</param>
        /// <returns>Base64 string of ProtoMessage</returns>
        public static string SetObjectToProtoMessage<T>(T obj)
        {
            // Returns null on failure. Send checks for null, so a type that cannot be serialized
            // ends up as a false send result rather than an exception.
            string SendMessage = null;
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                // Serializer.Serialize<T> uses the static type T. The type name Send transmits
                // comes from GetType, so the two can differ when T is a base type.
                ProtoBuf.Serializer.Serialize(memoryStream, obj);
                SendMessage = Convert.ToBase64String(memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("SetObjectToProtoMessage", ex);
            }

            return SendMessage;
        }

        /// <summary>
        /// This function gets the device information based on ID and fills a new strucure to be uploaded to the portal.
        /// </summary>
        /// <param name="aUploadDeviceMessageList"></param>
        public void GetUploadDeviceRealtimeInfo(List<DeviceMessage> aUploadDeviceMessageList)
        {
            try
            {
                // Both batches are replaced at the start of every call, so results from the
                // previous call are gone. Serialize them before calling again.
                aBatchUpdateInstrumentRealtimeInfo = new BatchUpdateInstrumentRealtimeInfo();
                m_ReceiveInstrumentMessages = new ReceiveInstrumentMessages();

                // An empty input list leaves both batches empty and skips the JSON debug logging
                // below.
                if (aUploadDeviceMessageList.Count > 0)
                {
                    for (int i = 0; i < aUploadDeviceMessageList.Count; i++)
                    {
                        DeviceMessage tempDeviceMessage = aUploadDeviceMessageList[i];
                        // The device ID comes from the message payload's type. Message types
                        // GetDeviceID does not read yield 0.
                        UInt64 DeviceID = GetDeviceID(tempDeviceMessage);
                        // Only ActiveEvent, the two exit kinds, DeviceChatMessage and
                        // DeviceRealTimeStateChange produce output. Every other message type is
                        // passed over silently.
                        switch (tempDeviceMessage.MessageType)
                        {
                            case EnumMessage.ActiveEvent:
                                {
                                    // The batch was just created at the top of the method, so this
                                    // null check only matters if the field is changed while the
                                    // loop runs.
                                    if (aBatchUpdateInstrumentRealtimeInfo == null)
                                    {
                                        aBatchUpdateInstrumentRealtimeInfo = new BatchUpdateInstrumentRealtimeInfo();
                                    }

                                    // Events for devices missing from Builder.DeviceConfigCache
                                    // get no common info and are dropped without a log entry.
                                    InstrumentCommonInfo iCommonInfo = GetInstrumentCommonInfo(DeviceID);
                                    if (iCommonInfo != null)
                                    {
                                        InstrumentRealtimeInfo iInfo = new InstrumentRealtimeInfo();
                                        iInfo.common_info = iCommonInfo;

                                        EventLog EventLog = (EventLog)tempDeviceMessage.Message;
                                        if (iInfo.basic_info == null)
                                        {
                                            iInfo.basic_info = new InstrumentRealtimeBaiscInfo();
                                        }

                                        if (iInfo.incident_info == null)
                                        {
                                            iInfo.incident_info = new InstrumentIncidentInfo();
                                        }

                                        // Historical events add nothing. Live events add a record
                                        // only when the event state is Alarm, so other live event
                                        // states are built here but never added to the batch.
                                        if (!EventLog.IsHistoricalEvent)
                                        {
                                            iInfo.incident_info.gmt_timestamp = (System.Int64)Utility.ConvertToTime_T(EventLog.DeviceTimeStamp.ToUniversalTime());
                                            iInfo.basic_info.from_protocol = (int)EnumFromProtocol.honeywellAPI2014;
                                            iInfo.basic_info.device_active = DeviceActive.ACTIVE_DEVICE;
                                            DeviceCache dc = null;
                                            // Used below to start from the device's last cached
                                            // record, so an alarm upload carries the sensors and
                                            // status it already had.
                                            if (Builder.DeviceCache.ContainsKey(DeviceID))
                                            {
                                                dc = (DeviceCache)Builder.DeviceCache[DeviceID];
                                            }

                                            if (EventLog.EventState == EnumEventType.Alarm)
                                            {
                                                iInfo.record_info = new InstrumentRecordInfo();
                                                // These defaults apply only when no cached record
                                                // exists. Otherwise the whole record is replaced
                                                // below, including this timestamp.
                                                iInfo.record_info.gmt_timestamp = (System.Int64)Utility.ConvertToTime_T(EventLog.DeviceTimeStamp.ToUniversalTime());
                                                iInfo.record_info.instrument_fault_status = 0;
                                                iInfo.record_info.power_type = 0;
                                                iInfo.record_info.app_alarm = 0;
                                                iInfo.record_info.hardware_info = 0;
                                                iInfo.record_info.instrument_alarm_status = (uint)EnumDeviceAlarmStatus.NORMAL;
                                                // Every Alarm event is uploaded with the
                                                // sensor-alarm incident type, whatever its EventID
                                                // turns out to be.
                                                iInfo.incident_info.iit_type = (uint)EnumDeviceInstrumentIncidentType.ENS_SENSOR_ALRAM;
                                                if (dc != null && dc.InstrumentRealtimeInfo != null && dc.InstrumentRealtimeInfo.record_info != null)
                                                {
                                                    // This assigns the cached record object itself, not
                                                    // a copy. The status, fault and reading changes that
                                                    // follow also change the record held in
                                                    // Builder.DeviceCache.
                                                    iInfo.record_info = dc.InstrumentRealtimeInfo.record_info;
                                                }

                                                // Either the SENSOR_FAULT message type or event ID
                                                // 1205 marks both the instrument alarm status and
                                                // the fault status.
                                                if (EventLog.EventID == (int)InboundMessageTypes.SENSOR_FAULT || EventLog.EventID == 1205)
                                                {
                                                    iInfo.record_info.instrument_alarm_status = (uint)EnumDeviceAlarmStatus.FAULT;
                                                    iInfo.record_info.instrument_fault_status = (uint)EnumDeviceFaultStatus.SENSOR_FAULT;
                                                }

                                                // Man-down and panic both raise the instrument to
                                                // EVAC and differ only in the app_alarm code. If
                                                // neither matches, app_alarm keeps its current
                                                // value, which is 0 for a fresh record.
                                                if (EventLog.EventID == (int)InboundMessageTypes.MAN_DOWN_ALARM)
                                                {
                                                    iInfo.record_info.instrument_alarm_status = (uint)EnumDeviceAlarmStatus.EVAC;
                                                    iInfo.record_info.app_alarm = (uint)EnumWifiRSSIType.ManDown; //Man Down Alarm
                                                }
                                                else if (EventLog.EventID == (int)InboundMessageTypes.PANIC_ALARM)
                                                {
                                                    iInfo.record_info.instrument_alarm_status = (uint)EnumDeviceAlarmStatus.EVAC;
                                                    iInfo.record_info.app_alarm = (uint)EnumWifiRSSIType.PanicAlarm; //Panic Alarm
                                                }

                                                // Event IDs 1 to 4 are sensor alarms. The event's
                                                // Fgeneric value is the reading, and its EventData
                                                // carries the gas ID used to find the sensor.
                                                if (EventLog.EventID >= 1 && EventLog.EventID <= 4)
                                                {
                                                    iInfo.record_info.instrument_alarm_status = (uint)EnumDeviceAlarmStatus.EVAC;
                                                    SensorRecordInfo sInfo = new SensorRecordInfo();
                                                    sInfo.reading = EventLog.Fgeneric;
                                                    sInfo.common_info = GetSensorCommonInfoByGasID(EventLog.DeviceID, (int)EventLog.EventData);

                                                    // When the gas ID matches no configured sensor, the
                                                    // loop moves on to the next message and this whole
                                                    // alarm entry is dropped, not just the sensor
                                                    // update.
                                                    if (sInfo.common_info == null)
                                                    {
                                                        continue;
                                                    }

                                                    // Only sensor records already in the cached record
                                                    // are updated. A device with no cached record or
                                                    // sensor list still gets an entry, but with no
                                                    // sensor readings.
                                                    if (dc != null && iInfo.record_info.sensor_record_info != null)
                                                    {
                                                        for (int temp = 0; temp < iInfo.record_info.sensor_record_info.Count; temp++)
                                                        {
                                                            // Sensors are matched by the converted sensor_id.
                                                            // For example, a LOW event (ID 1) for a gas whose
                                                            // sensor_id matches entry 2 sets that entry's
                                                            // reading and LOW status, and the break stops at the
                                                            // first match.
                                                            if (sInfo.common_info.sensor_id == iInfo.record_info.sensor_record_info[temp].common_info.sensor_id)
                                                            {
                                                                iInfo.record_info.sensor_record_info[temp].reading = sInfo.reading;

                                                                #region Alarm Conversion 

                                                                if (EventLog.EventID == 1)// LOW
                                                                {
                                                                    iInfo.record_info.sensor_record_info[temp].sensor_alarm_status = (uint)EnumSensorAlarmStatus.LOW;
                                                                    break;
                                                                }

                                                                if (EventLog.EventID == 2)// HIGH
                                                                {
                                                                    iInfo.record_info.sensor_record_info[temp].sensor_alarm_status = (uint)EnumSensorAlarmStatus.HIGH;
                                                                    break;
                                                                }

                                                                if (EventLog.EventID == 3)// TWA
                                                                {
                                                                    iInfo.record_info.sensor_record_info[temp].sensor_alarm_status = (uint)EnumSensorAlarmStatus.TWA;
                                                                    break;
                                                                }

                                                                if (EventLog.EventID == 4)// STEL
                                                                {
                                                                    iInfo.record_info.sensor_record_info[temp].sensor_alarm_status = (uint)EnumSensorAlarmStatus.STEL;
                                                                    break;
                                                                }

                                                                if (EventLog.EventID == (int)InboundMessageTypes.OUT_OF_RANGE)
                                                                {
                                                                    // Sets a bare status code written inline rather than
                                                                    // an EnumSensorAlarmStatus member. The adjacent
                                                                    // comment names its meaning.
                                                                    iInfo.record_info.sensor_record_info[temp].sensor_alarm_status = 2; // Out of range
                                                                    break;
                                                                }

                                                                if (EventLog.EventID == (int)InboundMessageTypes.ZERO_FAILURE)
                                                                {
                                                                    iInfo.record_info.sensor_record_info[temp].sensor_alarm_status = 4; // Zero failure
                                                                    break;
                                                                }

                                                                #endregion
                                                            }
                                                        }
                                                    }
                                                }

                                                // The radio serial is set whether the record is new
                                                // or cached, so every uploaded alarm record carries
                                                // the WiFi radio marker.
                                                if (iInfo.record_info.radio_data == null)
                                                {
                                                    iInfo.record_info.radio_data = new RadioData();
                                                }
                                                iInfo.record_info.radio_data.serial_number = ParserInclude.STR_RADIO_DATA_WIFI;

                                                // Added only after all the edits above, so the entry
                                                // goes into the batch fully built.
                                                aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Add(iInfo);
                                            }
                                        }
                                    }
                                }
                                break;
                            case EnumMessage.DeviceExit:
                            // A graceful exit and an ungraceful exit share one path. Both upload
                            // an inactive session-close entry for the device.
                            case EnumMessage.UpdateClientWithUngracefulExitDevices:
                                {
                                    if (aBatchUpdateInstrumentRealtimeInfo == null)
                                    {
                                        aBatchUpdateInstrumentRealtimeInfo = new BatchUpdateInstrumentRealtimeInfo();
                                    }

                                    // The payload is the device's cache entry at the time it
                                    // exited. Its location is what gets attached to the closing
                                    // record.
                                    DeviceCache DeviceCache = (DeviceCache)tempDeviceMessage.Message;
                                    // Common info comes from the config cache, so the exit is
                                    // still reported even though the device-cache entry is removed
                                    // further down.
                                    InstrumentCommonInfo iCommonInfo = GetInstrumentCommonInfo(DeviceID);
                                    if (iCommonInfo != null)
                                    {
                                        InstrumentRealtimeInfo iInfo = new InstrumentRealtimeInfo();
                                        iInfo.common_info = iCommonInfo;
                                        if (iInfo.common_info != null)
                                        {
                                            if (iInfo.basic_info == null)
                                            {
                                                iInfo.basic_info = new InstrumentRealtimeBaiscInfo();
                                            }

                                            iInfo.basic_info.from_protocol = (int)EnumFromProtocol.honeywellAPI2014;
                                            iInfo.basic_info.device_active = DeviceActive.INACTIVE_DEVICE;
                                            iInfo.basic_info.is_active = false;

                                            iInfo.incident_info = new InstrumentIncidentInfo();
                                            // Session close is stamped with the current UTC time,
                                            // not the device's own time.
                                            iInfo.incident_info.gmt_timestamp = (System.Int64)Utility.ConvertToTime_T(System.DateTime.UtcNow);
                                            iInfo.incident_info.iit_type = (uint)EnumDeviceInstrumentIncidentType.ENS_SESSION_CLOSE;
                                            // A record only to carry the exit location, when there is one.
                                            if (DeviceCache.LocationRSSIInfo != null)
                                                iInfo.record_info = new InstrumentRecordInfo();
                                            aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Add(iInfo);

                                            // Count - 1 is the entry just added. Without a record
                                            // created above, GetDeviceEventLocationProperties
                                            // returns at once and the entry carries no location.
                                            GetDeviceEventLocationProperties(DeviceCache.LocationRSSIInfo, aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Count - 1);
                                            // The device leaves Builder.DeviceCache here. Later
                                            // messages in the same batch for this device find no
                                            // cached entry, so alarm events fall back to their
                                            // default record and real-time results are no longer
                                            // cached.
                                            Builder.DeviceCache.Remove(DeviceCache.DeviceRealTimeInfo.DeviceID);
                                        }
                                    }
                                }

                                break;

                            case EnumMessage.DeviceChatMessage:
                                {
                                    // Chat messages feed the separate message batch, not the
                                    // real-time records.
                                    ChatMessage objChatMessage = (ChatMessage)tempDeviceMessage.Message;
                                    // The serial number comes from the config cache. Messages from
                                    // unconfigured devices have no serial and are skipped.
                                    string deviceSN = GetDeviceSN(objChatMessage.DeviceID);
                                    if (false == string.IsNullOrEmpty(deviceSN))
                                    {
                                        InstrumentMessage mess = new InstrumentMessage();
                                        mess.instrument_sn = deviceSN;
                                        // The device timestamp is converted to UTC and then to
                                        // seconds since the Unix epoch, through
                                        // Utility.ConvertToTime_T.
                                        mess.gmt_timestamp = (System.Int64)Utility.ConvertToTime_T(objChatMessage.TimeStamp.ToUniversalTime());
                                        mess.message_content = objChatMessage.MsgText;
                                        m_ReceiveInstrumentMessages.instrument_messages.Add(mess);
                                    }
                                }
                                break;
                            case EnumMessage.DeviceRealTimeStateChange:
                                {
                                    DeviceCache DeviceCache = (DeviceCache)tempDeviceMessage.Message;
                                    // Packets without sensor data are logged and skipped, so a
                                    // device is never uploaded with an empty sensor list.
                                    if (DeviceCache.GasInfoConfigList == null || DeviceCache.GasInfoConfigList.Count == 0)
                                    {
                                        string logMes = string.Format("Discard Data: No sensor information.", DeviceCache.DataTimeThisPacket);
                                        applicationlogger.ApplicationLogger.Instance.LogINFOString(logMes);
                                        continue;
                                    }

                                    if (aBatchUpdateInstrumentRealtimeInfo == null)
                                    {
                                        aBatchUpdateInstrumentRealtimeInfo = new BatchUpdateInstrumentRealtimeInfo();
                                    }

                                    InstrumentRealtimeInfo iInfo = new InstrumentRealtimeInfo();
                                    iInfo.common_info = GetInstrumentCommonInfo(DeviceID);
                                    if (iInfo.common_info != null)
                                    {
                                        // A bad device clock on a live packet raises a real-time
                                        // notification but does not stop the upload. Historical
                                        // packets never notify.
                                        if (DeviceCache.IsValidDataTime == false && DeviceCache.IsHistoricalData == false)
                                        {
                                            string deviceInfo = string.Format("{0}({1}) Time({2}) is invalid, please set the correct time for it.", iInfo.common_info.product_name, iInfo.common_info.serial_number, DeviceCache.DataTimeThisPacket);
                                            // The notification is sent in the background through
                                            // SendNotificationMessage and is not awaited, so
                                            // building the batch continues at once.
                                            SendNotificationMessage(deviceInfo);
                                        }


                                        //To not upload device configurations, when fog downloads device configurations from PRG. 
                                        if (DeviceCache.IsHistoricalData == false)
                                        {
                                            // The record and radio defaults set here are what the
                                            // three fill-in calls below start from and overwrite.
                                            iInfo.basic_info = new InstrumentRealtimeBaiscInfo();
                                            iInfo.basic_info.from_protocol = (int)EnumFromProtocol.honeywellAPI2014;
                                            iInfo.basic_info.device_active = DeviceActive.ACTIVE_DEVICE;
                                            iInfo.basic_info.is_active = true;
                                            iInfo.record_info = new InstrumentRecordInfo();
                                            iInfo.record_info.radio_data = new RadioData();
                                            iInfo.record_info.radio_data.serial_number = ParserInclude.STR_RADIO_DATA_WIFI;
                                            iInfo.record_info.instrument_fault_status = 0;
                                            iInfo.record_info.power_type = 0;
                                            iInfo.record_info.app_alarm = 0;
                                            iInfo.record_info.hardware_info = 0;
                                            iInfo.record_info.instrument_alarm_status = 0;
                                            // The entry is added before it is filled. Each helper
                                            // finds it again by index, so the index must be taken
                                            // right after this Add.
                                            aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Add(iInfo);
                                            // Order matters. Device alarms are set first, then
                                            // location, and the sensor pass last can still raise
                                            // the instrument to EVAC for low oxygen on fixed
                                            // devices.
                                            GetDeviceRealtimeProperties(tempDeviceMessage, aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Count - 1);
                                            GetDeviceRealtimeLocationProperties(tempDeviceMessage, aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Count - 1);
                                            GetSensorRealtimeArray(tempDeviceMessage, aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Count - 1);

                                            //Cache latest data for PRG service tools
                                            if (Builder.DeviceCache.ContainsKey(DeviceID))
                                            {
                                                DeviceCache cachedDevice = (DeviceCache)Builder.DeviceCache[DeviceID];
                                                if (null == cachedDevice.InstrumentRealtimeInfo)
                                                {
                                                    // The first real-time result for a device is cached
                                                    // no matter what its timestamp is.
                                                    cachedDevice.InstrumentRealtimeInfo = iInfo;
                                                }
                                                else if (null != iInfo.record_info)
                                                {
                                                    if (null != cachedDevice.InstrumentRealtimeInfo.record_info)
                                                    {
                                                        // For example, a cached timestamp of 1000 is
                                                        // replaced by a new one of 1005, but kept when the
                                                        // new timestamp is 1000 or 990.
                                                        if (iInfo.record_info.gmt_timestamp > cachedDevice.InstrumentRealtimeInfo.record_info.gmt_timestamp)
                                                        {
                                                            cachedDevice.InstrumentRealtimeInfo = iInfo;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        cachedDevice.InstrumentRealtimeInfo = iInfo;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                        }
                    }
                }

                /* Serialize BatchUpdateInstrumentRealtimeInfo to JSON and log all information */
                if (null != aBatchUpdateInstrumentRealtimeInfo && null != aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info && aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Count > 0)
                {
                    applicationlogger.ApplicationLogger.Instance.LogDEBUGInformation("=========================== Device Real-time Data Upload to PRG Begin =================================");
                    applicationlogger.ApplicationLogger.Instance.LogDEBUGInformation("BatchUpdateInstrumentRealtimeInfo Count: " + aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Count.ToString());

                    JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
                    // Null fields are left out of the logged JSON, so unused record parts do not
                    // fill the log.
                    jsonSettings.NullValueHandling = NullValueHandling.Ignore;
                    string inputJSONString = JsonConvert.SerializeObject(aBatchUpdateInstrumentRealtimeInfo, Newtonsoft.Json.Formatting.Indented, jsonSettings);
                    applicationlogger.ApplicationLogger.Instance.LogDEBUGInformation(inputJSONString);

                    applicationlogger.ApplicationLogger.Instance.LogDEBUGInformation("=========================== Device Real-time Data Upload to PRG End =================================");
                }

                /* Serialize ReceiveInstrumentMessages to JSON and log all information */
                if (null != m_ReceiveInstrumentMessages && null != m_ReceiveInstrumentMessages.instrument_messages && m_ReceiveInstrumentMessages.instrument_messages.Count > 0)
                {
                    applicationlogger.ApplicationLogger.Instance.LogDEBUGInformation("=========================== Device Message Upload to PRG Begin =================================");
                    applicationlogger.ApplicationLogger.Instance.LogDEBUGInformation("ReceiveInstrumentMessages Count: " + m_ReceiveInstrumentMessages.instrument_messages.Count.ToString());

                    JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
                    jsonSettings.NullValueHandling = NullValueHandling.Ignore;
                    string inputJSONString = JsonConvert.SerializeObject(m_ReceiveInstrumentMessages, Newtonsoft.Json.Formatting.Indented, jsonSettings);

                    applicationlogger.ApplicationLogger.Instance.LogDEBUGInformation(inputJSONString);
                    applicationlogger.ApplicationLogger.Instance.LogDEBUGInformation("=========================== Device Message Upload to PRG End =================================");
                }
            }
            catch (Exception ex)
            {
                // One exception ends the whole batch build at the message where it happened.
                // Entries added before that point stay in the batch fields.
                applicationlogger.ApplicationLogger.Instance.LogFATALException("GetDeviceRealtimeInfo", ex);
            }
        }

        /// <summary>
        /// This function gets the device index from the array of devices.
        /// </summary>
        /// <param name="deviceSN">Device Serial number</param>
        /// <returns>Return device index</returns>
        private int FindDeviceBySNInUploadRealtimeInfo(string deviceSN)
        {
            // -1 means no match. It is returned for an empty or missing batch, when no entry has
            // that serial, or when the search throws.
            int deviceIndex = -1;
            try
            {
                if (aBatchUpdateInstrumentRealtimeInfo == null ||
                    aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info == null ||
                    aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Count == 0)
                {
                    // Returns before the loop so a batch that is null or empty never reaches
                    // deviceSN.Equals.
                    return deviceIndex;
                }

                for (int i = 0; i < aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info.Count; ++i)
                {
                    // Entries without common info are skipped. The comparison is ordinal and
                    // case-sensitive, and the first matching index wins.
                    if (null != aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info[i].common_info &&
                            deviceSN.Equals(aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info[i].common_info.serial_number))
                    {
                        deviceIndex = i;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A null deviceSN throws inside the loop and ends here, returning -1.
                applicationlogger.ApplicationLogger.Instance.LogFATALException("GetDeviceRealtimeInfo", ex);
                deviceIndex = -1;
            }

            return deviceIndex;
        }

        /// <summary>
        /// Gets the device id from the deviceMessage.
        /// </summary>
        /// <param name="tempDeviceMessage">DeviceMessage file from the cache.</param>
        /// <returns>Returns the id corresponding to the passed device message.</returns>
        private UInt64 GetDeviceID(DeviceMessage tempDeviceMessage)
        {
            // Stays 0 for message types whose payload does not carry a device, so 0 works as the
            // "no device" value for callers.
            UInt64 DeviceID = 0;
            switch (tempDeviceMessage.MessageType)
            {
                case EnumMessage.DeviceRealTimeStateChange:
                    // Each case casts the payload to the type its message kind carries. A payload
                    // of another type throws InvalidCastException to the caller, since this method
                    // has no catch.
                    DeviceCache tempDeviceCache = (DeviceCache)tempDeviceMessage.Message;
                    DeviceID = tempDeviceCache.DeviceRealTimeInfo.DeviceID;
                    break;
                case EnumMessage.DeviceStatusChanged:
                    {
                        GasConcListLog tempGasConcList = (GasConcListLog)tempDeviceMessage.Message;
                        DeviceID = tempGasConcList.DeviceID;
                    }
                    break;
                case EnumMessage.ActiveEvent:
                    {
                        EventLog tempEventLog = (EventLog)tempDeviceMessage.Message;
                        DeviceID = tempEventLog.DeviceID;
                    }
                    break;
                case EnumMessage.UpdateESOS:
                    {
                        ChatMessage tempChatMsg = (ChatMessage)tempDeviceMessage.Message;
                        DeviceID = tempChatMsg.DeviceID;
                    }
                    break;
                case EnumMessage.DeviceLocation:
                    {
                        Location tempLocationInfo = (Location)tempDeviceMessage.Message;
                        DeviceID = tempLocationInfo.DeviceID;
                    }
                    break;
                case EnumMessage.DeviceChatMessage:
                    {
                        ChatMessage tempChatMsg = (ChatMessage)tempDeviceMessage.Message;
                        DeviceID = tempChatMsg.DeviceID;
                    }
                    break;
                case EnumMessage.DeviceExit:
                    {
                        DeviceCache tempExitDeviceCache = (DeviceCache)tempDeviceMessage.Message;
                        DeviceID = tempExitDeviceCache.DeviceRealTimeInfo.DeviceID;
                    }
                    break;
                case EnumMessage.UpdateClientWithUngracefulExitDevices:
                    {
                        DeviceCache tempDeviceExitCache = (DeviceCache)tempDeviceMessage.Message;
                        DeviceID = tempDeviceExitCache.DeviceRealTimeInfo.DeviceID;
                    }
                    break;
                // These four message types have no device ID read from them and return 0.
                case EnumMessage.DeviceConfigUpdate:
                    break;
                case EnumMessage.HMIEvent:
                    break;
                case EnumMessage.DeviceSummary:
                    break;
                case EnumMessage.DeviceBadLocAndAlarmEvent:
                    break;
            }

            return DeviceID;
        }

        /// <summary>
        /// This function gets the device info
        /// </summary>
        /// <param name="piuintDevID">device id</param>
        /// <returns>common info of the device</returns>
        private InstrumentCommonInfo GetInstrumentCommonInfo(UInt64 piuintDevID)
        {
            // Returns null when the device has no config entry or when reading it throws, and
            // callers use null to drop the device.
            DeviceConfig DeviceConfig = null;
            InstrumentCommonInfo iInfo = null;

            try
            {
                if (null != Builder.DeviceConfigCache
                    && Builder.DeviceConfigCache.ContainsKey(piuintDevID) == true)
                {
                    DeviceConfig = (DeviceConfig)Builder.DeviceConfigCache[piuintDevID];
                    iInfo = new InstrumentCommonInfo();
                    iInfo.serial_number = DeviceConfig.DeviceSN;
                    // The MAC address text is the device ID in uppercase hex. For example, ID 6699
                    // gives "1A2B".
                    iInfo.mac_address = piuintDevID.ToString("X");
                    // The same device ID is also stored as a signed 64-bit number for the mac_id
                    // field.
                    iInfo.mac_id = (System.Int64)(piuintDevID);

                    // Product name, type and ID are set only for the three device types checked
                    // here. Any other type leaves them at their defaults.
                    if (DeviceConfig.DeviceType == EnumDeviceType.SINGLE_GAS_SENSOR)
                    {
                        // The product name and ID come from the ID table in aIDXml, so that table
                        // must be loaded before records are built.
                        iInfo.product_name = MasterTableConvert.DeviceIDConvert2DeviceName((int)EnumDeviceIDs.GDSG_SGRAE_PP, this.aIDXml);
                        iInfo.product_type = (int)EnumInstrumentProductType.ENS_PD_PRISAREN;
                        iInfo.product_id = MasterTableConvert.DeviceIDConvert((int)EnumDeviceIDs.GDSG_SGRAE_PP, this.aIDXml);
                    }

                    if (DeviceConfig.DeviceType == EnumDeviceType.MULTI_GAS_SENSOR)
                    {
                        iInfo.product_name = MasterTableConvert.DeviceIDConvert2DeviceName((int)EnumDeviceIDs.GDSG_PORTABLE, this.aIDXml);
                        iInfo.product_type = (int)EnumInstrumentProductType.ENS_PD_DIO;
                        iInfo.product_id = MasterTableConvert.DeviceIDConvert((int)EnumDeviceIDs.GDSG_PORTABLE, this.aIDXml);
                    }

                    if (DeviceConfig.DeviceType == EnumDeviceType.FIXED_MULTI_GAS_SENSOR)
                    {
                        iInfo.product_name = MasterTableConvert.DeviceIDConvert2DeviceName((int)EnumDeviceIDs.GDSG_FIXED_IO, this.aIDXml);
                        iInfo.product_type = (int)EnumInstrumentProductType.ENS_PD_DIO;
                        iInfo.product_id = MasterTableConvert.DeviceIDConvert((int)EnumDeviceIDs.GDSG_FIXED_IO, this.aIDXml);
                    }

                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetInstrumentCommonInfo() ", ex);
            }

            return iInfo;
        }

        /// <summary>
        /// This function gets the sensor info based on the gasID.
        /// </summary>
        /// <param name="piuintDevID">device id</param>
        /// <param name="GasID"> gas id</param>
        /// <returns>returns senson info based on devid and gasid</returns>
        private SensorCommonInfo GetSensorCommonInfoByGasID(UInt64 piuintDevID, int GasID)
        {
            // Returns common info for the first configured sensor whose gas ID matches, or null
            // when the device or gas is unknown.
            DeviceConfig DeviceConfig = null;
            SensorCommonInfo sInfo = null;

            try
            {
                if (null != Builder.DeviceConfigCache
                    && Builder.DeviceConfigCache.ContainsKey(piuintDevID) == true)
                {
                    DeviceConfig = (DeviceConfig)Builder.DeviceConfigCache[piuintDevID];
                    for (int j = 0; j < DeviceConfig.SensorConfigList.Count; j++)
                    {
                        if (DeviceConfig.SensorConfigList[j].GasInfo.GasID == GasID)
                        {
                            sInfo = new SensorCommonInfo();
                            // The sensor ID, sensor name, unit ID and unit name are all translated
                            // through the aIDXml master table, not copied from the device config.
                            sInfo.sensor_id = MasterTableConvert.GasIDConvert(DeviceConfig.SensorConfigList[j].GasInfo.GasID, this.aIDXml);
                            sInfo.sensor_name = MasterTableConvert.GasIDConvert2GasName(DeviceConfig.SensorConfigList[j].GasInfo.GasID, this.aIDXml);
                            sInfo.unit_id = MasterTableConvert.UnitIDConvert(DeviceConfig.SensorConfigList[j].GasInfo.Unit, this.aIDXml);
                            sInfo.unit_name = MasterTableConvert.UnitIDConvert2UnitName(DeviceConfig.SensorConfigList[j].GasInfo.Unit, this.aIDXml);
                            sInfo.decimal_point = DeviceConfig.SensorConfigList[j].GasInfo.DecimalPoint;

                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetSensorCommonInfoByGasID() ", ex);
            }

            return sInfo;
        }

        /// <summary>
        /// This function gets the sensor info based on the sensor index.
        /// </summary>
        /// <param name="piuintDevID">device id</param>
        /// <param name="sensorIndex">sensor index</param>
        /// <returns>returns senson info based on devid and sensor index</returns>
        public SensorCommonInfo GetSensorCommonInfoBySensorIndex(UInt64 piuintDevID, int sensorIndex)
        {
            DeviceConfig DeviceConfig = null;
            SensorCommonInfo sInfo = null;

            try
            {
                if (null != Builder.DeviceConfigCache
                    && Builder.DeviceConfigCache.ContainsKey(piuintDevID) == true)
                {
                    DeviceConfig = (DeviceConfig)Builder.DeviceConfigCache[piuintDevID];
                    // Guards only the upper bound. For example, with 3 sensors index 3 returns
                    // null, while indexes 0 to 2 return that sensor's info.
                    if (sensorIndex < DeviceConfig.SensorConfigList.Count)
                    {
                        sInfo = new SensorCommonInfo();
                        SensorConfig sConfig = DeviceConfig.SensorConfigList[sensorIndex];
                        sInfo.sensor_id = MasterTableConvert.GasIDConvert(sConfig.GasInfo.GasID, this.aIDXml);
                        sInfo.sensor_name = MasterTableConvert.GasIDConvert2GasName(sConfig.GasInfo.GasID, this.aIDXml);
                        sInfo.unit_id = MasterTableConvert.UnitIDConvert(sConfig.GasInfo.Unit, this.aIDXml);
                        sInfo.unit_name = MasterTableConvert.UnitIDConvert2UnitName(sConfig.GasInfo.Unit, this.aIDXml);
                        sInfo.decimal_point = sConfig.GasInfo.DecimalPoint;
                    }
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetSensorCommonInfoBySensorIndex() ", ex);
            }

            return sInfo;
        }

        /// <summary>
        /// This function gets the device configurations based on devce id.
        /// </summary>
        /// <param name="piuintDevID">Device ID.</param>
        /// <returns>Returns device config info.</returns>
        public DeviceConfig GetDeviceConfigByDeviceID(UInt64 piuintDevID)
        {
            DeviceConfig DeviceConfig = null;
            try
            {
                if (null != Builder.DeviceConfigCache
                    && Builder.DeviceConfigCache.ContainsKey(piuintDevID) == true)
                {
                    // Returns the cached config object itself, so changes the caller makes affect
                    // every other reader of the config cache.
                    DeviceConfig = (DeviceConfig)Builder.DeviceConfigCache[piuintDevID];
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetDeviceConfigByDeviceID() ", ex);
            }

            return DeviceConfig;
        }

        /// <summary>
        /// This function gets device serial number based on devce id.
        /// </summary>
        /// <param name="piuintDevID">Device ID</param>
        /// <returns>Returns device serial number.</returns>
        public string GetDeviceSN(UInt64 piuintDevID)
        {
            DeviceConfig deviceConfig = null;
            string serialNumber = null;
            try
            {
                if (null != Builder.DeviceConfigCache
                    && Builder.DeviceConfigCache.ContainsKey(piuintDevID) == true)
                {
                    deviceConfig = (DeviceConfig)Builder.DeviceConfigCache[piuintDevID];
                    // Null is returned when the device is unknown. The chat path relies on this to
                    // skip messages from unconfigured devices.
                    serialNumber = deviceConfig.DeviceSN;
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetDeviceSN() ", ex);
            }

            return serialNumber;
        }

        /// <summary>
        /// This function gets all the newly updated properties.
        /// </summary>
        /// <param name="tempDeviceMessage">Passed device message.</param>
        private void GetDeviceRealtimeProperties(DeviceMessage tempDeviceMessage, int deviceRealTimeInfoIndex)
        {
            try
            {
                switch (tempDeviceMessage.MessageType)
                {
                    case EnumMessage.DeviceRealTimeStateChange:
                        DeviceCache tempDeviceCache = (DeviceCache)tempDeviceMessage.Message;
                        // The record info the caller built is filled in, so its defaults, such as
                        // the "WiFi" radio serial, stay on this entry.
                        InstrumentRecordInfo iRecordInfo = aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info[deviceRealTimeInfoIndex].record_info;

                        // The checks run in a fixed order and only the first true flag applies:
                        // panic, man-down, heat stress, fault, calibration, bump test,
                        // maintenance, then normal.
                        if (tempDeviceCache.DeviceRealTimeInfo.PanicAlarm)
                        {
                            iRecordInfo.instrument_alarm_status = (uint)EnumDeviceAlarmStatus.EVAC; //Alarm status
                            iRecordInfo.app_alarm = (uint)EnumWifiRSSIType.PanicAlarm; //Panic Alarm
                        }
                        else if (tempDeviceCache.DeviceRealTimeInfo.ManDownAlarm)
                        {
                            iRecordInfo.instrument_alarm_status = (uint)EnumDeviceAlarmStatus.EVAC; //Alarm status
                            iRecordInfo.app_alarm = (uint)EnumWifiRSSIType.ManDown; //Man Down Alarm
                        }
                        else if (tempDeviceCache.DeviceRealTimeInfo.HeatStress)
                        {
                            // Heat Stress Warning
                            iRecordInfo.app_alarm = MasterTableConvert.DeviceWifiStatusIDConvert(ParserInclude.STR_DEVICE_ALARM_HEAT_STRESS,this.aStatusXml); 
                        }
                        else if (tempDeviceCache.DeviceRealTimeInfo.Fault)
                        {
                            iRecordInfo.instrument_alarm_status = (uint)EnumDeviceAlarmStatus.FAULT; //Fault Status
                            iRecordInfo.app_alarm = MasterTableConvert.DeviceWifiStatusIDConvert(ParserInclude.STR_DEVICE_ALARM_FAULT, this.aStatusXml); 
                        }
                        else if (tempDeviceCache.DeviceRealTimeInfo.CalibrationMode)
                        {
                            iRecordInfo.app_alarm = MasterTableConvert.DeviceWifiStatusIDConvert(ParserInclude.STR_DEVICE_ALARM_IN_CAL_PROGRESS, this.aStatusXml); //Device is in Calibration mode
                        }
                        else if (tempDeviceCache.DeviceRealTimeInfo.BumpTestMode)
                        {
                            iRecordInfo.app_alarm = MasterTableConvert.DeviceWifiStatusIDConvert(ParserInclude.STR_DEVICE_ALARM_IN_BUMP_PROGRESS, this.aStatusXml); //Device is in Bumptest mode
                        }
                        else if(tempDeviceCache.DeviceRealTimeInfo.IsDeviceInMaintenance)
                        {
                            iRecordInfo.app_alarm = MasterTableConvert.DeviceWifiStatusIDConvert(ParserInclude.STR_DEVICE_ALARM_UNDER_MAINTENANCE, this.aStatusXml); //Device is under Maintenance
                        }
                        else
                        {
                            iRecordInfo.instrument_alarm_status = (uint)EnumDeviceAlarmStatus.NORMAL; //Alarm status
                        }

                        // The operator ID is uploaded as the first user label, and the record
                        // timestamp is the packet time converted to UTC epoch seconds.
                        iRecordInfo.user_label1 = tempDeviceCache.DeviceRealTimeInfo.OperatorID;
                        iRecordInfo.gmt_timestamp = (System.Int64)Utility.ConvertToTime_T(tempDeviceCache.DataTimeThisPacket.ToUniversalTime());
                        break;
                    case EnumMessage.DeviceChatMessage:
                        break;
                    case EnumMessage.DeviceConfigUpdate:
                        break;
                    case EnumMessage.UpdateESOS:
                        break;
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetDeviceRealtimeProperties() ", ex);
            }
        }

        /// <summary>
        /// This function gets new location information to be uploaded.
        /// </summary>
        /// <param name="tempDeviceMessage"></param>
        private void GetDeviceRealtimeLocationProperties(DeviceMessage tempDeviceMessage, int deviceRealTimeInfoIndex)
        {
            try
            {
                // A record is required because RSSI and GPS values are written into it. Entries
                // without one are left untouched.
                InstrumentRecordInfo iRecordInfo = aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info[deviceRealTimeInfoIndex].record_info;
                if (iRecordInfo == null)
                    return;

                // Only real-time, chat and status-change payloads carry location. Other message
                // types leave lInfo null, and nothing is written.
                Location lInfo = null;
                switch (tempDeviceMessage.MessageType)
                {

                    case EnumMessage.DeviceRealTimeStateChange:
                        DeviceCache tempDeviceCache = (DeviceCache)tempDeviceMessage.Message;
                        lInfo = tempDeviceCache.LocationRSSIInfo;
                        break;
                    case EnumMessage.DeviceChatMessage:
                        ChatMessage tempChatMsg = (ChatMessage)tempDeviceMessage.Message;
                        lInfo = tempChatMsg.LocationRSSIInfo;
                        break;
                    case EnumMessage.DeviceStatusChanged:
                        {
                            GasConcListLog tempGasConcList = (GasConcListLog)tempDeviceMessage.Message;
                            lInfo = tempGasConcList.LocationRSSIInfo;
                        }
                        break;
                    case EnumMessage.DeviceConfigUpdate:
                        break;
                    case EnumMessage.UpdateESOS:
                        break;
                }

                if (lInfo != null)
                {
                    if (lInfo.RSSIList != null)
                    {
                        int rssiCounter = Math.Min(8, lInfo.RSSIList.Count); //Upload only 8 Mac ID, FC does not support more than 8
                        for (int i = 0; i < rssiCounter; i++)
                        {
                            RssiData rssiData = new RssiData();
                            // Each access point's MAC value is cast to int to form the anchor ID.
                            // Its RSSI goes into s8DBM, and battery and transmit power are sent as
                            // 0.
                            rssiData.anchor_id = (int)lInfo.RSSIList[i].APMacAddr;
                            rssiData.s8DBM = lInfo.RSSIList[i].APRSSI;
                            rssiData.anchorBattery = 0;
                            rssiData.anchorTxPower = 0;

                            // Entries are appended to the record's existing RSSI list, so calling
                            // this twice for one record would add the access points twice.
                            iRecordInfo.rssi_data.Add(rssiData);
                        }
                    }
                    if (lInfo.GPSData != null)
                    {
                        //Upload GPS data.
                        iRecordInfo.gps_data = new GpsData();
                        iRecordInfo.coorStatus = CoorStatus.GPS_SUCCESS;  //GPS coordinate Status
                        iRecordInfo.gps_data.lat = lInfo.GPSData.Latitude;
                        iRecordInfo.gps_data.lng = lInfo.GPSData.Longitude;
                        // GPS data also sets hardware_info to 2 and marks the coordinate status as
                        // GPS success.
                        iRecordInfo.hardware_info = 2; //Indicating device contained GPS
                    }
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetDeviceRealtimeLocationProperties() ", ex);
            }
        }

        /// <summary>
        /// This function gets activeEvent information.
        /// </summary>
        /// <param name="tempLocationRSSI"></param>
        private void GetDeviceEventLocationProperties(Location tempLocationRSSI, int deviceRealTimeInfoIndex)
        {
            try
            {
                // Same record lookup as the real-time location helper. This one is used for exit
                // events, whose record exists only when a location was known.
                InstrumentRecordInfo iRecordInfo = aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info[deviceRealTimeInfoIndex].record_info;
                if (iRecordInfo == null)
                    return;

                if (tempLocationRSSI != null)
                {
                    if (tempLocationRSSI.RSSIList != null)
                    {
                        // Unlike the real-time path, every RSSI entry is uploaded, with no limit
                        // of eight.
                        for (int i = 0; i < tempLocationRSSI.RSSIList.Count; ++i)
                        {
                            RssiData rssiData = new RssiData();
                            rssiData.anchor_id = (int)tempLocationRSSI.RSSIList[i].APMacAddr;
                            rssiData.s8DBM = tempLocationRSSI.RSSIList[i].APRSSI;
                            rssiData.anchorBattery = 0;
                            rssiData.anchorTxPower = 0;
                            iRecordInfo.rssi_data.Add(rssiData);
                        }
                    }
                    // GPS here sets the coordinates and status but leaves hardware_info unchanged.
                    if (tempLocationRSSI.GPSData != null)
                    {
                        //Upload GPS data.
                        iRecordInfo.gps_data = new GpsData();
                        iRecordInfo.coorStatus = CoorStatus.GPS_SUCCESS;  //GPS coordinate Status
                        iRecordInfo.gps_data.lat = tempLocationRSSI.GPSData.Latitude;
                        iRecordInfo.gps_data.lng = tempLocationRSSI.GPSData.Longitude;
                    }
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetDeviceEventLocationProperties() ", ex);
            }
        }

        /// <summary>
        /// This function gets device sensor status.
        /// </summary>
        /// <param name="tempDeviceMessage"></param>
        private void GetSensorRealtimeArray(DeviceMessage tempDeviceMessage, int deviceRealTimeInfoIndex)
        {
            try
            {
                switch (tempDeviceMessage.MessageType)
                {
                    case EnumMessage.DeviceRealTimeStateChange:
                        DeviceCache tempDeviceCache = (DeviceCache)tempDeviceMessage.Message;
                        // The config is read by indexer without a ContainsKey check, so a device
                        // missing from the config cache fails when it is used below and the sensor
                        // list stays empty.
                        DeviceConfig DeviceConfig = (DeviceConfig)Builder.DeviceConfigCache[tempDeviceCache.DeviceRealTimeInfo.DeviceID];
                        InstrumentRecordInfo iRecordInfo = aBatchUpdateInstrumentRealtimeInfo.instrument_realtime_info[deviceRealTimeInfoIndex].record_info;
                        if (iRecordInfo == null)
                            return;

                        // Each gas reported in the packet is matched against the device config.
                        // Gases that are not configured are skipped.
                        for (int i = 0; i < tempDeviceCache.GasInfoConfigList.Count; ++i)
                        {
                            SensorConfig sConfigGlobal = DeviceConfig.GetGasInfoConfig(tempDeviceCache.GasInfoConfigList[i].GasID);
                            if (sConfigGlobal != null)
                            {
                                GasInfoConfig tempGasInfo = tempDeviceCache.GasInfoConfigList[i];
                                if (tempGasInfo.GasID == sConfigGlobal.GasInfo.GasID)
                                {
                                    SensorCommonInfo sInfo = GetSensorCommonInfoByGasID(tempDeviceCache.DeviceRealTimeInfo.DeviceID, tempGasInfo.GasID);
                                    if (sInfo != null)
                                    {
                                        SensorRecordInfo sRecordInfo = new SensorRecordInfo();
                                        sRecordInfo.common_info = sInfo;
                                        sRecordInfo.reading = tempDeviceCache.GasInfoConfigList[i].GasConc;
                                        sRecordInfo.sensor_detection_mode = (int)EnumDeviceDetectionMode.DMODE_CONC_NORMAL;
                                        // 999 from GetSensorAlarmInfo means no alarm tokens. Only
                                        // then does a standby sensor get the standby status, and
                                        // other sensors get NOALARM.
                                        if (GetSensorAlarmInfo(tempDeviceCache.GasInfoConfigList[i].SensorStates) == 999)//No alarms
                                        {
                                            if (tempGasInfo.IsStandBy == true)
                                            {
                                                sRecordInfo.sensor_alarm_status = MasterTableConvert.SensorStatusIDConvert(ParserInclude.STR_SENSOR_ALARM_STANDBY, aStatusXml);
                                            }
                                            else
                                            {
                                                sRecordInfo.sensor_alarm_status = (uint)EnumSensorAlarmStatus.NOALARM;
                                            }
                                        }
                                        else
                                        {
                                            sRecordInfo.sensor_alarm_status = GetSensorAlarmInfo(tempDeviceCache.GasInfoConfigList[i].SensorStates);
                                        }

                                        // A standby sensor is always reported with reading 0,
                                        // detection mode 3 and status 0. This overrides any alarm
                                        // status set just above.
                                        if (tempGasInfo.IsStandBy == true)
                                        {
                                            sRecordInfo.reading = 0;
                                            sRecordInfo.sensor_detection_mode = 3; //StandBy mode.
                                            sRecordInfo.sensor_alarm_status = 0; //No Alarm.
                                        }

                                        //Process reading error or other sepcial cases
                                        byte temDetectionMode = 0;
                                        // The status is narrowed to a byte for the special-reading
                                        // check, so only its low 8 bits are tested. For example,
                                        // 300 becomes 44.
                                        byte tempSensorError = (byte)sRecordInfo.sensor_alarm_status;
                                        float fRawValue = sRecordInfo.reading;
                                        Boolean isSpecial = ProcessSecialSensorReading(ref fRawValue, ref temDetectionMode, ref tempSensorError);

                                        // Values that come back from ProcessSecialSensorReading
                                        // replace the record's values only when the raw reading
                                        // was in the special range.
                                        if (isSpecial)
                                        {
                                            sRecordInfo.reading = fRawValue;
                                            sRecordInfo.sensor_detection_mode = temDetectionMode;
                                            sRecordInfo.sensor_alarm_status = tempSensorError;                                            
                                        }

                                        // The sensor name is upper-cased so "o2" and "Oxy" match
                                        // the oxygen check too.
                                        string sensorStatus = sInfo.sensor_name.ToUpper();

                                        //oxygen concentration at or below 17 on a fixed device
                                        if (sensorStatus == "O2" || sensorStatus == "OXY")
                                        {
                                            // On fixed devices, an oxygen reading of 17 or less
                                            // sets the sensor to ZeroFail and raises the whole
                                            // instrument to EVAC. For example, 16.5 does so and
                                            // 17.1 does not.
                                            if (sRecordInfo.reading <= 17 && DeviceConfig.DeviceType == EnumDeviceType.FIXED_MULTI_GAS_SENSOR)
                                            {
                                                sRecordInfo.sensor_alarm_status = (uint)EnumSensorAlarmStatus.ZeroFail;
                                                iRecordInfo.instrument_alarm_status = (uint)EnumDeviceAlarmStatus.EVAC;
                                            }
                                        }

                                        // Due and fail states are reported only when no alarm is
                                        // active, with calibration due taking priority over bump
                                        // due, and bump due over sensor fail.
                                        if(sRecordInfo.sensor_alarm_status == 0)
                                        {
                                            if (tempGasInfo.CalibrationOverDue == true)
                                            {
                                                sRecordInfo.sensor_alarm_status = MasterTableConvert.SensorStatusIDConvert(ParserInclude.STR_SENSOR_ALARM_CAL_DUE, aStatusXml);
                                            }
                                            else if(tempGasInfo.BumpTestOverDue == true)
                                            {
                                                sRecordInfo.sensor_alarm_status = MasterTableConvert.SensorStatusIDConvert(ParserInclude.STR_SENSOR_ALARM_BUMP_DUE, aStatusXml);
                                            }
                                            else if (tempGasInfo.IsFault == true)
                                            {
                                                //Send device fault alert.
                                                sRecordInfo.sensor_alarm_status = MasterTableConvert.SensorStatusIDConvert(ParserInclude.STR_SENSOR_ALARM_FAIL, aStatusXml);
                                            }
                                        }

                                        // The over-range limit uses the sensor's full scale and is
                                        // always added. The alarm limits that follow add their own
                                        // bits to limit_mask, one bit per limit.
                                        SensorLimit limitOverValue = new SensorLimit();
                                        limitOverValue.limit_value = sConfigGlobal.GasInfo.FullScale;
                                        limitOverValue.name = ParserInclude.STR_LIMITS_OVER;
                                        if (sRecordInfo.limit_info == null)
                                        {
                                            sRecordInfo.limit_info = new SensorLimitInfo();
                                        }
                                        sRecordInfo.limit_info.limit_value.Add(limitOverValue);
                                        sRecordInfo.limit_info.limit_mask = (int)EnumSoftAlarmMask.UDM_SOFT_ALARM_MASK_OVER; //0x10-Over alarm   


                                        // DeviceConfig was already used above to look up
                                        // sConfigGlobal, so in practice this check does not skip
                                        // the alarm limits.
                                        if (DeviceConfig != null)
                                        {
                                            limitOverValue = new SensorLimit();
                                            limitOverValue.limit_value = sConfigGlobal.GasAlarmSettings.Alarm1Threshold;
                                            limitOverValue.name = ParserInclude.STR_LIMITS_LOW;
                                            sRecordInfo.limit_info.limit_value.Add(limitOverValue);
                                            sRecordInfo.limit_info.limit_mask = sRecordInfo.limit_info.limit_mask | (int)EnumSoftAlarmMask.UDM_SOFT_ALARM_MASK_LOW; //0X02-Low alarm

                                            limitOverValue = new SensorLimit();
                                            limitOverValue.limit_value = sConfigGlobal.GasAlarmSettings.Alarm2Threshold;
                                            limitOverValue.name = ParserInclude.STR_LIMITS_HIGH;
                                            sRecordInfo.limit_info.limit_value.Add(limitOverValue);
                                            sRecordInfo.limit_info.limit_mask = sRecordInfo.limit_info.limit_mask | (int)EnumSoftAlarmMask.UDM_SOFT_ALARM_MASK_HIGH; //0x04-High alarm


                                            limitOverValue = new SensorLimit();
                                            limitOverValue.limit_value = sConfigGlobal.GasAlarmSettings.STELThreshold;
                                            limitOverValue.name = ParserInclude.STR_LIMITS_STEL;
                                            sRecordInfo.limit_info.limit_value.Add(limitOverValue);
                                            sRecordInfo.limit_info.limit_mask = sRecordInfo.limit_info.limit_mask | (int)EnumSoftAlarmMask.UDM_SOFT_ALARM_MASK_STEL; //0x20-STEL alarm

                                            limitOverValue = new SensorLimit();
                                            limitOverValue.limit_value = sConfigGlobal.GasAlarmSettings.LTELThreshold;
                                            limitOverValue.name = ParserInclude.STR_LIMITS_TWA;
                                            sRecordInfo.limit_info.limit_value.Add(limitOverValue);
                                            sRecordInfo.limit_info.limit_mask = sRecordInfo.limit_info.limit_mask | (int)EnumSoftAlarmMask.UDM_SOFT_ALARM_MASK_LTEL; //0x40-TWA alarm
                                        }

                                        // Sensors whose gas did not translate to a nonzero sensor
                                        // ID are left out of the upload.
                                        if (sInfo.sensor_id != 0)                                        
                                            iRecordInfo.sensor_record_info.Add(sRecordInfo);
                                    }
                                }
                            }
                        }

                        break;
                    case EnumMessage.DeviceConfigUpdate:
                        break;
                    case EnumMessage.UpdateESOS:
                        break;
                }
            }
            catch (Exception ex)
            {
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetSensorRealtimeArray() ", ex);
            }

        }

        /// <summary>
        /// This function processes the alarm message and retrieves the alarm status.
        /// </summary>
        /// <param name="alarmMessage">Alarm String from the device.</param>
        /// <returns>Returns the current alarm type.</returns>
        private uint GetSensorAlarmInfo(string alarmMessage)
        {
            // 999 means no alarm was found. It is returned for null, empty or all-blank input, and
            // for tokens that match none of the codes.
            uint alarmStatus = 999;
            try
            {
                if (alarmMessage == null)
                {
                    return alarmStatus;
                }
                if (alarmMessage.Length == 0)
                {
                    return alarmStatus;
                }
                // The input is a comma-separated list of alarm codes. For example, "3,4" yields
                // STEL, and "4,1" and "1,4" both yield Low.
                string[] alarmArray = alarmMessage.Split(new char[] { ',' });
                if (alarmArray == null)
                {
                    return alarmStatus;
                }
                if (alarmArray.Length == 0)
                {
                    return alarmStatus;
                }

                for (int i = 0; i < alarmArray.Length; ++i)
                {
                    // Each token is parsed in its own try, so a non-numeric token is logged and
                    // skipped and the remaining tokens are still read.
                    try
                    {
                        if (alarmArray[i].Trim().Length == 0)
                            continue;

                        if (Convert.ToInt32(alarmArray[i]) == 1)//Low
                        {
                            // alarmStatus is never set to 2, because a High code returns at once.
                            // A Low code therefore always replaces TWA or STEL.
                            if (alarmStatus != 2)//No alarm will update Low alarm
                            {
                                alarmStatus = 1;
                            }
                        }

                        if (Convert.ToInt32(alarmArray[i]) == 2)//High
                        {
                            // High outranks everything. The first High code ends the scan and
                            // returns its converted status without reading the remaining tokens.
                            return MasterTableConvert.SensorStatusIDConvert(ParserInclude.STR_SENSOR_ALARM_HIGH, aStatusXml);
                        }

                        if (Convert.ToInt32(alarmArray[i]) == 3)//TWA
                        {
                            // TWA is taken only when no Low or STEL code has been seen yet, so it
                            // is the weakest of the four.
                            if (alarmStatus != 1
                            && alarmStatus != 2
                            && alarmStatus != 4)
                            {
                                alarmStatus = 3;//Update to TWA
                            }
                        }

                        if (Convert.ToInt32(alarmArray[i]) == 4)//STEL
                        {
                            // STEL replaces TWA but never Low. The overall priority is High, then
                            // Low, then STEL, then TWA.
                            if (alarmStatus != 1
                            && alarmStatus != 2)
                            {
                                alarmStatus = 4;//Update to STEL
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetSensorAlarmInfo() Convert AlarmMessage", ex);
                    }
                }

                // Internal codes 1, 3 and 4 are mapped to the status IDs in aStatusXml before
                // being returned. Only 999 is returned raw.
                if (alarmStatus == 1)
                {
                    return MasterTableConvert.SensorStatusIDConvert(ParserInclude.STR_SENSOR_ALARM_LOW, aStatusXml);
                }
                if (alarmStatus == 3)
                {
                    return MasterTableConvert.SensorStatusIDConvert(ParserInclude.STR_SENSOR_ALARM_TWA, aStatusXml);
                }
                if (alarmStatus == 4)
                {
                    return MasterTableConvert.SensorStatusIDConvert(ParserInclude.STR_SENSOR_ALARM_STEL, aStatusXml);
                }
            }
            catch (Exception ex)
            {
                // An exception outside the token loop returns whatever alarmStatus held at that
                // point, which may be the raw internal code.
                applicationlogger.ApplicationLogger.Instance.LogFATALException("FunName - GetSensorAlarmInfo() ", ex);
            }

            return alarmStatus;
        }

        /// <summary>
        /// Tests if the value is abnormal.
        /// </summary>
        /// <param name="fRawValue">Raw sensor value</param>
        /// <param name="detectionMode">Detection mode value</param>
        /// <param name="sensorError">Alarm Status value</param>
        /// <returns>True or False</returns>
        private bool ProcessSecialSensorReading(ref float fRawValue, ref byte detectionMode, ref byte sensorError)
        {
            bool isValueInvlaid = false;
            Boolean isSpecial = false;

            // Readings from 1E+20 up to 9.9E+35 are treated as special, not as gas concentrations.
            // Smaller readings pass through as normal values.
            if (fRawValue >= 1E+20 && fRawValue <= 9.9e+35)
            {
                isValueInvlaid = true;
            }

            if (isValueInvlaid == true)
            {
                // For a special reading, the alarm status is cleared to NOALARM unless it is one
                // of the three codes listed here, which are kept.
                if (sensorError != 34 && sensorError != 35 && sensorError != 63)
                {
                    sensorError = (byte)EnumSensorAlarmStatus.NOALARM;
                }

                // Sub-ranges choose the detection mode. For example, 5E+33 gives over-range, 5E+34
                // standby, and 5E+35 or 5E+20 the nothing mode.
                if (fRawValue >= 1E+33 && fRawValue <= 9.9E+33)
                {
                    detectionMode = (byte)EnumDeviceDetectionMode.DMODE_CONC_OVER_RANGE;
                }
                else if (fRawValue >= 1E+34 && fRawValue <= 9.9E+34)
                {
                    detectionMode = (byte)EnumDeviceDetectionMode.DMODE_STANDBY;
                }
                else if (fRawValue >= 1E+35 && fRawValue <= 9.9E+35)
                {
                    detectionMode = (byte)EnumDeviceDetectionMode.DMODE_NOTHING;
                }
                else
                {
                    detectionMode = (byte)EnumDeviceDetectionMode.DMODE_NOTHING;
                }

                // The special reading itself is never uploaded. It is replaced by 0 and the mode
                // carries its meaning instead.
                fRawValue = 0;
                isSpecial = true;
            }
            else
            {
                // For normal readings, the mode is set to CONC_NORMAL, but the caller ignores the
                // ref values when this returns false.
                if (detectionMode != (byte)EnumDeviceDetectionMode.DMODE_CONC_NORMAL)
                {
                    detectionMode = (byte)EnumDeviceDetectionMode.DMODE_CONC_NORMAL;
                }
                isSpecial = false;
            }

            return isSpecial;
        }
    }
}
