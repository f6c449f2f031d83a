using System;
using System.Configuration;
using System.Net.Sockets;
using com.honeywell.guardian.LocationDataService;

namespace com.honeywell.guardian.Common
{
    /// <summary>
    /// The device manager's UDP socket, with the receive and transmit ports of App.config, read
    /// once when the first socket is made.
    /// </summary>
    public class MySocket : Socket
    {
        private static readonly int s_receivePort = Convert.ToInt32(ConfigurationManager.AppSettings[ParserInclude.STR_UDP_RECEIVE_PORT]);
        private static readonly int s_sendPort = Convert.ToInt32(ConfigurationManager.AppSettings[ParserInclude.STR_UDP_SEND_PORT]);

        public MySocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
            : base(addressFamily, socketType, protocolType)
        {
        }

        public int ReceivePort
        {
            get { return s_receivePort; }
        }

        public int SendPort
        {
            get { return s_sendPort; }
        }
    }
}
