/*
 * Holds one mapping record as a data contract: a checked flag, a configuration time, a serial
 * number, a user name and an instance name. Each is exposed through a property that reads and
 * writes a private field.
 */
using System;

using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract()]
    [KnownType(typeof(com.honeywell.guardian.LocationDataService.Mappings))]
    public class Mappings
    {
       /// <summary>
       /// The flag starts false and the strings start null, which are the same values these fields
       /// would get by default.
       /// </summary>
       private bool _Checked = false;
       /// <summary>
       /// Despite its prefix, this field is a DateTime, and it defaults to DateTime.MinValue.
       /// </summary>
       private System.DateTime m_strConfigTime;
       private string m_strSerialNumber = null;
       private string m_strUserName = null;
       private string m_strUAAInstanceName = null;
       
       
        [DataMember()]
        public bool Checked
        {
            get { return _Checked; }
            set { _Checked = value; }
        }
       
        [DataMember()]
        public DateTime ConfigTime
        {
            get { return m_strConfigTime; }
            set { m_strConfigTime = value; }
        }
        
        [DataMember()]
        public string SerialNumber
        {
            get { return m_strSerialNumber; }
            set { m_strSerialNumber = value; }
        }
        
        [DataMember()]
        public string User
        {
            get { return m_strUserName; }
            set { m_strUserName = value; }
        }

        [DataMember()]
        public string UAAInstanceName
        {
            get { return m_strUAAInstanceName; }
            set { m_strUAAInstanceName = value; }
        }
    }
}
