/*
 * Feeds device packets through links from the shared service fixture and checks what the service
 * makes of them: the acks and TLVs in the replies, the entries of Builder.DeviceCache and
 * DeviceConfigCache, the summary counts and the log. Links come bare from Device or already
 * configured from Configured, and each test uses its own key from 0x200 to 0x20D so that cache
 * entries of different tests do not meet. Most checks first WaitFor a value that only the newest
 * packet sets, and counts are compared with a baseline read before the packet was sent.
 */
using System;
using System.Collections.Generic;
using com.honeywell.guardian.LocationDataService;
using DeviceStandIn;
using Xunit;
using static LocationDataService.Tests.ServiceFixture;

namespace LocationDataService.Tests
{
    [Collection("service")]
    public class DeviceJobTests
    {
        private readonly ServiceFixture m_service;

        public DeviceJobTests(ServiceFixture service)
        {
            m_service = service;
        }

        /// <summary>
        /// A connect packet must put the device in the cache as Connected and Normal and add one
        /// normal device. It must also log the normal connectivity event and be acked, while a
        /// config request goes back to the device.
        /// </summary>
        [Fact]
        public void ConnectionRequestCachesTheDeviceAndAsksForItsConfiguration()
        {
            int normal = Builder.DevicesSummary.NormalDevicesCount;
            using (DeviceLink link = m_service.Device(0x200))
            {
                link.Send(7, DevicePackets.Connect(DateTime.Now, 0));
                WaitFor(() => Builder.DeviceCache.ContainsKey(link.DeviceKey));
                link.Send(8, DevicePackets.Health(DateTime.Now, 1, DateTime.Now, DateTime.Now, new byte[9]));
                List<string> replies = Replies(link);
                // The ack echoes the sequence of the packet it answers, 7 here. Every ack these
                // tests expect has type 33 and length 16.
                Assert.Contains("ACK type=33 length=16 seq=7", replies);
                Assert.Contains("  TLV config-request", replies);
                Assert.Equal(EnumDeviceState.Connected, Cache(link).DeviceRealTimeInfo.DeviceState);
                Assert.Equal(EnumDeviceStatus.Normal, Cache(link).DeviceRealTimeInfo.DeviceRealTimeStatus);
                Assert.Equal(normal + 1, Builder.DevicesSummary.NormalDevicesCount);
                // The logged description joins "6_" with the numeric value of the event id.
                Assert.Contains("Description : 6_" + (int)EnumConnectivityEventId.SEND_NORMAL_DEVICE_CONNECTIVITY_EVENT_ID, m_service.Log);
            }
        }

        /// <summary>
        /// ProcessDeviceGasData is called directly, without the link, so that its return codes can
        /// be checked. Both the connect data and the realtime data must give 0.
        /// </summary>
        [Fact]
        public void ConnectionAndRealtimeSdusReportSuccess()
        {
            using (DeviceLink link = m_service.Configured(0x20D, "SN-RESULT"))
            {
                DeviceMessage message;
                Assert.Equal(0u, Builder.IGasManager.ProcessDeviceGasData(DevicePackets.Connect(DateTime.Now, 0), link.DeviceKey, "127.0.0.2", 3, out message));
                Assert.Equal(0u, Builder.IGasManager.ProcessDeviceGasData(DevicePackets.Realtime(DateTime.Now, 0, 0, Readings(1, 1)), link.DeviceKey, "127.0.0.2", 4, out message));
                // The out argument is reused, so message holds only what the realtime call
                // produced.
                Assert.NotNull(message);
            }
        }

        /// <summary>
        /// A bare ack from the device must get no reply at all, while the health packet must get
        /// exactly one ack carrying its own sequence, 9.
        /// </summary>
        [Fact]
        public void OnlyPacketsAskingForAnAckAreAcknowledged()
        {
            using (DeviceLink link = m_service.Device(0x201))
            {
                link.SendAck(3);
                Assert.Empty(Replies(link));
                link.Send(9, DevicePackets.Health(DateTime.Now, 1, DateTime.Now, DateTime.Now, new byte[9]));
                Assert.Equal(new List<string> { "ACK type=33 length=16 seq=9" }, Replies(link));
            }
        }

