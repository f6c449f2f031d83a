/*
 * Describes one gas sensor channel: a byte gas ID, display and target names, a unit, full scale,
 * current concentration, a sensor-states string, a byte DecimalPoint, and standby, fault and
 * overdue flags. It is the element type of DeviceCache.GasInfoConfigList and the GasInfo held by
 * SensorConfig. DeviceConfig.GetGasInfoConfig finds an entry by comparing its GasID.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract]
    public class GasInfoConfig
    {
        /// <summary>
        /// GasID is a byte, so it ranges from 0 to 255. GetGasInfoConfig matches on it, so IDs from
        /// wider types such as AlarmOrigin's uint must fall in this range to match.
        /// </summary>
        private byte m_bytGasID;
        private string m_strDispGasName;
        private string m_strTrgtGasName;
        private string m_strUnit;
        /// <summary>
        /// FullScale and GasConc are separate floats with no check between them, so a concentration
        /// above full scale is stored as given.
        /// </summary>
        private float m_fltFullScale;
        private float m_fltGasConc;
        private string m_strSensorStates;
        private Boolean m_blnIsStandBy;
        private byte m_bytDecimalPoint;
        private Boolean m_blnIsFault;
        private bool m_blnBumpTestOverDue;
        private bool m_blnCalibrationOverDue;

        [DataMember]
        public byte GasID
        {
            get { return m_bytGasID; }
            set { m_bytGasID = value; }
        }

        [DataMember]
        public string DisplayGasName
        {
            get { return m_strDispGasName; }
            set { m_strDispGasName = value; }
        }

        [DataMember]
        public string TargetGasName
        {
            get { return m_strTrgtGasName; }
            set { m_strTrgtGasName = value; }
        }

        [DataMember]
        public string Unit
        {
            get { return m_strUnit; }
            set { m_strUnit = value; }
        }

        [DataMember]
        public float FullScale
        {
            get { return m_fltFullScale; }
            set { m_fltFullScale = value; }
        }

        [DataMember]
        public float GasConc
        {
            get { return m_fltGasConc; }
            set { m_fltGasConc = value; }
        }

        [DataMember]
        public string SensorStates
        {
            get { return m_strSensorStates; }
            set { m_strSensorStates = value; }
        }

        [DataMember]
        public Boolean IsStandBy
        {
            get { return m_blnIsStandBy; }
            set { m_blnIsStandBy = value; }
        }

        [DataMember]
        public Boolean IsFault
        {
            get { return m_blnIsFault; }
            set { m_blnIsFault = value; }
        }

        [DataMember]
        public byte DecimalPoint
        {
            get { return m_bytDecimalPoint; }
            set { m_bytDecimalPoint = value; }
        }

        [DataMember]
        public bool BumpTestOverDue
        {
            get { return m_blnBumpTestOverDue; }
            set { m_blnBumpTestOverDue = value; }
        }

        [DataMember]
        public bool CalibrationOverDue
        {
            get { return m_blnCalibrationOverDue; }
            set { m_blnCalibrationOverDue = value; }
        }
    }

}
