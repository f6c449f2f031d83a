/*
 * Defines three log records as plain data contracts whose properties only store and return fields.
 * GasConcLog pairs a gas ID with a concentration. GasConcListLog groups a list of those under one
 * device ID, with device and LM timestamps and an optional Location. GasConcAreaLog ties one gas
 * reading to an area reference and an LM timestamp.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract]
    public class GasConcLog
    {
        /// <summary>
        /// GasID here is a ushort (0 to 65535), while GasInfoConfig.GasID is a byte. Copying a
        /// configured ID in is implicit, but copying one back needs a cast.
        /// </summary>
        private ushort m_uintGasID;
        private float m_fltGasConc;
        /// <summary>
        /// A blank line between an attribute and its member does not detach the attribute, so
        /// [DataMember] still applies to GasID. The same holds for DeviceID and the area log's
        /// GasID further down.
        /// </summary>
        [DataMember]

        public ushort GasID
        { 
            get { return m_uintGasID; }
            set { m_uintGasID = value; }
        } 
        
        [DataMember]
        public float GasConc
        { 
            get { return m_fltGasConc; }
            set { m_fltGasConc = value; }
        } 
    }

   [DataContract]
    public class GasConcListLog
    {
       private UInt64 m_uintDeviceID;
       private DateTime m_dtDeviceTimeStamp;
       private DateTime m_dtLMTimeStamp;
       private List<GasConcLog> m_objLstGasConcLog;
       private Location m_objLocationRSSI;

       [DataMember]
       public Location LocationRSSIInfo
       {
           get { return m_objLocationRSSI; }
           set { m_objLocationRSSI = value; }
       }
        [DataMember]


        public UInt64 DeviceID
        { 
            get { return m_uintDeviceID; }
            set { m_uintDeviceID = value; }
        } 
        
        [DataMember]
        public DateTime DeviceTimeStamp
        { 
            get { return m_dtDeviceTimeStamp; }
            set { m_dtDeviceTimeStamp = value; }
        } 


        [DataMember]
        public DateTime LMTimeStamp
        { 
            get { return m_dtLMTimeStamp; }
            set { m_dtLMTimeStamp = value; }
        }
    
       
        [DataMember]
        public List<GasConcLog> GasConcLogList
        { 
            get { return m_objLstGasConcLog; }
            set { m_objLstGasConcLog = value; }
        } 
    }

   [DataContract]
   public class GasConcAreaLog
   {
       private ushort m_uintGasID;
       private int m_intAreaRefID;
       private float m_fltGasConc;
       private DateTime m_dtLMTimeStamp;
       [DataMember]

       public ushort GasID
       {
           get { return m_uintGasID; }
           set { m_uintGasID = value; }
       }

       [DataMember]
       public DateTime LMTimeStamp
       {
           get { return m_dtLMTimeStamp; }
           set { m_dtLMTimeStamp = value; }
       }

       [DataMember]
       public int AreaRefID
       {
           get { return m_intAreaRefID; }
           set { m_intAreaRefID = value; }
       }

       [DataMember]
       public float GasConc
       {
           get { return m_fltGasConc; }
           set { m_fltGasConc = value; }
       } 
    }
}
