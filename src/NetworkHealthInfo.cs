/*
 * Carries one network health report from a device. It holds an ID, two time stamps, a protocol
 * version, a sequence number and a reporting window. It also holds byte counters for association,
 * authentication and DHCP attempts and failures, plus message and acknowledgement counts. Each
 * property simply reads or writes its own field, so the class keeps whatever numbers the sender
 * supplies without checking them against each other.
 */
using System;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    public class NetworkHealthInfo
    {
        UInt64 m_uintDeviceID;
        DateTime m_dtLMTimeStamp;
        DateTime m_dtDeviceTimeStamp;
        byte m_bytProtocolVersion;
        /// <summary>
        /// SequenceNumber is a UInt16 with a range of 0 to 65535. An unchecked (ushort)(65535 + 1)
        /// gives 0, so code that compares sequence numbers must allow for wraparound.
        /// </summary>
        UInt16 m_ushSeqNum;
        /// <summary>
        /// The reporting start and end times are independent fields that both default to
        /// DateTime.MinValue. Nothing here checks that start comes before end.
        /// </summary>
        DateTime m_dtDevReportingStartTime;
        DateTime m_dtDevReportingEndTime;
        /// <summary>
        /// Every counter is a byte that holds 0 to 255, so an unchecked cast of a count of 300
        /// stores 44. Failed counts are not checked against attempted counts, so FailedAssociations
        /// can exceed AttemptedAssociations.
        /// </summary>
        byte m_bytAttemptedAssociations;
        byte m_bytFailedAssociations;
        byte m_bytAttemptedAuthentications;
        byte m_bytFailedAuthentications;
        byte m_bytDHCPAttempts;
        byte m_bytDHCPFailures;
        byte m_bytStaleMsgsToTransfer;
        /// <summary>
        /// MessagesSentToLM and AcksReceivedFromLM are separate bytes, and callers must compute any
        /// difference themselves. Byte subtraction promotes to int, so 8 minus 10 gives -2 rather
        /// than wrapping.
        /// </summary>
        byte m_bytMsgsSentToLM;
        byte m_bytAcksReceivedFromLM;

        [DataMember]
        public UInt64 DeviceID
        {
            get { return m_uintDeviceID; }
            set { m_uintDeviceID = value; }
        }

        [DataMember]
        public DateTime LMTimeStamp
        {
            get { return m_dtLMTimeStamp; }
            set { m_dtLMTimeStamp = value; }
        }

        [DataMember]
        public DateTime DeviceTimeStamp
        {
            get { return m_dtDeviceTimeStamp; }
            set { m_dtDeviceTimeStamp = value; }
        }

        [DataMember]
        public DateTime DeviceReportingStartTime
        {
            get { return m_dtDevReportingStartTime; }
            set { m_dtDevReportingStartTime = value; }
        }

        [DataMember]
        public DateTime DeviceReportingEndTime
        {
            get { return m_dtDevReportingEndTime; }
            set { m_dtDevReportingEndTime = value; }
        }

        [DataMember]
        public byte ProtocolVersion
        {
            get { return m_bytProtocolVersion; }
            set { m_bytProtocolVersion = value; }
        }

        [DataMember]
        public UInt16 SequenceNumber
        {
            get { return m_ushSeqNum; }
            set { m_ushSeqNum = value; }
        }

        [DataMember]
        public byte AttemptedAssociations
        {
            get { return m_bytAttemptedAssociations; }
            set { m_bytAttemptedAssociations = value; }
        }

        [DataMember]
        public byte FailedAssociations
        {
            get { return m_bytFailedAssociations; }
            set { m_bytFailedAssociations = value; }
        }

        [DataMember]
        public byte AttemptedAuthentications
        {
            get { return m_bytAttemptedAuthentications; }
            set { m_bytAttemptedAuthentications = value; }
        }

        [DataMember]
        public byte FailedAuthentications
        {
            get { return m_bytFailedAuthentications; }
            set { m_bytFailedAuthentications = value; }
        }

        [DataMember]
        public byte DHCPAttempts
        {
            get { return m_bytDHCPAttempts; }
            set { m_bytDHCPAttempts = value; }
        }

        [DataMember]
        public byte DHCPFailures
        {
            get { return m_bytDHCPFailures; }
            set { m_bytDHCPFailures = value; }
        }

        [DataMember]
        public byte StaleMsgsToTransfer
        {
            get { return m_bytStaleMsgsToTransfer; }
            set { m_bytStaleMsgsToTransfer = value; }
        }

        [DataMember]
        public byte MessagesSentToLM
        {
            get { return m_bytMsgsSentToLM; }
            set { m_bytMsgsSentToLM = value; }
        }

        [DataMember]
        public byte AcksReceivedFromLM
        {
            get { return m_bytAcksReceivedFromLM; }
            set { m_bytAcksReceivedFromLM = value; }
        }
    }
}