        /// <summary>
        /// Sixty packets sent 100 ms apart span about six seconds. The replies must equal the sixty
        /// acks in send order, so no ack may be lost or doubled wherever the sends fall.
        /// </summary>
        [Fact]
        public void PacketsArrivingAsTheMonikerTicksAreAllAcknowledged()
        {
            using (DeviceLink link = m_service.Device(0x20C))
            {
                List<string> expected = new List<string>();
                for (ushort seq = 1; seq <= 60; seq++)
                {
                    link.Send(seq, DevicePackets.Health(DateTime.Now, 1, DateTime.Now, DateTime.Now, new byte[9]));
                    expected.Add("ACK type=33 length=16 seq=" + seq);
                    System.Threading.Thread.Sleep(100);
                }
                Assert.Equal(expected, Replies(link));
            }
        }

        /// <summary>
        /// The configuration must be cached as sent. Sensors keep their packet order, with gas IDs
        /// 1, 3, 2 unsorted, so index 1 is the oxygen sensor, whose ID is 3.
        /// </summary>
        [Fact]
        public void ConfigurationIsCachedForTheDevice()
        {
            using (DeviceLink link = m_service.Configured(0x202, "SN-CONFIG"))
            {
                DeviceConfig config = (DeviceConfig)Builder.DeviceConfigCache[link.DeviceKey];
                Assert.Equal(EnumDeviceType.MULTI_GAS_SENSOR, config.DeviceType);
                Assert.Equal("Alice", config.IXOperatorID);
                Assert.Equal(0x0D, config.SensorsLocation);
                Assert.Equal(new byte[] { 1, 3, 2 }, config.SensorConfigList.ConvertAll(s => s.GasInfo.GasID).ToArray());
                SensorConfig oxygen = config.SensorConfigList[1];
                Assert.Equal("O2", oxygen.GasInfo.DisplayGasName);
                Assert.Equal("Oxygen", oxygen.GasInfo.TargetGasName);
                Assert.Equal("%VOL", oxygen.GasInfo.Unit);
                Assert.Equal(1, oxygen.GasInfo.DecimalPoint);
                // The floats are compared exactly, so values such as 19.5 and 23.5 must come
                // through unchanged.
                Assert.Equal(new[] { 30f, 19.5f, 23.5f, 0f, 0f }, new[] { oxygen.GasInfo.FullScale, oxygen.GasAlarmSettings.Alarm1Threshold, oxygen.GasAlarmSettings.Alarm2Threshold, oxygen.GasAlarmSettings.STELThreshold, oxygen.GasAlarmSettings.LTELThreshold });
                DeviceInfo info = Cache(link).DeviceRealTimeInfo;
                // The realtime info must take the serial, type and operator from the configuration
                // and hold one gas entry per sensor, three here.
                Assert.Equal(new object[] { "SN-CONFIG", EnumDeviceType.MULTI_GAS_SENSOR, "Alice", 3 }, new object[] { info.DeviceSN, info.DevType, info.OperatorID, Cache(link).GasInfoConfigList.Count });
            }
        }

        [Fact]
        public void ConfigurationWhoseLengthDoesNotFitItsSensorsIsIgnored()
        {
            using (DeviceLink link = m_service.Device(0x203))
            {
                byte[] config = DevicePackets.Config(DateTime.Now, DateTime.Now, "SN-SHORT", 1, "Bob", Sensors());
                // Cutting 72 bytes and rewriting the length field at offset 2 keeps the header
                // consistent with the shorter packet, so the packet is only wrong in that its
                // sensors no longer fit the length.
                Array.Resize(ref config, config.Length - 72);
                BitConverter.GetBytes((ushort)config.Length).CopyTo(config, 2);
                // Connect and config go in one send. The connect must still cache the device while
                // the short config is dropped.
                link.Send(1, DevicePackets.Connect(DateTime.Now, 0), config);
                WaitFor(() => Builder.DeviceCache.ContainsKey(link.DeviceKey));
                Replies(link);
                Assert.False(Builder.DeviceConfigCache.ContainsKey(link.DeviceKey));
            }
        }

