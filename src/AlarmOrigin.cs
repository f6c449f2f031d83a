/*
 * Holds one alarm event as a data contract. It records the reporting device (ID, serial, operator
 * and type), two timestamps, one gas reading with its name and unit, an area with an X/Y/Z
 * position, and a numeric origin type. Each property reads or writes its private field with no
 * checks or conversions, so callers and the serializer see exactly what was stored. Because the
 * class carries [DataContract], only the [DataMember] properties form the wire contract, and the
 * private fields are never serialized directly.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    /// <summary>
    /// Unset members keep their defaults: strings are null, numbers are 0, and both DateTime values
    /// are DateTime.MinValue. A reader therefore cannot tell an unset timestamp from a sent one
    /// unless it checks for that value.
    /// </summary>
    [DataContract]
   public class AlarmOrigin
    {
        #region Member objects declaration
        private ulong m_uintDeviceID;
        private string m_strDeviceOperatorName;
        private string m_strDeviceSN;
        private EnumDeviceType m_enmDeviceType;
        private DateTime m_dtDeviceTimeStamp;
        private DateTime m_dtLMTimeStamp;
        /// <summary>
        /// GasID is a uint here, wider than the byte GasID of GasInfoConfig. Matching it against a
        /// configured sensor needs a range check or cast; for example, 300 fits here but not in a
        /// byte.
        /// </summary>
        private uint m_uintGasID;
        private string m_strGasName;
        private string m_strGasUnit;
        private float m_fltGasConc;
        private string m_strAreaName;
        private float m_fltXVal;
        private float m_fltYVal;
        private float m_fltZVal;
        private string m_strAreaID;
        /// <summary>
        /// The data member name comes from the AlarmOrginType property, not from this field.
        /// Renaming the field leaves the contract unchanged, but renaming the property changes it.
        /// </summary>
        private uint AlarmType;
        #endregion

        #region Public Properties

        [DataMember]
        public ulong DeviceID
        {
            get { return m_uintDeviceID; }
            set { m_uintDeviceID = value; }
        }

        [DataMember]
        public string DeviceOperatorName
        {
            get { return m_strDeviceOperatorName; }
            set { m_strDeviceOperatorName = value; }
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
        public uint GasID
        {
            get { return m_uintGasID; }
            set { m_uintGasID = value; }
        }

        [DataMember]
        public string GasName
        {
            get { return m_strGasName; }
            set { m_strGasName = value; }
        }

        [DataMember]
        public string GasUnit
        {
            get { return m_strGasUnit; }
            set { m_strGasUnit = value; }
        }

        [DataMember]
        public float GasConc
        {
            get { return m_fltGasConc; }
            set { m_fltGasConc = value; }
        }

        [DataMember]
        public string AreaName
        {
            get { return m_strAreaName; }
            set { m_strAreaName = value; }
        }

        [DataMember]
        public float XVal
        {
            get { return m_fltXVal; }
            set { m_fltXVal = value; }
        }

        [DataMember]
        public float YVal
        {
            get { return m_fltYVal; }
            set { m_fltYVal = value; }
        }

        [DataMember]
        public float ZVal
        {
            get { return m_fltZVal; }
            set { m_fltZVal = value; }
        }

        [DataMember]
        public string AreaID
        {
            get { return m_strAreaID; }
            set { m_strAreaID = value; }
        }

        [DataMember]
        public uint AlarmOrginType
        {
            get { return AlarmType; }
            set { AlarmType = value; }

        }
        #endregion
    }
}
