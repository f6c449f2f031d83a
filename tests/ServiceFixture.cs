/*
 * Runs the service under test once for a whole test collection. Console output is captured into an
 * in-memory log, the portal server is started, the WCF host is opened, and InitializeApp is called
 * through a client channel, all before any test runs. Tests drive simulated devices through Device
 * or Configured. They then observe the results in three places: the shared Builder caches, the
 * captured Log, and the messages the portal has received, read through Uploaded. WaitFor is the
 * common polling step, so every check tolerates the service's asynchronous processing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Threading;
using com.honeywell.guardian.LocationDataService;
using DeviceStandIn;
using PortalStandIn;
using Xunit;

namespace LocationDataService.Tests
{
    /// <summary>
    /// The program as it runs: the portal stand-in, the WCF host and one InitializeApp call, with
    /// the service's log captured.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        private readonly StringWriter m_log = new StringWriter();
        private readonly TextWriter m_console;
        private readonly ServiceHost m_host;
        public readonly PortalServer Portal;
        public readonly uint InitializeResult;

        public ServiceFixture()
        {
            // Console.SetOut is process-wide, so everything the service prints lands in m_log. Log
            // locks the same synchronized wrapper, so reads line up with writes made through it.
            m_console = TextWriter.Synchronized(m_log);
            Console.SetOut(m_console);
            // The portal starts before InitializeApp, so uploads the service makes while
            // initializing are recorded in Received.
            Portal = new PortalServer("http://localhost:9093/managementsvc");
            m_host = new ServiceHost(typeof(DataServices));
            m_host.Open();
            InitializeResult = new ChannelFactory<IService>(new BasicHttpBinding(), "http://localhost:8733/LocationDataService").CreateChannel().InitializeApp();
        }

        public string Log
        {
            get { lock (m_console) return m_log.ToString(); }
        }

        public static List<SensorRecord> Sensors()
        {
            // The uploaded sensor list is expected to follow this slot order. The O2 record sets
            // no Stel or Ltel.
            return new List<SensorRecord>
            {
                new SensorRecord { Slot = 0, GasId = 1, DisplayName = "CO", TargetName = "Carbon monoxide", Unit = "ppm", FullScale = 500, Alarm1 = 35, Alarm2 = 200, Stel = 100, Ltel = 25 },
                new SensorRecord { Slot = 2, GasId = 3, DisplayName = "O2", TargetName = "Oxygen", Unit = "%VOL", DecimalPoint = 1, FullScale = 30, Alarm1 = 19.5f, Alarm2 = 23.5f },
                new SensorRecord { Slot = 3, GasId = 2, DisplayName = "H2S", TargetName = "Hydrogen sulfide", Unit = "ppm", FullScale = 100, Alarm1 = 10, Alarm2 = 15, Stel = 15, Ltel = 10 }
            };
        }

        public DeviceLink Device(uint deviceId)
        {
            return new DeviceLink(new IPEndPoint(IPAddress.Loopback, 50009), IPAddress.Parse("127.0.0.2"), 1, 0x0A, deviceId);
        }

        /// <summary>
        /// A connected device whose configuration (Sensors) has been taken, replies drained.
        /// </summary>
        public DeviceLink Configured(uint deviceId, string serialNumber)
        {
            DeviceLink link = Device(deviceId);
            link.Send(1, DevicePackets.Connect(DateTime.Now, 0));
            // Connect must be registered in DeviceCache before the config is sent.
            WaitFor(() => Builder.DeviceCache.ContainsKey(link.DeviceKey));
            link.Send(2, DevicePackets.Config(DateTime.Now, DateTime.Now, serialNumber, 1, "Alice", Sensors()));
            // The && keeps Cache from being called before the key exists.
            WaitFor(() => Builder.DeviceConfigCache.ContainsKey(link.DeviceKey) && Cache(link).DeviceRealTimeInfo.DeviceSN == serialNumber);
            // Drains the replies to both packets, so a later Replies call sees only what the test
            // itself triggered.
            link.Receive(TimeSpan.FromMilliseconds(300));
            return link;
        }

        public static DeviceCache Cache(DeviceLink link)
        {
            return (DeviceCache)Builder.DeviceCache[link.DeviceKey];
        }

        /// <summary>
        /// Every line of every datagram the device receives within the window.
        /// </summary>
        public static List<string> Replies(DeviceLink link)
        {
            List<string> lines = new List<string>();
            foreach (byte[] datagram in link.Receive(TimeSpan.FromMilliseconds(700)))
                lines.AddRange(DevicePackets.Describe(datagram));
            return lines;
        }

        public static List<KeyValuePair<byte, float>> Readings(params float[] pairs)
        {
            List<KeyValuePair<byte, float>> slots = new List<KeyValuePair<byte, float>>();
            // Values are flat slot, value pairs: Readings(1, 250, 3, 20.5f) gives (1, 250) and (3,
            // 20.5). The slot is truncated to a byte, and an odd count throws at pairs[i + 1].
            for (int i = 0; i < pairs.Length; i += 2)
                slots.Add(new KeyValuePair<byte, float>((byte)pairs[i], pairs[i + 1]));
            return slots;
        }

        public static void WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times at 50 ms, about five seconds, then asserts on one last
            // evaluation. Callers such as Uploaded rely on side effects of that final run.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        public T Uploaded<T>(Func<T, bool> match) where T : class
        {
            T found = null;
            // Each poll rescans every received message, so earlier uploads also match. Criteria
            // must be unique to the test, such as a serial number.
            WaitFor(() => (found = Portal.Received.ConvertAll(r => r.Message as T).Find(m => m != null && match(m))) != null);
            return found;
        }

        public void Dispose()
        {
            m_host.Close();
            Portal.Dispose();
        }
    }

    /// <summary>
    /// All classes marked [Collection("service")] share one ServiceFixture and run one at a time,
    /// so the service starts once.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
