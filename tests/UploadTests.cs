/*
 * Drives devices through the shared ServiceFixture and checks what reaches the portal: realtime
 * batches with readings, alarm status, limits and location; incidents for alarm and exit events;
 * device text; and no upload at all for an unconfigured device. Each test uses its own device id
 * and serial number, because received messages and service caches accumulate across the
 * collection. Two tests call MasterTableConvert and the portal client directly.
 */
using System;
using System.Collections.Generic;
using com.honeywell.guardian.LocationDataService;
using com.honeywell.guardian.LocationDataService.implementation;
using DeviceStandIn;
using message.calrovik;
using message.communication;
using message.raeinstrument;
using message.realtime;
using Xunit;
using static LocationDataService.Tests.ServiceFixture;

namespace LocationDataService.Tests
{
    [Collection("service")]
    public class UploadTests
    {
        private readonly ServiceFixture m_service;

        public UploadTests(ServiceFixture service)
        {
            m_service = service;
        }

        private InstrumentRealtimeInfo Entry(string serialNumber, Func<InstrumentRealtimeInfo, bool> match)
        {
            InstrumentRealtimeInfo found = null;
            // The predicate stores the matched entry in found as a side effect. WaitFor evaluates
            // it once more before returning, so found holds the entry from the final scan.
            m_service.Uploaded<BatchUpdateInstrumentRealtimeInfo>(batch => (found = batch.instrument_realtime_info.Find(entry => entry.common_info.serial_number == serialNumber && match(entry))) != null);
            return found;
        }

        [Fact]
        public void RealtimeStatusIsUploadedWithSensorsLimitsAndLocation()
        {
            using (DeviceLink link = m_service.Configured(0x300, "SN-UPLOAD"))
            {
                AccessPoint accessPoint = new AccessPoint { Bssid = new byte[] { 0, 0, 0x12, 0x34, 0x56, 0x78 }, Rssi = -55 };
                uint alarms = 1u << 0 | 1u << 6;
                // Realtime and location packets go in one Send. Readings are given for slots 1, 3
                // and 2.
                link.Send(2, DevicePackets.Realtime(DateTime.Now, alarms, 1u << 8 | 1u << 21, Readings(1, 250, 3, 20.5f, 2, 3)),
                    DevicePackets.Location(DateTime.Now, new[] { 51.5f, -0.25f, 10f }, new[] { accessPoint }));
                InstrumentRealtimeInfo entry = Entry("SN-UPLOAD", e => e.record_info != null);
                // The MAC address is the device key in hex, which
                // RealtimeWithoutConfigurationIsNotUploaded searches for.
                Assert.Equal(new object[] { link.DeviceKey.ToString("X"), "Portable multi-gas detector", 101, (int)EnumInstrumentProductType.ENS_PD_DIO },
                    new object[] { entry.common_info.mac_address, entry.common_info.product_name, entry.common_info.product_id, entry.common_info.product_type });
                InstrumentRecordInfo record = entry.record_info;
                Assert.Equal("Alice", record.user_label1);
                Assert.Equal("WiFi", record.radio_data.serial_number);
                Assert.True(record.gmt_timestamp > 0);
                // Ids and units follow the slot order of Sensors (CO, O2, H2S), not the order of
                // the readings sent.
                Assert.Equal(new[] { 201, 203, 202 }, record.sensor_record_info.ConvertAll(s => s.common_info.sensor_id).ToArray());
                Assert.Equal(new[] { "ppm", "%VOL", "ppm" }, record.sensor_record_info.ConvertAll(s => s.common_info.unit_name).ToArray());
                Assert.Equal(new uint[] { 6, 10, 0 }, record.sensor_record_info.ConvertAll(s => s.sensor_alarm_status).ToArray());
                Assert.Equal(new[] { 0, 0, 3 }, record.sensor_record_info.ConvertAll(s => s.sensor_detection_mode).ToArray());
                Assert.Equal(new[] { 250f, 20.5f, 0f }, record.sensor_record_info.ConvertAll(s => s.reading).ToArray());
                SensorLimitInfo limits = record.sensor_record_info[0].limit_info;
                // These are CO's values from Sensors: FullScale 500, Alarm1 35, Alarm2 200, Stel
                // 100 and Ltel 25.
                Assert.Equal(0x76, limits.limit_mask);
                Assert.Equal(new[] { "Over", "Low", "High", "STEL", "TWA" }, limits.limit_value.ConvertAll(l => l.name).ToArray());
                Assert.Equal(new[] { 500f, 35f, 200f, 100f, 25f }, limits.limit_value.ConvertAll(l => l.limit_value).ToArray());
                Assert.Equal(new[] { 51.5f, -0.25f }, new[] { record.gps_data.lat, record.gps_data.lng });
                Assert.Equal(CoorStatus.GPS_SUCCESS, record.coorStatus);
                // The anchor id is the last four Bssid bytes in order, 12 34 56 78.
                Assert.Equal(0x12345678, record.rssi_data[0].anchor_id);
                Assert.Equal(-55, record.rssi_data[0].s8DBM);
            }
        }

