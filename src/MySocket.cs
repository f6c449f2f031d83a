using System;
using System.Configuration;
using System.Net.Sockets;
using com.honeywell.guardian.LocationDataService;

namespace com.honeywell.guardian.Common
{
    /// <summary>
    /// The device manager's UDP socket, with the receive and transmit ports of App.config.
    /// </summary>
    public class MySocket : Socket
    {
        public MySocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
            : base(addressFamily, socketType, protocolType)
        {
        }

        public int ReceivePort
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings[ParserInclude.STR_UDP_RECEIVE_PORT]); }
        }

        public int SendPort
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings[ParserInclude.STR_UDP_SEND_PORT]); }
        }
    }
}
