/*
 * Carries backup settings as a data contract: a period in days, a backup time as an unsigned
 * 64-bit number, an archive folder path and a time stamp. Each is a plain field behind a property.
 */
using System;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract()]
    public class BackupConfig
    {
        /// <summary>
        /// Because this is a byte, the period can only be 0 to 255 days; an unchecked cast of 400
        /// stores 144.
        /// </summary>
        byte m_nPeriodInDays;
        UInt64 m_uintBackupTime;
        string m_strArchiveFolderPath;
        DateTime m_dtTimeStamp;
        
        [DataMember()]
        public byte PeriodInDays
        {
            get { return m_nPeriodInDays; }
            set { m_nPeriodInDays = value; }
        }

        [DataMember()]
        public DateTime TimeStamp
        {
            get { return m_dtTimeStamp; }
            set { m_dtTimeStamp = value; }
        }

        [DataMember()]
        public string ArchiveFolderPath
        {
            get { return m_strArchiveFolderPath; }
            set { m_strArchiveFolderPath = value; }
        }

        [DataMember()]
        public UInt64 BackupTime
        {
            get { return m_uintBackupTime; }
            set { m_uintBackupTime = value; }
        }
    }
}
