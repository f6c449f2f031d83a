// Stand-in for a gas detector: the device's UDP link to the service. It sends from and listens
// on its own address at the service's ReceivePort, bound with address reuse beside the service.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace DeviceStandIn
{
    public class DeviceLink : IDisposable
    {
        private readonly UdpClient m_socket;
        private readonly IPEndPoint m_service;
        private readonly IPAddress m_own;
        private readonly byte m_manufacturer;
        private readonly byte m_deviceType;
        private readonly uint m_deviceId;

        public DeviceLink(IPEndPoint service, IPAddress own, byte manufacturer, byte deviceType, uint deviceId)
        {
            m_service = service;
            m_own = own;
            m_manufacturer = manufacturer;
            m_deviceType = deviceType;
            m_deviceId = deviceId;
            m_socket = new UdpClient();
            m_socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            m_socket.Client.Bind(new IPEndPoint(own, service.Port));
        }

        /// <summary>
        /// The device key the service builds from the LT header: manufacturer, type and id.
        /// </summary>
        public ulong DeviceKey
        {
            get { return ((ulong)m_manufacturer << 40) | ((ulong)m_deviceType << 32) | m_deviceId; }
        }

        /// <summary>
        /// Sends the SDUs in one datagram that asks for an ACK.
        /// </summary>
        public void Send(ushort seq, params byte[][] sdus)
        {
            Transmit(DevicePackets.Datagram(DevicePackets.AckRequested | 1, seq, m_manufacturer, m_deviceType, m_deviceId, m_own, sdus));
        }

        /// <summary>
        /// Acknowledges what the service sent with this sequence number.
        /// </summary>
        public void SendAck(ushort seq)
        {
            Transmit(DevicePackets.Datagram(DevicePackets.AckFromDevice | 1, seq, m_manufacturer, m_deviceType, m_deviceId, m_own));
        }

        /// <summary>
        /// Every datagram the service sends within the window.
        /// </summary>
        public List<byte[]> Receive(TimeSpan window)
        {
            List<byte[]> datagrams = new List<byte[]>();
            DateTime end = DateTime.UtcNow + window;
            while (DateTime.UtcNow < end)
            {
                if (!m_socket.Client.Poll((int)Math.Max(1, (end - DateTime.UtcNow).TotalMilliseconds * 1000), SelectMode.SelectRead))
                    continue;
                IPEndPoint from = null;
                datagrams.Add(m_socket.Receive(ref from));
            }
            return datagrams;
        }

        public void Dispose()
        {
            m_socket.Close();
        }

        private void Transmit(byte[] datagram)
        {
            m_socket.Send(datagram, datagram.Length, m_service);
        }
    }
}
