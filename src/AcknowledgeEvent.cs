/*
 * Holds one acknowledgement of a device event as a data contract. It carries a device ID, an event
 * ID and state, the device's own time stamp, a free-text comment and a station name. Each public
 * property reads and writes its own private field with no checks. The serializer writes only the
 * members marked DataMember, and it uses the property names, not the field names.
 */
using System;

using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract()]
    public class AcknowledgeEvent
    {
        UInt64 m_uintDeviceID;
        int m_intEventID;
        int m_intEventType;
        DateTime m_dtDeviceTimeStamp;
        string m_strComment;
        string m_strStationName;

        [DataMember]
        public UInt64 DeviceID
        {
            get { return m_uintDeviceID; }
            set { m_uintDeviceID = value; }
        }

        [DataMember]
        public int EventID
        {
            get { return m_intEventID; }
            set { m_intEventID = value; }
        }
        
        /// <summary>
        /// EventState stores its value in the field m_intEventType, but it appears on the wire as
        /// EventState.
        /// </summary>
        [DataMember]
        public int EventState
        {
            get { return m_intEventType; }
            set { m_intEventType = value; }
        }
        
        [DataMember]
        public DateTime DeviceTimeStamp
        {
            get { return m_dtDeviceTimeStamp; }
            set { m_dtDeviceTimeStamp = value; }
        }

        [DataMember]
        public string Comment
        {
            get { return m_strComment; }
            set { m_strComment = value; }
        }

        [DataMember]
        public string StationName
        {
            get { return m_strStationName; }
            set { m_strStationName = value; }
        }
        
    }
}
