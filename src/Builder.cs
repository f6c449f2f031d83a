/*
 * Holds the service's shared state in static fields and brings it up: InitializeBuilder creates
 * the gas manager, the DIM object, two empty Hashtable caches and the summaries, then starts DIM
 * and, only if that returns 0, initializes the gas manager. Every getter returns these static
 * fields directly, so they read null until InitializeBuilder has run, and each later call replaces
 * them with fresh empty objects. RestartUDPServer stops and restarts that same DIM object, so it
 * depends on InitializeBuilder having run first. Both methods return 0 on success and
 * ParserInclude.ERR_NOT_DEFINED on any failure, including a caught exception.
 */
using com.honeywell.guardian.applicationlogger;
using com.honeywell.guardianLocationDataService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Resources;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Timers;
using System.Xml.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    public class Builder
    {
      
        private static IGasManager s_objIGasManager = null;
        private static IDIM s_objIDIM = null;
        private static Hashtable s_objHtDeviceConfigCache = null;
        private static Hashtable s_objHtDeviceCache = null;
        private static DevicesSummary s_objDevicesSummary = null;
        private static List<AreaSummary> s_lstAreaSummary = null;
        private static ResourceManager s_objResMng = null;

        /// <summary>
        /// The default target is the loopback address, so a caller that never sets LMIPAddressForLE
        /// gets the local machine.
        /// </summary>
        private static string s_strLMIPAddressForLE = "127.0.0.1";

        /// <summary>
        /// Starts from ParserInclude.INT_LM_COMM_PORT. InitializeBuilder never touches this port,
        /// the transmit port, the address or the health flag, so a value set before or after
        /// initialization stays in force.
        /// </summary>
        private static ushort s_uintLMPortForDevice = ParserInclude.INT_LM_COMM_PORT;
        /* Port No to send of GD400 */
        private static ushort s_uintLMTxPortToDevice = 50010;

        /*To know if network health enabled */
        private static bool s_blnIsNetworkHealthLogEnabled = false;

        /// <summary>
        /// Has no initializer. InitializeBuilder sets it to EnumDeviceAssignmentType.Device, which
        /// overwrites any value assigned earlier through DeviceAssignmentType.
        /// </summary>
        private static EnumDeviceAssignmentType s_enmDeviceAssignmentType;

        /// <summary>
        /// Stays null until a caller assigns AreasAreaTypes, because InitializeBuilder never
        /// creates it.
        /// </summary>
        private static Hashtable s_htAreaAreaTypes = null;

        /*Get Reference to IGasManager */
        public static IGasManager IGasManager
        {
            get { return Builder.s_objIGasManager; }
        }

        public static IDIM IDIM
        {
            get { return s_objIDIM;}
        }

      /*Device Cache*/
        public static Hashtable DeviceCache
        {
            // Returns the live table itself, not a copy, so entries added by one caller are seen
            // by every other caller.
            get
            {
                return s_objHtDeviceCache ;
            }
        }

        public static Hashtable DeviceConfigCache
        {
            get
            {
                return s_objHtDeviceConfigCache;
            }
        }

        /*Resource Mamager for LogEvent*/
        public static ResourceManager EventResourceMng
        {
            get
            {
                return s_objResMng;
            }

        }

        public static DevicesSummary DevicesSummary
        {
            get
            {
                return s_objDevicesSummary;
            }

        }

        public static List<AreaSummary> AreaSummary
        {
            get
            {
                return s_lstAreaSummary;
            }

        }

        /*To know whether network health programme need to log Control Pakcet to network log table or not*/
        public static bool IsNetworkHealthLogEnabled
        {
            set
            {
                Builder.s_blnIsNetworkHealthLogEnabled = value;
            }
            get
            {
                return Builder.s_blnIsNetworkHealthLogEnabled;
            }
        }

        public static string LMIPAddressForLE
        {
            set
            {
                Builder.s_strLMIPAddressForLE = value;
            }
            get
            {
                return Builder.s_strLMIPAddressForLE;
            }
        }

        public static ushort LMPortForDevice
        {
            set
            {
                Builder.s_uintLMPortForDevice = value;
            }
            get
            {
                return Builder.s_uintLMPortForDevice;
            }
        }

        public static ushort LMTxPortToDevice
        {
            set
            {
                Builder.s_uintLMTxPortToDevice = value;
            }
            get
            {
                return Builder.s_uintLMTxPortToDevice;
            }
        }

        public static EnumDeviceAssignmentType DeviceAssignmentType
        {
            set
            {
                Builder.s_enmDeviceAssignmentType = value;
            }
            get
            {
                return Builder.s_enmDeviceAssignmentType;
            }
        }

        public static Hashtable AreasAreaTypes
        {
            set
            {
                Builder.s_htAreaAreaTypes = value;
            }
            get
            {
                return Builder.s_htAreaAreaTypes;
            }
        }

        /**
        * Function Name             : InitializeBuilder
        * Purpose                   :Initializes Builder - managers, device caches and summaries
        */
        public static UInt32 InitializeBuilder()
        {
            // Starts as success, and only the failure branches and the catch change it.
            UInt32 l_Result = 0;
            try
            {
                s_enmDeviceAssignmentType = EnumDeviceAssignmentType.Device;
                s_objIGasManager = new GasManager();
                s_objIDIM = new DIM();

                // Each call builds new empty caches and summaries, so calling InitializeBuilder
                // again drops everything held in the old ones.
                s_objHtDeviceCache = new Hashtable();
                s_objHtDeviceConfigCache = new Hashtable();
                s_objDevicesSummary = new DevicesSummary();
                s_lstAreaSummary = new List<AreaSummary>();

                // DIM must start before the gas manager is set up. When StartManager returns
                // nonzero, InitGasManager is never called.
                if (s_objIDIM.StartManager() == 0)
                {
                    if (s_objIGasManager.InitGasManager() != 0)
                        l_Result = ParserInclude.ERR_NOT_DEFINED;
                }
                else
                {

                    l_Result = ParserInclude.ERR_NOT_DEFINED;
                }

                // Resource loading and the started notification run only on success, so
                // EventResourceMng stays null after a failed initialization.
                if (l_Result == 0)
                {
                    ApplicationLogger.Instance.LogINFOString("LM Service Initialized OK.  ");
                    Utility.LoadResourceManager(ParserInclude.STR_EVENTS_RES_FILE_NAME, out s_objResMng);

                  RealtimeDataUploadHandler.SendNotificationMessage("SafetyNex started ...");
                }
                else if (l_Result == ParserInclude.ERR_NOT_DEFINED)
                {
                    ApplicationLogger.Instance.LogERRORInformation("Initializing Failed : FunName:InitializeBuilder() ");
                }
            }
            catch (Exception e)
            {
                // An exception can arrive after both managers have already started, for example
                // from loading resources or sending the notification. The result still reports
                // failure in that case.
                l_Result = ParserInclude.ERR_NOT_DEFINED;
                ApplicationLogger.Instance.LogFATALException("Fun: InitializeBuilder(); File- Utility", e);
            }
            return l_Result;
        }

        public static UInt32 RestartUDPServer()
        {
            UInt32 l_Result = 0;

            try
            {
                // If InitializeBuilder has not run, IDIM is null and this call throws a
                // NullReferenceException, which the catch turns into ERR_NOT_DEFINED.
                IDIM.StopServer();
                // StartManager's return code is this method's result, so a start that fails
                // quietly reports its 30000 too.
                l_Result = IDIM.StartManager();
                
            }
            catch(Exception e) 
            {
                ApplicationLogger.Instance.LogDEBUGInformation("FunName:RestartUDPServer() : " + e);
                l_Result = ParserInclude.ERR_NOT_DEFINED;
               
            }
            return l_Result;
        }


    }
}
