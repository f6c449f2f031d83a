/*
 * Wraps a device configuration change for the serializer. It holds a device ID and an operator ID
 * beside a full DeviceInfo, and DeviceInfo is also registered through KnownType.
 */
using System;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract()]
    [KnownType(typeof(DeviceInfo))]
    public class DeviceConfigUpdate
    {
        /// <summary>
        /// Nothing here ties DeviceID to DeviceInfo.DeviceID, so the two can differ unless the
        /// sender keeps them equal.
        /// </summary>
        UInt64 m_ulngDeviceID;
        string m_strDevOperatorID;
        DeviceInfo m_objDeviceInfo;

        [DataMember]
        public UInt64 DeviceID
        {
            get { return m_ulngDeviceID; }
            set { m_ulngDeviceID = value; }
        }

        [DataMember]
        public string DeviceOperatorID
        {
            get { return m_strDevOperatorID; }
            set { m_strDevOperatorID = value; }
        }

        [DataMember]
        public DeviceInfo DeviceInfo
        {
            get { return m_objDeviceInfo; }
            set { m_objDeviceInfo = value; }
        }
    }
}