        [Fact]
        public void RealtimeStatusUpdatesTheCacheAndTheSummary()
        {
            using (DeviceLink link = m_service.Configured(0x204, "SN-REALTIME"))
            {
                int normal = Builder.DevicesSummary.NormalDevicesCount, alarm = Builder.DevicesSummary.AlarmDevicesCount;
                // Device bits 0 and 25 to 27 and sensor bits 0, 8, 14 and 21 are set together. The
                // expected result is an alarm status with calibration, bump-test and heat-stress
                // flags but no fault. The gases must be bump-overdue, then calibration-overdue and
                // faulty, then on standby, in config order.
                uint deviceStatus = 1u << 0 | 1u << 25 | 1u << 26 | 1u << 27;
                uint sensorStatus = 1u << 0 | 1u << 8 | 1u << 14 | 1u << 21;
                link.Send(2, DevicePackets.Realtime(DateTime.Now, deviceStatus, sensorStatus, Readings(1, 50, 3, 20.9f, 2, 4)));
                // Waiting for the first gas to reach 50 shows the packet has been handled before
                // any other field is read.
                WaitFor(() => Cache(link).GasInfoConfigList[0].GasConc == 50);
                DeviceInfo info = Cache(link).DeviceRealTimeInfo;
                Assert.Equal(EnumDeviceStatus.Alarm, info.DeviceRealTimeStatus);
                Assert.Equal(new[] { false, true, true, true, false, false, false }, new[] { info.Fault, info.CalibrationMode, info.BumpTestMode, info.HeatStress, info.IsDeviceInMaintenance, info.PanicAlarm, info.ManDownAlarm });
                List<GasInfoConfig> gases = Cache(link).GasInfoConfigList;
                Assert.Equal(",1", gases[0].SensorStates);
                Assert.Equal(new[] { true, false, false }, gases.ConvertAll(g => g.BumpTestOverDue).ToArray());
                Assert.Equal(new[] { false, true, false }, gases.ConvertAll(g => g.CalibrationOverDue).ToArray());
                Assert.Equal(new[] { false, true, false }, gases.ConvertAll(g => g.IsFault).ToArray());
                Assert.Equal(new[] { false, false, true }, gases.ConvertAll(g => g.IsStandBy).ToArray());
                Assert.Equal(new[] { 50f, 20.9f, 4f }, gases.ConvertAll(g => g.GasConc).ToArray());
                // One device moving from normal to alarm must lower the normal count by one and
                // raise the alarm count by one.
                Assert.Equal(new[] { normal - 1, alarm + 1 }, new[] { Builder.DevicesSummary.NormalDevicesCount, Builder.DevicesSummary.AlarmDevicesCount });
            }
        }

        [Fact]
        public void StatusWordBitsSetFaultPanicAndManDown()
        {
            using (DeviceLink link = m_service.Configured(0x205, "SN-BITS"))
            {
                // Status bit 24 on its own must give the Fault status.
                link.Send(2, DevicePackets.Realtime(DateTime.Now, 1u << 24, 0, Readings(1, 1)));
                WaitFor(() => Cache(link).DeviceRealTimeInfo.DeviceRealTimeStatus == EnumDeviceStatus.Fault);
                Assert.True(Cache(link).DeviceRealTimeInfo.Fault);
                // Bits 29 and 30 set panic and man-down. With bit 24 now clear, the status must be
                // Alarm.
                link.Send(3, DevicePackets.Realtime(DateTime.Now, 1u << 29 | 1u << 30, 0, Readings(1, 2)));
                WaitFor(() => Cache(link).DeviceRealTimeInfo.PanicAlarm && Cache(link).DeviceRealTimeInfo.ManDownAlarm);
                Assert.Equal(EnumDeviceStatus.Alarm, Cache(link).DeviceRealTimeInfo.DeviceRealTimeStatus);
                // An all-zero status word must return the device to Normal and clear the panic
                // flag.
                link.Send(4, DevicePackets.Realtime(DateTime.Now, 0, 0, Readings(1, 3)));
                WaitFor(() => Cache(link).DeviceRealTimeInfo.DeviceRealTimeStatus == EnumDeviceStatus.Normal);
                Assert.False(Cache(link).DeviceRealTimeInfo.PanicAlarm);
            }
        }

        [Fact]
        public void RealtimeOrEventOfTheWrongSizeChangesNothing()
        {
            using (DeviceLink link = m_service.Configured(0x206, "SN-SIZE"))
            {
                byte[] realtime = DevicePackets.Realtime(DateTime.Now, 1, 0, Readings(1, 77));
                byte[] evnt = DevicePackets.Event(DateTime.Now, (byte)EnumEventType.Alarm, 2, 1, 88);
                // The realtime and event packets are each grown by one byte, with their length
                // fields rewritten to match. They are consistent in themselves but the wrong size
                // for their kind.
                Array.Resize(ref realtime, realtime.Length + 1);
                Array.Resize(ref evnt, evnt.Length + 1);
                BitConverter.GetBytes((ushort)realtime.Length).CopyTo(realtime, 2);
                BitConverter.GetBytes((ushort)evnt.Length).CopyTo(evnt, 2);
                byte[] mismatched = DevicePackets.Realtime(DateTime.Now, 1, 0, Readings(1, 99));
                // This packet keeps its size, but the low byte of its length field is raised by
                // one, so the length and the bytes disagree.
                mismatched[2]++;
                link.Send(2, realtime, evnt);
                link.Send(3, mismatched);
                link.Send(4, DevicePackets.Health(DateTime.Now, 2, DateTime.Now, DateTime.Now, new byte[9]));
                Replies(link);
                // None of the three packets may change state: the status must stay Normal and the
                // first gas must not take 77, 88 or 99.
                Assert.Equal(EnumDeviceStatus.Normal, Cache(link).DeviceRealTimeInfo.DeviceRealTimeStatus);
                Assert.Equal(-999f, Cache(link).GasInfoConfigList[0].GasConc);
            }
        }