        [Fact]
        public void AlarmEventIsUploadedAsAnIncident()
        {
            using (DeviceLink link = m_service.Configured(0x301, "SN-ALARM"))
            {
                // A quiet record dated two seconds earlier is uploaded and awaited first, so the
                // alarm event follows a known record.
                link.Send(2, DevicePackets.Realtime(DateTime.Now.AddSeconds(-2), 0, 0, Readings(1, 5, 3, 20.9f, 2, 1)));
                Entry("SN-ALARM", e => e.record_info != null);
                link.Send(3, DevicePackets.Event(DateTime.Now, (byte)EnumEventType.Alarm, 2, 1, 321));
                // The event's value, 321, is expected as the first sensor's reading, with HIGH
                // status.
                InstrumentRealtimeInfo entry = Entry("SN-ALARM", e => e.incident_info != null);
                Assert.Equal((uint)EnumDeviceInstrumentIncidentType.ENS_SENSOR_ALRAM, entry.incident_info.iit_type);
                Assert.Equal((uint)EnumDeviceAlarmStatus.EVAC, entry.record_info.instrument_alarm_status);
                Assert.Equal(321f, entry.record_info.sensor_record_info[0].reading);
                Assert.Equal((uint)EnumSensorAlarmStatus.HIGH, entry.record_info.sensor_record_info[0].sensor_alarm_status);
            }
        }

        [Fact]
        public void DeviceTextIsUploadedWithItsSerialNumber()
        {
            using (DeviceLink link = m_service.Configured(0x302, "SN-TEXT-IN"))
            {
                link.Send(2, DevicePackets.Text(DateTime.Now, "Gas leak at B4"));
                m_service.Uploaded<ReceiveInstrumentMessages>(m => m.instrument_messages.Exists(t => t.instrument_sn == "SN-TEXT-IN" && t.message_content == "Gas leak at B4"));
            }
        }

        [Fact]
        public void ExitRemovesTheDeviceAndUploadsTheSessionClose()
        {
            using (DeviceLink link = m_service.Configured(0x303, "SN-EXIT"))
            {
                // Read before the exit, so the check below is relative to devices other tests left
                // registered.
                int normal = Builder.DevicesSummary.NormalDevicesCount;
                link.Send(2, DevicePackets.Exit(DateTime.Now.AddSeconds(1), 0), DevicePackets.Location(DateTime.Now, new[] { 48.5f, 2.25f, 5f }, null));
                InstrumentRealtimeInfo entry = Entry("SN-EXIT", e => e.incident_info != null);
                Assert.Equal((uint)EnumDeviceInstrumentIncidentType.ENS_SESSION_CLOSE, entry.incident_info.iit_type);
                Assert.Equal(new[] { 48.5f, 2.25f }, new[] { entry.record_info.gps_data.lat, entry.record_info.gps_data.lng });
                Assert.Equal(DeviceActive.INACTIVE_DEVICE, entry.basic_info.device_active);
                // Removal is asynchronous, so the cache is polled before the count is compared.
                WaitFor(() => !Builder.DeviceCache.ContainsKey(link.DeviceKey));
                Assert.Equal(normal - 1, Builder.DevicesSummary.NormalDevicesCount);
            }
        }

        [Fact]
        public void RealtimeWithoutConfigurationIsNotUploaded()
        {
            using (DeviceLink link = m_service.Device(0x304))
            {
                // No config packet is sent, so the service has no sensors for this device.
                link.Send(1, DevicePackets.Connect(DateTime.Now, 0), DevicePackets.Realtime(DateTime.Now, 0, 0, Readings(1, 1)));
                WaitFor(() => m_service.Log.Contains("Discard Data: No sensor information."));
                // Any upload about this device would contain its key in hex, so no matching JSON
                // means nothing was sent.
                Assert.DoesNotContain(m_service.Portal.Received, r => r.Json.Contains(link.DeviceKey.ToString("X")));
            }
        }

