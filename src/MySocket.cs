using System;
using System.Configuration;
using System.Net.Sockets;
using com.honeywell.guardian.LocationDataService;

namespace com.honeywell.guardian.Common
{
    /// <summary>
    /// The device manager's UDP socket, with the receive and transmit ports of App.config as they
    /// were when the socket was made.
    /// </summary>
    public class MySocket : Socket
    {
        private readonly int m_receivePort = Convert.ToInt32(ConfigurationManager.AppSettings[ParserInclude.STR_UDP_RECEIVE_PORT]);
        private readonly int m_sendPort = Convert.ToInt32(ConfigurationManager.AppSettings[ParserInclude.STR_UDP_SEND_PORT]);

        public MySocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
            : base(addressFamily, socketType, protocolType)
        {
        }

        public int ReceivePort
        {
            get { return m_receivePort; }
        }

        public int SendPort
        {
            get { return m_sendPort; }
        }
    }
}