        [Fact]
        public void LocationIsReadInEachOfItsThreeFormats()
        {
            // Each six-byte BSSID is expected back as a 48-bit APMacAddr read high byte first, so
            // AA BB CC DD EE FF gives 0xAABBCCDDEEFF.
            AccessPoint first = new AccessPoint { Bssid = new byte[] { 0xAA, 0xBB, 0xCC, 0xDD, 0xEE, 0xFF }, Rssi = -60 };
            AccessPoint second = new AccessPoint { Bssid = new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66 }, Rssi = -71 };
            using (DeviceLink link = m_service.Configured(0x207, "SN-LOCATION"))
            {
                link.Send(2, DevicePackets.Realtime(DateTime.Now, 0, 0, Readings(1, 1)), DevicePackets.Location(DateTime.Now, new[] { 51.5f, -0.12f, 30f }, null));
                WaitFor(() => Cache(link).LocationRSSIInfo != null);
                Location gps = Cache(link).LocationRSSIInfo;
                Assert.Equal(new[] { 51.5f, -0.12f, 30f }, new[] { gps.GPSData.Latitude, gps.GPSData.Longitude, gps.GPSData.Altitude });
                Assert.Null(gps.RSSIList);
                Assert.Equal(link.DeviceKey, gps.DeviceID);

                link.Send(3, DevicePackets.Realtime(DateTime.Now, 0, 0, Readings(1, 2)), DevicePackets.Location(DateTime.Now, null, new[] { first, second }));
                // Each location packet must replace the Location object, so waiting for a new
                // reference shows that the next packet has been handled.
                WaitFor(() => Cache(link).LocationRSSIInfo != gps);
                Location accessPoints = Cache(link).LocationRSSIInfo;
                // The access-point-only form must leave GPSData null, just as the GPS-only form
                // left RSSIList null.
                Assert.Null(accessPoints.GPSData);
                Assert.Equal(new[] { 0xAABBCCDDEEFFL, 0x112233445566L }, accessPoints.RSSIList.ConvertAll(r => r.APMacAddr).ToArray());
                Assert.Equal(new sbyte[] { -60, -71 }, accessPoints.RSSIList.ConvertAll(r => r.APRSSI).ToArray());

                link.Send(4, DevicePackets.Realtime(DateTime.Now, 0, 0, Readings(1, 3)), DevicePackets.Location(DateTime.Now, new[] { 1f, 2f, 3f }, new[] { second, first }));
                WaitFor(() => Cache(link).LocationRSSIInfo != accessPoints);
                Location both = Cache(link).LocationRSSIInfo;
                Assert.Equal(new[] { 1f, 2f }, new[] { both.GPSData.Latitude, both.GPSData.Longitude });
                // When both parts are present, the access points must keep the order they were
                // sent in, second before first.
                Assert.Equal(new[] { 0x112233445566L, 0xAABBCCDDEEFFL }, both.RSSIList.ConvertAll(r => r.APMacAddr).ToArray());
                Assert.Equal(new sbyte[] { -71, -60 }, both.RSSIList.ConvertAll(r => r.APRSSI).ToArray());
            }
        }

