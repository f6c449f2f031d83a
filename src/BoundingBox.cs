/*
 * Carries two points, numbered 1 and 2, as plain floats, each given twice: as X/Y/Z values and as
 * latitude, longitude and altitude. The properties only store and return their fields. Nothing
 * keeps the two coordinate forms consistent or requires point 1 to be below point 2 on any axis,
 * so code reading these values must assume neither.
 */
using System.Web;
using System.Runtime.Serialization;

namespace com.honeywell.guardian.LocationDataService
{
    [DataContract]
    public class BoundingBox
    {
        private float m_fX1;
        private float m_fY1;
        private float m_fZ1;
        private float m_fX2;
        private float m_fY2;
        private float m_fZ2;
        /// <summary>
        /// The geographic values are floats, which keep about seven significant digits. A longitude
        /// such as 123.456789 is held to only about five decimal places, so any finer precision is
        /// lost on assignment.
        /// </summary>
        private float m_fLat1;
        private float m_fLong1;
        private float m_fAlt1;
        private float m_fLat2;
        private float m_fLong2;
        private float m_fAlt2;

        [DataMember]
        public float X1
        {
            get { return m_fX1; }
            set { m_fX1 = value; }
        }

        [DataMember]
        public float Y1
        {
            get { return m_fY1; }
            set { m_fY1 = value; }
        }

        [DataMember]
        public float Z1
        {
            get { return m_fZ1; }
            set { m_fZ1 = value; }
        }
    
        [DataMember]
        public float X2
        {
            get { return m_fX2; }
            set { m_fX2 = value; }
        }

        [DataMember]
        public float Y2
        {
            get { return m_fY2; }
            set { m_fY2 = value; }
        }

        [DataMember]
        public float Z2
        {
            get { return m_fZ2; }
            set { m_fZ2 = value; }
        }

        [DataMember]
        public float Latitude1
        {
            get { return m_fLat1; }
            set { m_fLat1 = value; }
        }

        [DataMember]
        public float Longitude1
        {
            get { return m_fLong1; }
            set { m_fLong1 = value; }
        }

        [DataMember]
        public float Altitude1
        {
            get { return m_fAlt1; }
            set { m_fAlt1 = value; }
        }

        [DataMember]
        public float Latitude2
        {
            get { return m_fLat2; }
            set { m_fLat2 = value; }
        }

        [DataMember]
        public float Longitude2
        {
            get { return m_fLong2; }
            set { m_fLong2 = value; }
        }

        [DataMember]
        public float Altitude2
        {
            get { return m_fAlt2; }
            set { m_fAlt2 = value; }
        }

    }

}
