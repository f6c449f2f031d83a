/*
 * Models a device's configuration as three data contracts. DeviceConfig holds identity, timestamps
 * and a list of SensorConfig entries, and each entry pairs a GasInfoConfig with a GasAlarmConfig
 * of four thresholds. GetGasInfoConfig is the only logic: it scans SensorConfigList for the entry
 * whose GasInfo.GasID equals the requested byte. All other members are plain field-backed
 * properties with no validation, so thresholds are checked neither against each other nor against
 * the sensor's full scale.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract]
    public class SensorConfig
    {
        private GasInfoConfig m_objGasInfo;
        private GasAlarmConfig m_objGasAlrmConfig;

        [DataMember]
        public GasInfoConfig GasInfo
        {
            get { return m_objGasInfo; }
            set { m_objGasInfo = value; }
        }

        [DataMember]
        public GasAlarmConfig GasAlarmSettings
        {
            get { return m_objGasAlrmConfig; }
            set { m_objGasAlrmConfig = value; }
        }
    }

    [DataContract]
    public class GasAlarmConfig
    {
        /// <summary>
        /// The four thresholds are independent floats that default to 0. Nothing requires Alarm1 to
        /// be below Alarm2 or the STEL value to relate to the LTEL value.
        /// </summary>
        private float m_fltAlarm1Threshold;
        private float m_fltAlarm2Threshold;
        private float m_fltSTELThreshold;
        private float m_fltLTELThreshold;

        [DataMember]
        public float Alarm1Threshold
        {
            get { return m_fltAlarm1Threshold; }
            set { m_fltAlarm1Threshold = value; }
        }

        [DataMember]
        public float Alarm2Threshold
        {
            get { return m_fltAlarm2Threshold; }
            set { m_fltAlarm2Threshold = value; }
        }

        [DataMember]
        public float STELThreshold
        {
            get { return m_fltSTELThreshold; }
            set { m_fltSTELThreshold = value; }
        }

        [DataMember]
        public float LTELThreshold
        {
            get { return m_fltLTELThreshold; }
            set { m_fltLTELThreshold = value; }
        }
    }

    [DataContract]
    public class DeviceConfig
    {
        private DateTime m_dtConfigTimeStamp;
        private DateTime m_dtDeviceTimeStamp;
        private ulong m_uintDeviceID;
        private string m_strDeviceSN;
        private EnumDeviceType m_enmDeviceType;
        private string m_strDevOperatorId;
        private byte m_bytSensorsLocation;
        private string m_strUserDetails;
        private List<SensorConfig> m_objLstSensorConfig;

        /// <summary>
        /// Walks the entire list without breaking, so when two entries share a gas ID the later one
        /// is returned. For a list whose GasIDs are 1, 3, 3, a request for 3 returns the third
        /// entry and a request for 2 returns null.
        /// </summary>
        public SensorConfig GetGasInfoConfig(byte gasID)
        {
            SensorConfig objSngSensorConfig = null;
            try
            {
                foreach (SensorConfig item in SensorConfigList)
                {
                    // Entries with a null GasInfo are skipped rather than dereferenced, but a null
                    // entry in the list itself throws inside the try.
                    if (item.GasInfo != null && item.GasInfo.GasID == gasID)
                    {
                        objSngSensorConfig = item;
                    }
                }

            }
            catch
            {

            }
            // Any exception, including the one from a null SensorConfigList, is swallowed by the
            // empty catch. The caller then gets null, or whatever match was found before the
            // failure, and cannot tell a missing gas from a failed scan.
            return objSngSensorConfig;
        }
       
        [DataMember]
        public DateTime ConfigTimeStamp
        {
            get { return m_dtConfigTimeStamp; }
            set { m_dtConfigTimeStamp = value; }
        }

        [DataMember]
        public DateTime DeviceTimeStamp
        {
            get { return m_dtDeviceTimeStamp; }
            set { m_dtDeviceTimeStamp = value; }
        }

        [DataMember]
        public ulong DeviceID
        {
            get { return m_uintDeviceID; }
            set { m_uintDeviceID = value; }
        }

        [DataMember]
        public string DeviceSN
        {
            get { return m_strDeviceSN; }
            set { m_strDeviceSN = value; }
        }

        [DataMember]
        public EnumDeviceType DeviceType
        {
            get { return m_enmDeviceType; }
            set { m_enmDeviceType = value; }
        }

        [DataMember]
        public string IXOperatorID
        {
            get { return m_strDevOperatorId; }
            set { m_strDevOperatorId = value; }
        }

        [DataMember]
        public byte SensorsLocation
        {
            get { return m_bytSensorsLocation; }
            set { m_bytSensorsLocation = value; }
        }

        [DataMember]
        public string UserDetails
        {
            get { return m_strUserDetails; }
            set { m_strUserDetails = value; }
        }

        [DataMember]
        public List<SensorConfig> SensorConfigList
        {
            get { return m_objLstSensorConfig; }
            set { m_objLstSensorConfig = value; }
        }
    }
}
