/*
 * Loads two XML lookup tables from disk into lists of small records, then answers lookups against
 * those lists. GetIdXML and GetStatusXML each read one file through Load, walk the items of each
 * named list with Elements, and turn numeric attributes into numbers with Number. The convert
 * methods do no file access. They search an IDXml or StatusXml that the caller got from one of the
 * loaders, so a loader must run first and its result must be passed in; nothing is cached between
 * calls. Each lookup takes the first entry that matches: by WifiId for devices and gases, and by
 * Name for units and statuses.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace com.honeywell.guardian.LocationDataService.implementation
{
    /// <summary>
    /// Reads content\id.xml and content\status.xml and converts the device's own ids and names
    /// to the portal's ids and names. No match gives 0 or null.
    /// </summary>
    public static class MasterTableConvert
    {
        /// <summary>
        /// All three lists are created before any parsing, so they are empty rather than null when
        /// a section is absent, and the convert methods then return 0 or null instead of throwing.
        /// Entries keep document order, which decides which entry wins when WifiIds repeat.
        /// </summary>
        public static IDXml GetIdXML(string folder, string file)
        {
            XmlDocument document = Load(folder, file);
            IDXml idXml = new IDXml();
            idXml.InstrumentList = new List<Instrument>();
            idXml.Sensor2List = new List<Sensor2>();
            idXml.MeasurementGasUnitList = new List<MeasurementGasUnit>();
            // Example: an item whose STR_XML_ATTRIBUTE_ID attribute is 7 and whose
            // STR_XML_ATTRIBUTE_WIFIID attribute is 10 becomes Id 7, WifiId 10, and
            // DeviceIDConvert(10, idXml) then returns 7.
            foreach (XmlElement element in Elements(document, ParserInclude.STR_IDXML_INSTRUMENTS, ParserInclude.STR_IDXML_INSTRUMENT))
            {
                // A missing or unparsable wifiid attribute becomes WifiId 0, so a device id of 0
                // matches the first such instrument.
                idXml.InstrumentList.Add(new Instrument { Id = (UInt32)Number(element, ParserInclude.STR_XML_ATTRIBUTE_ID), Name = element.GetAttribute(ParserInclude.STR_XML_ATTRIBUTE_NAME), WifiId = (UInt32)Number(element, ParserInclude.STR_XML_ATTRIBUTE_WIFIID) });
            }
            foreach (XmlElement element in Elements(document, ParserInclude.STR_IDXML_SENSORS2, ParserInclude.STR_IDXML_SENSOR2))
            {
                // Sensor2 keeps Id as int but WifiId as UInt32, so GasIDConvert compares an int
                // with a UInt32.
                idXml.Sensor2List.Add(new Sensor2 { Id = (int)Number(element, ParserInclude.STR_XML_ATTRIBUTE_ID), Name = element.GetAttribute(ParserInclude.STR_XML_ATTRIBUTE_NAME), WifiId = (UInt32)Number(element, ParserInclude.STR_XML_ATTRIBUTE_WIFIID) });
            }
            foreach (XmlElement element in Elements(document, ParserInclude.STR_IDXML_MEASUREMENTGASUNITS, ParserInclude.STR_IDXML_MEASUREMENTGASUNIT))
            {
                // Units carry no WifiId and can only be found by their name attribute.
                idXml.MeasurementGasUnitList.Add(new MeasurementGasUnit { Id = (int)Number(element, ParserInclude.STR_XML_ATTRIBUTE_ID), Name = element.GetAttribute(ParserInclude.STR_XML_ATTRIBUTE_NAME) });
            }
            return idXml;
        }

        public static StatusXml GetStatusXML(string folder, string file)
        {
            XmlDocument document = Load(folder, file);
            StatusXml statusXml = new StatusXml();
            statusXml.WifiAlarmStatusList = new List<WifiAlarmStatus>();
            statusXml.SensorStatusList = new List<SensorStatus>();
            statusXml.DeviceEventList = new List<DeviceEvent>();
            statusXml.LimitsList = new List<Limits>();
            // Device-status and sensor-status items share the item tag STR_STATUSXML_STATUS, so
            // only the parent list name decides which list an entry lands in.
            foreach (XmlElement element in Elements(document, ParserInclude.STR_STATUSXML_DEVICE_STATUS, ParserInclude.STR_STATUSXML_STATUS))
            {
                statusXml.WifiAlarmStatusList.Add(new WifiAlarmStatus { Id = (UInt32)Number(element, ParserInclude.STR_XML_ATTRIBUTE_ID), Name = element.GetAttribute(ParserInclude.STR_XML_ATTRIBUTE_NAME) });
            }
            foreach (XmlElement element in Elements(document, ParserInclude.STR_STATUSXML_SENSOR_STATUS, ParserInclude.STR_STATUSXML_STATUS))
            {
                statusXml.SensorStatusList.Add(new SensorStatus { Id = (UInt32)Number(element, ParserInclude.STR_XML_ATTRIBUTE_ID), Name = element.GetAttribute(ParserInclude.STR_XML_ATTRIBUTE_NAME) });
            }
            foreach (XmlElement element in Elements(document, ParserInclude.STR_STATUSXML_DEVICE_EVENT, ParserInclude.STR_STATUSXML_EVENT))
            {
                statusXml.DeviceEventList.Add(new DeviceEvent { Id = (UInt32)Number(element, ParserInclude.STR_XML_ATTRIBUTE_ID), Name = element.GetAttribute(ParserInclude.STR_XML_ATTRIBUTE_NAME), WifiId = (UInt32)Number(element, ParserInclude.STR_XML_ATTRIBUTE_WIFIID) });
            }
            foreach (XmlElement element in Elements(document, ParserInclude.STR_STATUSXML_WIFI_LIMITS, ParserInclude.STR_STATUSXML_WIFI_LIMIT))
            {
                statusXml.LimitsList.Add(new Limits { Id = (UInt32)Number(element, ParserInclude.STR_XML_ATTRIBUTE_ID), Name = element.GetAttribute(ParserInclude.STR_XML_ATTRIBUTE_NAME) });
            }
            return statusXml;
        }

        /// <summary>
        /// The int deviceId and the UInt32 WifiId are both widened to long for the comparison, so a
        /// negative deviceId never matches and gives 0.
        /// </summary>
        public static int DeviceIDConvert(int deviceId, IDXml idXml)
        {
            Instrument instrument = idXml.InstrumentList.Find(item => item.WifiId == deviceId);
            // 0 also means no match, so a caller cannot tell a missing device from an instrument
            // whose Id is 0.
            return instrument == null ? 0 : (int)instrument.Id;
        }

        /// <summary>
        /// Uses the same search as DeviceIDConvert, so both methods pick the same instrument for a
        /// given id.
        /// </summary>
        public static string DeviceIDConvert2DeviceName(int deviceId, IDXml idXml)
        {
            Instrument instrument = idXml.InstrumentList.Find(item => item.WifiId == deviceId);
            return instrument == null ? null : instrument.Name;
        }

        public static int GasIDConvert(int gasId, IDXml idXml)
        {
            Sensor2 sensor = idXml.Sensor2List.Find(item => item.WifiId == gasId);
            return sensor == null ? 0 : sensor.Id;
        }

        public static string GasIDConvert2GasName(int gasId, IDXml idXml)
        {
            Sensor2 sensor = idXml.Sensor2List.Find(item => item.WifiId == gasId);
            return sensor == null ? null : sensor.Name;
        }

        /// <summary>
        /// The string comparison is exact and case-sensitive. GetAttribute gives an empty string
        /// for a missing name, so a null unit never matches, while "" matches an entry that has no
        /// name attribute.
        /// </summary>
        public static int UnitIDConvert(string unit, IDXml idXml)
        {
            MeasurementGasUnit gasUnit = idXml.MeasurementGasUnitList.Find(item => item.Name == unit);
            return gasUnit == null ? 0 : gasUnit.Id;
        }

        public static string UnitIDConvert2UnitName(string unit, IDXml idXml)
        {
            // Because the match is on Name, a hit returns a string equal to unit, and a miss
            // returns null.
            MeasurementGasUnit gasUnit = idXml.MeasurementGasUnitList.Find(item => item.Name == unit);
            return gasUnit == null ? null : gasUnit.Name;
        }

        /// <summary>
        /// Returns 0 when no status has this name, the same as for a status whose id attribute is 0
        /// or unparsable.
        /// </summary>
        public static UInt32 DeviceWifiStatusIDConvert(string name, StatusXml statusXml)
        {
            WifiAlarmStatus status = statusXml.WifiAlarmStatusList.Find(item => item.Name == name);
            return status == null ? 0 : status.Id;
        }

        public static UInt32 SensorStatusIDConvert(string name, StatusXml statusXml)
        {
            SensorStatus status = statusXml.SensorStatusList.Find(item => item.Name == name);
            return status == null ? 0 : status.Id;
        }

        /// <summary>
        /// XmlDocument.Load throws on a missing file or malformed XML. Neither loader catches the
        /// exception, so it reaches their caller.
        /// </summary>
        private static XmlDocument Load(string folder, string file)
        {
            XmlDocument document = new XmlDocument();
            // Path.Combine ignores folder when file is an absolute path.
            document.Load(System.IO.Path.Combine(folder, file));
            return document;
        }

        /// <summary>
        /// Runs lazily, item by item, inside the caller's foreach.
        /// </summary>
        private static IEnumerable<XmlElement> Elements(XmlDocument document, string listName, string itemName)
        {
            // GetElementsByTagName finds list elements at any depth, in document order, so items
            // from several lists with the same name are joined one after another.
            foreach (XmlElement list in document.GetElementsByTagName(listName))
            {
                foreach (XmlNode node in list.ChildNodes)
                {
                    // Only direct children with the item name are yielded; text, comments and
                    // other tags are skipped.
                    if (node is XmlElement && node.Name == itemName)
                        yield return (XmlElement)node;
                }
            }
        }

        /// <summary>
        /// Never throws for bad input: an absent attribute reads as an empty string and gives 0.
        /// </summary>
        private static long Number(XmlElement element, string attribute)
        {
            long value;
            // A failed TryParse leaves value at 0. Example: " 12 " gives 12 because surrounding
            // spaces are allowed, while "1.5" or "abc" gives 0.
            long.TryParse(element.GetAttribute(attribute), out value);
            return value;
        }
    }
}