        [Fact]
        public void SensorAlarmPrecedenceAndCodedReadings()
        {
            using (DeviceLink link = m_service.Configured(0x305, "SN-RULES"))
            {
                uint lowAndHigh = 1u << 0 | 1u << 6;
                uint twaAndStel = 1u << 14 | 1u << 20;
                uint lowAndStel = 1u << 3 | 1u << 21;
                link.Send(2, DevicePackets.Realtime(DateTime.Now, lowAndHigh | twaAndStel | lowAndStel, 0, Readings(1, 300, 3, 18, 2, 20)));
                InstrumentRealtimeInfo entry = Entry("SN-RULES", e => e.record_info != null);
                Assert.Equal(new uint[] { 6, 8, 5 }, entry.record_info.sensor_record_info.ConvertAll(s => s.sensor_alarm_status).ToArray());

                link.Send(3, DevicePackets.Realtime(DateTime.Now.AddSeconds(1), lowAndHigh, 0, Readings(1, 5e33f, 3, 5e34f, 2, 5e25f)));
                // The earlier upload had reading 300, so waiting for 0 picks the batch from the
                // second packet.
                entry = Entry("SN-RULES", e => e.record_info != null && e.record_info.sensor_record_info[0].reading == 0);
                List<SensorRecordInfo> sensors = entry.record_info.sensor_record_info;
                // The large values are expected as detection modes with reading 0 and no alarm
                // status, despite alarm bits being set.
                Assert.Equal(new[] { (int)EnumDeviceDetectionMode.DMODE_CONC_OVER_RANGE, (int)EnumDeviceDetectionMode.DMODE_STANDBY, (int)EnumDeviceDetectionMode.DMODE_NOTHING }, sensors.ConvertAll(s => s.sensor_detection_mode).ToArray());
                Assert.Equal(new[] { 0f, 0f, 0f }, sensors.ConvertAll(s => s.reading).ToArray());
                Assert.Equal(new uint[] { 0, 0, 0 }, sensors.ConvertAll(s => s.sensor_alarm_status).ToArray());
            }
        }

        [Fact]
        public void MasterTablesGiveZeroOrNullWithoutAMatch()
        {
            // Both tables are read from the content folder next to the Builder assembly.
            string content = System.IO.Path.GetDirectoryName(typeof(Builder).Assembly.Location) + "/content/";
            IDXml ids = MasterTableConvert.GetIdXML(content, "id.xml");
            StatusXml statuses = MasterTableConvert.GetStatusXML(content, "status.xml");
            // A matched lookup gives an id and a name; an unmatched one gives 0 and null.
            Assert.Equal(new object[] { 110, "Single-gas detector", 0, null }, new object[] { MasterTableConvert.DeviceIDConvert(10, ids), MasterTableConvert.DeviceIDConvert2DeviceName(10, ids), MasterTableConvert.DeviceIDConvert(3, ids), MasterTableConvert.DeviceIDConvert2DeviceName(3, ids) });
            Assert.Equal(new object[] { 202, "H2S", 0, null }, new object[] { MasterTableConvert.GasIDConvert(2, ids), MasterTableConvert.GasIDConvert2GasName(2, ids), MasterTableConvert.GasIDConvert(99, ids), MasterTableConvert.GasIDConvert2GasName(99, ids) });
            Assert.Equal(new object[] { 303, "%LEL", 0, null }, new object[] { MasterTableConvert.UnitIDConvert("%LEL", ids), MasterTableConvert.UnitIDConvert2UnitName("%LEL", ids), MasterTableConvert.UnitIDConvert("mg", ids), MasterTableConvert.UnitIDConvert2UnitName("mg", ids) });
            // A status name absent from the queried table gives 0.
            Assert.Equal(new uint[] { 14, 0, 17, 0 }, new[] { MasterTableConvert.DeviceWifiStatusIDConvert("Heat Stress", statuses), MasterTableConvert.DeviceWifiStatusIDConvert("Low", statuses), MasterTableConvert.SensorStatusIDConvert("Standby", statuses), MasterTableConvert.SensorStatusIDConvert("Heat Stress", statuses) });
        }

        [Fact]
        public void NewPortalClientsAddNoFurtherCertificateCallback()
        {
            // Built before counting so a callback is registered and the invocation list exists.
            new com.honeywell.guardian.LocationDataService.localhost.managementsvc();
            int callbacks = System.Net.ServicePointManager.ServerCertificateValidationCallback.GetInvocationList().Length;
            new com.honeywell.guardian.LocationDataService.localhost.managementsvc();
            Assert.Equal(callbacks, System.Net.ServicePointManager.ServerCertificateValidationCallback.GetInvocationList().Length);
        }

        [Fact]
        public void MessageWithAnEndedSessionIsSentAgainInANewOne()
        {
            using (DeviceLink link = m_service.Configured(0x306, "SN-SESSION"))
            {
                // Sessions end first, so the text must get through in a new session.
                m_service.Portal.EndSessions();
                link.Send(2, DevicePackets.Text(DateTime.Now, "After the session"));
                m_service.Uploaded<ReceiveInstrumentMessages>(m => m.instrument_messages.Exists(t => t.message_content == "After the session"));
            }
        }
    }
}
