/*
 * Two data contracts describe device counts for one area. DevicesSummary keeps five independent
 * int counters, and AreaSummary pairs an area ID string with one DevicesSummary. The setters are
 * plain, so nothing checks that the counters add up to any total or stay non-negative. Whoever
 * fills them must keep them consistent.
 */
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract()]
    public class DevicesSummary
    {
        int m_intNormalDevices;
        int m_intAlarmDevices;
        int m_intFaultDevices;
        int m_intUnGraceFulExitDevices;
        int m_intUnknownLocationDevices;

        [DataMember]
        public int NormalDevicesCount
        {
            get { return m_intNormalDevices; }
            set { m_intNormalDevices = value; }
        }

        [DataMember]
        public int AlarmDevicesCount
        {
            get { return m_intAlarmDevices; }
            set { m_intAlarmDevices = value; }
        }

        [DataMember]
        public int FaultDevicesCount
        {
            get { return m_intFaultDevices; }
            set { m_intFaultDevices = value; }
        }

        [DataMember]
        public int UnGracefulExitDevicesCount
        {
            get { return m_intUnGraceFulExitDevices; }
            set { m_intUnGraceFulExitDevices = value; }
        }

        [DataMember]
        public int UnknownLocDevicesCount
        {
            get { return m_intUnknownLocationDevices; }
            set { m_intUnknownLocationDevices = value; }
        }
    }

    [DataContract()]
    public class AreaSummary
    {
        string m_strAreaID;
        /// <summary>
        /// This is null until it is assigned. A null summary is still serialized, as a nil element,
        /// so readers of AreaSummary must handle a missing DeviceSummary.
        /// </summary>
        DevicesSummary m_objDeviceSummary;

        [DataMember]
        public string AreaID
        {
            get { return m_strAreaID; }
            set { m_strAreaID = value; }
        }

        [DataMember]
        public DevicesSummary DeviceSummary
        {
            get { return m_objDeviceSummary; }
            set { m_objDeviceSummary = value; }
        }
    }
}
