/*
 * Checks that the service starts up and that its UDP listener keeps working. InitializeApp must
 * succeed, log, notify the portal, and get a device packet acknowledged. After the listener is
 * stopped, a restart must fail while a port is held and succeed once the port is free.
 */
using System;
using System.Net;
using System.Net.Sockets;
using com.honeywell.guardian.LocationDataService;
using DeviceStandIn;
using message.communication;
using Xunit;

namespace LocationDataService.Tests
{
    [Collection("service")]
    public class ServiceTests
    {
        private readonly ServiceFixture m_service;

        public ServiceTests(ServiceFixture service)
        {
            m_service = service;
        }

        [Fact]
        public void InitializeAppStartsTheListenerAndNotifiesThePortal()
        {
            Assert.Equal(0u, m_service.InitializeResult);
            Assert.Contains("LM Service Initialized OK.", m_service.Log);
            m_service.Uploaded<AddmessagePost>(post => post.message_post.message_content == "SafetyNex started ...");
            using (DeviceLink link = m_service.Device(0x100))
            {
                link.Send(41, DevicePackets.Health(DateTime.Now, 1, DateTime.Now, DateTime.Now, new byte[9]));
                // The acknowledgement is expected to echo the packet's sequence number, 41.
                Assert.Contains("ACK type=33 length=16 seq=41", DevicePackets.Describe(link.Receive(TimeSpan.FromSeconds(1))[0]));
            }
        }

        [Fact]
        public void RestartedListenerStillProcessesPackets()
        {
            Builder.IDIM.StopServer();
            using (Socket sendPortTaken = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // Address reuse is turned off before binding, so the port stays held and the
                // restart yields 30000.
                sendPortTaken.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
                sendPortTaken.Bind(new IPEndPoint(IPAddress.Any, 50010));
                Assert.Equal(30000u, Builder.RestartUDPServer());
            }
            // The socket has been disposed by this point, so the restart succeeds. The connect
            // below proves the restarted listener fills DeviceCache.
            Assert.Equal(0u, Builder.RestartUDPServer());
            using (DeviceLink link = m_service.Device(0x101))
            {
                link.Send(1, DevicePackets.Connect(DateTime.Now, 0));
                ServiceFixture.WaitFor(() => Builder.DeviceCache.ContainsKey(link.DeviceKey));
            }
        }
    }
}
