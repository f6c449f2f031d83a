/*
 * Carries a device's current status as a data contract: a float link status, flags for
 * calibration, bump test, heat stress, panic, fault and man-down, two due dates, the time of the
 * latest status, and one gas concentration. Each property passes straight through to its field.
 * The flags can be set in any combination and are all false on a new instance.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract]
    public class DeviceRealTimeDetails
    {
        private float m_fltLinkStatus;
        private bool m_blnCalibrationMode;
        private bool m_blnBumpTestMode;
        private bool m_blnHeatStress;
        private bool m_blnPanicAlarm;
        private bool m_blnIsFault;
        private bool m_blnManDown;
        /// <summary>
        /// Unset due dates stay at DateTime.MinValue, which is earlier than any real date. A check
        /// such as due &lt; now is therefore true for a device whose due date was never set.
        /// </summary>
        private DateTime m_dtBumpDueTimeStamp;
        private DateTime m_dtCalibrationDueTimeStamp;
        private DateTime m_dtRTSILatestTimeStamp;
        /// <summary>
        /// LatestGasConc is a single value with no gas ID beside it, unlike GasConcLog entries, so
        /// readings from several sensors cannot all be held here.
        /// </summary>
        private float m_fltGasConc;

        [DataMember]
        public float LinkStatus
        {
            get { return m_fltLinkStatus; }
            set { m_fltLinkStatus = value; }
        }

        [DataMember]
        public bool IsInCalibrationMode
        {
            get { return m_blnCalibrationMode; }
            set { m_blnCalibrationMode = value; }
        }

        [DataMember]
        public bool IsInBumpTestMode
        {
            get { return m_blnBumpTestMode; }
            set { m_blnBumpTestMode = value; }
        }

        [DataMember]
        public bool IsHeatStress
        {
            get { return m_blnHeatStress; }
            set { m_blnHeatStress = value; }
        }

        [DataMember]
        public bool IsPanicAlarm
        {
            get { return m_blnPanicAlarm; }
            set { m_blnPanicAlarm = value; }
        }

        [DataMember]
        public Boolean IsFault
        {
            get { return m_blnIsFault; }
            set { m_blnIsFault = value; }
        }

        [DataMember]
        public bool IsManDown
        {
            get { return m_blnManDown; }
            set { m_blnManDown = value; }
        }

        [DataMember]
        public DateTime BumpDueTimeStamp
        {
            get { return m_dtBumpDueTimeStamp; }
            set { m_dtBumpDueTimeStamp = value; }
        }

        [DataMember]
        public DateTime CalibrationDueTimeStamp
        {
            get { return m_dtCalibrationDueTimeStamp; }
            set { m_dtCalibrationDueTimeStamp = value; }
        }

        [DataMember]
        public DateTime LatestStatusTimeStamp
        {
            get { return m_dtRTSILatestTimeStamp; }
            set { m_dtRTSILatestTimeStamp = value; }
        }
        
        [DataMember]
        public float LatestGasConc
        {
            get { return m_fltGasConc; }
            set { m_fltGasConc = value; }
        }
    }
}
