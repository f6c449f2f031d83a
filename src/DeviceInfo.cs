/*
 * Holds a full snapshot of one device as a data contract. It covers identity, current and previous
 * coordinates, geographic position, link status, state and status enums, alarm and mode flags, and
 * current and previous area IDs. Every property passes straight through to one private field, so
 * nothing keeps the current and previous pairs in step. A caller that wants the previous values to
 * hold the last position must copy X, Y, Z and CurrentAreaID across before overwriting them;
 * reversing that order loses the old values. The three KnownType attributes register the enum
 * types used by the state, status and type members.
 */
using System;

using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract()]
    [KnownType(typeof(EnumDeviceType))]
    [KnownType(typeof(EnumDeviceState))]
    [KnownType(typeof(EnumDeviceStatus))]
    public class DeviceInfo
    {
        UInt64 m_uintDeviceID;
        /// <summary>
        /// X, Y and Z are single-precision floats with about seven significant digits, so a
        /// coordinate of 1234.5678 is held only to roughly three decimals.
        /// </summary>
        float m_fltX;
        float m_fltY;
        float m_fltZ;
        /// <summary>
        /// LinkStatus has no range check; any float, including NaN, passes through unchanged.
        /// </summary>
        float m_fltLinkStatus;
        string m_strDeviceSN;
        string m_strIXOperatorID;
        /// <summary>
        /// DeviceState uses EnumDeviceState, while DeviceRealTimeStatus and PreviousState share
        /// EnumDeviceStatus. PreviousState can therefore be compared with DeviceRealTimeStatus but
        /// not directly with DeviceState.
        /// </summary>
        EnumDeviceState m_enmDeviceState;
        EnumDeviceStatus m_enmDeviceRealTimeStatus;
        EnumDeviceType m_enmDevType;
        /// <summary>
        /// The five mode and alarm flags are independent booleans that all start false, and nothing
        /// stops several of them being true at once.
        /// </summary>
        bool m_blnCalibrationMode;
        bool m_blnBumpTestMode;
        bool m_blnHeatStress;
        bool m_blnPanicAlarm;
        bool m_blnManDownAlarm;
        float m_fltPrevX;
        float m_fltPrevY;
        float m_fltPrevZ;
        /// <summary>
        /// BadLocation, Fault and IsDeviceInMaintenance are independent of each other and of the
        /// enum fields. Any rule that links them must be enforced by the calling code.
        /// </summary>
        bool m_blnIsBadLocation;
        bool m_blnIsFault;
        bool m_blnDeviceInMaintenance;
        /// <summary>
        /// Latitude, longitude and altitude are floats too, so a latitude such as 12.3456789 keeps
        /// only about five decimal places.
        /// </summary>
        float m_fltLatitude;
        float m_fltLongitude;
        float m_fltAltitude;
        /// <summary>
        /// The area IDs stay null until set and are serialized as nil while null.
        /// </summary>
        string m_strCurrentAreaID;
        string m_strPreviousAreaID;
        EnumDeviceStatus m_enmPreviousState;

        [DataMember()]
        public UInt64 DeviceID
        {
            get { return m_uintDeviceID; }
            set { m_uintDeviceID = value; }
        }

        [DataMember()]
        public float X
        {
            get { return m_fltX; }
            set { m_fltX = value; }
        }

        [DataMember()]
        public float Y
        {
            get { return m_fltY; }
            set { m_fltY = value; }
        }

        [DataMember()]
        public float Z
        {
            get { return m_fltZ; }
            set { m_fltZ = value; }
        }

        [DataMember()]
        public float LinkStatus
        {
            get { return m_fltLinkStatus; }
            set { m_fltLinkStatus = value; }
        }

        [DataMember()]
        public string DeviceSN
        {
            get { return m_strDeviceSN; }
            set { m_strDeviceSN = value; }
        }

        [DataMember()]
        public string OperatorID
        {
            get { return m_strIXOperatorID; }
            set { m_strIXOperatorID = value; }
        }

        [DataMember()]
        public EnumDeviceState DeviceState
        {
            get { return m_enmDeviceState; }
            set { m_enmDeviceState = value; }
        }

        [DataMember()]
        public EnumDeviceStatus DeviceRealTimeStatus
        {
            get { return m_enmDeviceRealTimeStatus; }
            set { m_enmDeviceRealTimeStatus = value; }
        }

        [DataMember()]
        public EnumDeviceType DevType
        {
            get { return m_enmDevType; }
            set { m_enmDevType = value; }
        }

        [DataMember()]
        public bool CalibrationMode
        {
            get { return m_blnCalibrationMode; }
            set { m_blnCalibrationMode = value; }
        }

        [DataMember()]
        public bool BumpTestMode
        {
            get { return m_blnBumpTestMode; }
            set { m_blnBumpTestMode = value; }
        }

        [DataMember()]
        public bool HeatStress
        {
            get { return m_blnHeatStress; }
            set { m_blnHeatStress = value; }
        }

        [DataMember()]
        public bool PanicAlarm
        {
            get { return m_blnPanicAlarm; }
            set { m_blnPanicAlarm = value; }
        }

        [DataMember()]
        public bool ManDownAlarm
        {
            get { return m_blnManDownAlarm; }
            set { m_blnManDownAlarm = value; }
        }

        [DataMember()]
        public float PreviousX
        {
            get { return m_fltPrevX; }
            set { m_fltPrevX = value; }
        }

        [DataMember()]
        public float PreviousY
        {
            get { return m_fltPrevY; }
            set { m_fltPrevY = value; }
        }

        [DataMember()]
        public float PreviousZ
        {
            get { return m_fltPrevZ; }
            set { m_fltPrevZ = value; }
        }

        [DataMember()]
        public bool BadLocation
        {
            get { return m_blnIsBadLocation; }
            set { m_blnIsBadLocation = value; }
        }

        [DataMember()]
        public bool Fault
        {
            get { return m_blnIsFault; }
            set { m_blnIsFault = value; }
        }

        [DataMember()]
        public bool IsDeviceInMaintenance
        {
            get { return m_blnDeviceInMaintenance; }
            set { m_blnDeviceInMaintenance = value; }
        }

        [DataMember()]
        public float Latitude
        {
            get { return m_fltLatitude; }
            set { m_fltLatitude = value; }
        }

        [DataMember()]
        public float Longitude
        {
            get { return m_fltLongitude; }
            set { m_fltLongitude = value; }
        }

        [DataMember()]
        public float Altitude
        {
            get { return m_fltAltitude; }
            set { m_fltAltitude = value; }
        }

        [DataMember()]
        public string CurrentAreaID
        {
            get { return m_strCurrentAreaID; }
            set { m_strCurrentAreaID = value; }
        }

        [DataMember()]
        public string PreviousAreaID
        {
            get { return m_strPreviousAreaID; }
            set { m_strPreviousAreaID = value; }
        }

        [DataMember()]
        public EnumDeviceStatus PreviousState
        {
            get { return m_enmPreviousState; }
            set { m_enmPreviousState = value; }
        }
    }
}
