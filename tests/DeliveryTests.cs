/*
 * Tests operator text delivery, message cloning, refusal of bad texts and the timeout of a silent
 * device on the shared service fixture. Each test uses its own device key and serial. Texts go in
 * through Builder.IGasManager and are looked for in the replies to the link's next packet. Acks,
 * the device log, the cache and the portal uploads show what followed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.honeywell.guardian.LocationDataService;
using DeviceStandIn;
using message.calrovik;
using message.raeinstrument;
using message.realtime;
using Xunit;
using static LocationDataService.Tests.ServiceFixture;

namespace LocationDataService.Tests
{
    /// <summary>
    /// Sharing the "service" collection with DeviceJobTests keeps xUnit from running these tests at
    /// the same time as those, so baseline counters read at the start of a test are not moved by
    /// another test.
    /// </summary>
    [Collection("service")]
    public class DeliveryTests
    {
        private readonly ServiceFixture m_service;

        public DeliveryTests(ServiceFixture service)
        {
            m_service = service;
        }

        [Fact]
        public void OperatorTextIsSentOnceAndMarkedDeliveredByTheAck()
        {
            using (DeviceLink link = m_service.Configured(0x400, "SN-TEXT-OUT"))
            {
                ChatMessage chat = new ChatMessage { MsgID = EnumGasMessageType.LMTextMessage, DeviceSN = "SN-TEXT-OUT", MsgText = "Leave area B" };
                // The send must return 0. The text is then expected in the reply to the next
                // packet, which the health packet with sequence 2 draws out.
                Assert.Equal(0u, Builder.IGasManager.SendMessage(new List<ChatMessage> { chat }));
                link.Send(2, DevicePackets.Health(DateTime.Now, 1, DateTime.Now, DateTime.Now, new byte[9]));
                // Single rather than Contains: the text must be carried exactly once, on a line
                // keyed by the SequenceNo read back from the same ChatMessage instance.
                Assert.Single(Replies(link), line => line == "  TLV text seq=" + chat.SequenceNo + " text=Leave area B");

                // Acking sequence 2, the packet whose reply carried the text, must mark it
                // Delivered, and the packet after that must not carry it again.
                link.SendAck(2);
                WaitFor(() => chat.MessageDeliveryStatus == EnumTextMessageDeliveryStatus.Delivered);
                link.Send(3, DevicePackets.Health(DateTime.Now, 2, DateTime.Now, DateTime.Now, new byte[9]));
                Assert.DoesNotContain(Replies(link), line => line.StartsWith("  TLV text"));
                // The log file sits beside the Builder assembly and is named after the device key
                // in upper-case hex, so key 0x400 gives 400.log.
                string log = Path.GetDirectoryName(typeof(Builder).Assembly.Location) + "/" + link.DeviceKey.ToString("X") + ".log";
                Assert.Contains("Leave area B", File.ReadAllText(log));
            }
        }

        /// <summary>
        /// Clone must keep the payload as exactly a ChatMessage, with its serial and text copied.
        /// </summary>
        [Fact]
        public void ClonedDeviceMessageKeepsItsPayloadType()
        {
            DeviceMessage message = new DeviceMessage { MessageType = EnumMessage.DeviceChatMessage, Message = new ChatMessage { DeviceSN = "SN-CLONE", MsgText = "Hello" } };
            ChatMessage copy = Assert.IsType<ChatMessage>(((DeviceMessage)message.Clone()).Message);
            Assert.Equal(new[] { "SN-CLONE", "Hello" }, new[] { copy.DeviceSN, copy.MsgText });
        }

        /// <summary>
        /// An empty text, a 21-character text and an unknown serial must each be refused, and none
        /// of them may show up in the device's next reply.
        /// </summary>
        [Fact]
        public void OperatorTextThatCannotBeSentIsRefused()
        {
            using (DeviceLink link = m_service.Configured(0x401, "SN-TEXT-BAD"))
            {
                uint refused = (uint)EnumRetStatus.DEVICE_LM_NEW_MSG_ERROR;
                Assert.Equal(refused, Builder.IGasManager.ProcessNewLMMessage(new ChatMessage { MsgID = EnumGasMessageType.LMTextMessage, DeviceSN = "SN-TEXT-BAD", MsgText = "" }));
                Assert.Equal(refused, Builder.IGasManager.ProcessNewLMMessage(new ChatMessage { MsgID = EnumGasMessageType.LMTextMessage, DeviceSN = "SN-TEXT-BAD", MsgText = new string('x', 21) }));
                Assert.Equal(refused, Builder.IGasManager.ProcessNewLMMessage(new ChatMessage { MsgID = EnumGasMessageType.LMTextMessage, DeviceSN = "SN-UNKNOWN", MsgText = "Hello" }));
                link.Send(2, DevicePackets.Health(DateTime.Now, 1, DateTime.Now, DateTime.Now, new byte[9]));
                Assert.DoesNotContain(Replies(link), line => line.StartsWith("  TLV text"));
            }
        }

        /// <summary>
        /// Moving LastTimeStamp five minutes back in UTC ticks makes the device look silent. It
        /// must leave the cache and be uploaded as inactive with a session-close incident. After a
        /// 1.5 s pause the normal count must be exactly one lower, so counting the device out twice
        /// would show as two.
        /// </summary>
        [Fact]
        public void SilentDeviceIsCountedOutOnceAndReportedToThePortal()
        {
            using (DeviceLink link = m_service.Configured(0x402, "SN-SILENT"))
            {
                int normal = Builder.DevicesSummary.NormalDevicesCount;
                Cache(link).LastTimeStamp = (ulong)DateTime.UtcNow.AddMinutes(-5).Ticks;
                WaitFor(() => !Builder.DeviceCache.ContainsKey(link.DeviceKey));
                m_service.Uploaded<BatchUpdateInstrumentRealtimeInfo>(batch => batch.instrument_realtime_info.Exists(e => e.common_info.serial_number == "SN-SILENT"
                    && e.incident_info != null && e.incident_info.iit_type == (uint)EnumDeviceInstrumentIncidentType.ENS_SESSION_CLOSE && e.basic_info.device_active == DeviceActive.INACTIVE_DEVICE));
                System.Threading.Thread.Sleep(1500);
                Assert.Equal(normal - 1, Builder.DevicesSummary.NormalDevicesCount);
            }
        }
    }
}
