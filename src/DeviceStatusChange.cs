/*
 * Reports one device status change as a data contract. It holds the device's DeviceInfo snapshot,
 * a DevicesSummary of counts and the time stamp of the change, each a plain property over a
 * private field.
 */
using System;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract()]
    [KnownType(typeof(DeviceInfo))]
    [KnownType(typeof(DevicesSummary))]
    public class DeviceStatusChange
    {
        DeviceInfo m_objDeviceInfo;
        DevicesSummary m_objDeviceSummary;
        /// <summary>
        /// This defaults to DateTime.MinValue if it is never assigned.
        /// </summary>
        DateTime m_dtStateChangeTimeStamp;

        [DataMember]
        public DeviceInfo DeviceInfo 
        {
            get { return m_objDeviceInfo; }
            set { m_objDeviceInfo = value; }
        }

        [DataMember]
        public DevicesSummary DevicesSummary 
        {
            get { return m_objDeviceSummary; }
            set { m_objDeviceSummary = value; }
        }


        [DataMember]
        public DateTime DeviceStateChangeTimeStamp 
        {
            get { return m_dtStateChangeTimeStamp; }
            set { m_dtStateChangeTimeStamp = value; }
        }
    }
}
