/*
 * Describes a device leaving as a data contract. It holds the device's identity (ID, serial number
 * and operator ID), two exit time stamps, the status and state at exit, and a DevicesSummary of
 * counts. All fields are private and are reached only through matching properties, which do no
 * validation.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract()]
    [KnownType(typeof(DevicesSummary))]
    public class DeviceDisconnection
    {
        UInt64 m_ulngDeviceID;
        string m_strDeviceSN;
        string m_strOperatorID;
        /// <summary>
        /// Both exit times default to DateTime.MinValue when never set, and nothing here orders or
        /// compares them.
        /// </summary>
        DateTime m_dtExitedDeviceTimeStamp;
        DateTime m_dtExitedLMTimeStamp;
        /// <summary>
        /// This field backs DeviceExitType, not DeviceStatus. The status at exit is kept in
        /// m_enmDeviceStatus, which uses a different enum type.
        /// </summary>
        EnumDeviceState m_enmDeviceState;
        /// <summary>
        /// This is null unless assigned; DevicesSummary is registered as a known type on the class.
        /// </summary>
        DevicesSummary m_objDeviceSummary;
        EnumDeviceStatus m_enmDeviceStatus;

        [DataMember]
        public UInt64 DeviceID
        {
            get { return m_ulngDeviceID; }
            set { m_ulngDeviceID = value; }
        }

        [DataMember]
        public string DeviceSN
        {
            get { return m_strDeviceSN; }
            set { m_strDeviceSN = value; }
        }

       [DataMember]
        public string DeviceOperatorID
        {
            get { return m_strOperatorID; }
            set { m_strOperatorID = value; }
        }

        [DataMember]
        public DateTime ExitedDeviceTimeStamp
        {
            get { return m_dtExitedDeviceTimeStamp; }
            set { m_dtExitedDeviceTimeStamp = value; }
        }

        [DataMember]
        public DateTime ExitedLMTimeStamp
        {
            get { return m_dtExitedLMTimeStamp; }
            set { m_dtExitedLMTimeStamp = value; }
        }
        
        [DataMember]
        public EnumDeviceStatus DeviceStatus
        {
            get { return m_enmDeviceStatus; }
            set { m_enmDeviceStatus = value; }
        }

        /// <summary>
        /// Returns the State from which the device probable exited.
        /// </summary>
        [DataMember]
        public EnumDeviceState DeviceExitType
        {
            get { return m_enmDeviceState; }
            set { m_enmDeviceState = value; }
        }

        [DataMember]
        public DevicesSummary DeviceSummary
        {
            get { return m_objDeviceSummary; }
            set { m_objDeviceSummary = value; }
        }
    }
}
