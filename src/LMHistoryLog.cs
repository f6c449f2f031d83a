/*
 * Records one logged action against an event as a data contract: an event ID, a time stamp, a user
 * ID, a comment and a station name. Each is stored in its own private field behind a property.
 */
using System;

using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract()]
    public class LMHistoryLog
    {
        /// <summary>
        /// EventID is a plain int with no check. Nothing in this code links it to an
        /// AcknowledgeEvent, so matching the two by ID is up to callers.
        /// </summary>
        int m_intEventID;
        string m_strLMUserID;
        string m_strComment;
        DateTime m_dtLMTimeStamp;
        string m_StationName;

        [DataMember]
        public int EventID 
        {
            get { return m_intEventID; }
            set { m_intEventID = value; }
        }

        [DataMember]
        public DateTime LMTimeStamp 
        {
            get { return m_dtLMTimeStamp; }
            set { m_dtLMTimeStamp = value; }
        }
        
        [DataMember]
        public string LMUserID 
        {
            get { return m_strLMUserID; }
            set { m_strLMUserID = value; }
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
            get { return m_StationName; }
            set { m_StationName = value; }
        }

    }
}