        [Fact]
        public void EventsSetAlarmFaultAndOverdueStates()
        {
            using (DeviceLink link = m_service.Configured(0x208, "SN-EVENT"))
            {
                int alarm = Builder.DevicesSummary.AlarmDevicesCount;
                // An alarm event with the values 2, 1 and 250 must set Alarm and put 250 on the
                // first gas with SensorStates "2". It must also add one alarm device.
                link.Send(2, DevicePackets.Event(DateTime.Now, (byte)EnumEventType.Alarm, 2, 1, 250));
                WaitFor(() => Cache(link).DeviceRealTimeInfo.DeviceRealTimeStatus == EnumDeviceStatus.Alarm);
                Assert.Equal(250f, Cache(link).GasInfoConfigList[0].GasConc);
                Assert.Equal("2", Cache(link).GasInfoConfigList[0].SensorStates);
                Assert.Equal(alarm + 1, Builder.DevicesSummary.AlarmDevicesCount);

                link.Send(3, DevicePackets.Event(DateTime.Now, (byte)EnumEventType.Alarm, (ushort)EnumAlarmType.Panic, 0, 0));
                WaitFor(() => Cache(link).DeviceRealTimeInfo.PanicAlarm);
                // A fault arriving while the alarm stands must set the Fault flag but leave the
                // status at Alarm.
                link.Send(4, DevicePackets.Event(DateTime.Now, (byte)EnumEventType.Fault, 1, 1, 0));
                WaitFor(() => Cache(link).DeviceRealTimeInfo.Fault);
                Assert.Equal(EnumDeviceStatus.Alarm, Cache(link).DeviceRealTimeInfo.DeviceRealTimeStatus);
                // A calibration-due warning must set the calibration flag only, not the bump-test
                // one.
                link.Send(5, DevicePackets.Event(DateTime.Now, (byte)EnumEventType.Warning, (ushort)SpecialConstant.EnumCalibrationEvent.SEND_SENSOR_CAL_DUE, 1, 0));
                WaitFor(() => Cache(link).CalibrationOverDue);
                Assert.False(Cache(link).BumpTestOverDue);
            }
            // A fresh device sent only the fault event shows that a fault by itself does give the
            // Fault status.
            using (DeviceLink link = m_service.Configured(0x209, "SN-FAULT"))
            {
                link.Send(2, DevicePackets.Event(DateTime.Now, (byte)EnumEventType.Fault, 1, 1, 0));
                WaitFor(() => Cache(link).DeviceRealTimeInfo.DeviceRealTimeStatus == EnumDeviceStatus.Fault);
            }
        }

        [Fact]
        public void SosRaisesTheAlarmAndItsAcknowledgementReachesTheDevice()
        {
            using (DeviceLink link = m_service.Configured(0x20A, "SN-SOS"))
            {
                int alarm = Builder.DevicesSummary.AlarmDevicesCount;
                // An SOS with sequence 5 must raise man-down and the Alarm status, count one more
                // alarm device and record 5 as the latest ESOS sequence.
                link.Send(2, DevicePackets.Sos(DateTime.Now, 5, 1));
                WaitFor(() => Cache(link).DeviceRealTimeInfo.ManDownAlarm);
                Assert.Equal(EnumDeviceStatus.Alarm, Cache(link).DeviceRealTimeInfo.DeviceRealTimeStatus);
                Assert.Equal(alarm + 1, Builder.DevicesSummary.AlarmDevicesCount);
                Assert.Equal(5, Cache(link).LatestESOSSequenceNum);
                Replies(link);

                // The acknowledgement is addressed by DeviceID and by SequenceNo 5, matching the
                // SOS, where the operator texts are addressed by serial. It must reach the device
                // in the reply to its next packet.
                ChatMessage acknowledgement = new ChatMessage { MsgID = EnumGasMessageType.DeviceESOSMessage, DeviceID = link.DeviceKey, SequenceNo = 5, MsgText = "Help is coming" };
                Assert.Equal(0u, Builder.IGasManager.ProcessNewLMMessage(acknowledgement));
                link.Send(3, DevicePackets.Health(DateTime.Now, 3, DateTime.Now, DateTime.Now, new byte[9]));
                Assert.Contains("  TLV sos-ack seq=5 text=Help is coming", Replies(link));
            }
        }

        [Fact]
        public void HealthCountersAreLogged()
        {
            using (DeviceLink link = m_service.Device(0x20B))
            {
                // The nine counter bytes 11 to 19 must each be logged against its own counter, in
                // this order, and 321 must be logged as the sequence number.
                link.Send(1, DevicePackets.Health(DateTime.Now, 321, DateTime.Now, DateTime.Now, new byte[] { 11, 12, 13, 14, 15, 16, 17, 18, 19 }));
                // The other counters are asserted only after the last one, 19, has shown up in the
                // log.
                WaitFor(() => m_service.Log.Contains("Acks Received from LM: 19"));
                foreach (string line in new[] { "Seq Num : 321", "Attempted Associations : 11", "Failed Associations : 12", "Attempted Authentications : 13", "Failed Authentications : 14", "DHCP Attempts : 15", "DHCP Failures : 16", "Stale Msgs to transfer : 17", "Messages Sent to LM: 18" })
                    Assert.Contains(line, m_service.Log);
            }
        }
    }
}
