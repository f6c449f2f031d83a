// Stand-in for a gas detector: sends one packet kind to the service and prints what the
// service sends back. Usage: Device.exe KIND [name=value ...]; see README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace DeviceStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Device.exe connect|config|realtime|event|sos|text|exit|health|ack [name=value ...]");
                return 2;
            }
            Dictionary<string, List<string>> options = new Dictionary<string, List<string>>();
            List<string> words = new List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                int equals = args[i].IndexOf('=');
                if (equals < 0)
                {
                    words.Add(args[i]);
                    continue;
                }
                string name = args[i].Substring(0, equals);
                if (!options.ContainsKey(name))
                    options[name] = new List<string>();
                options[name].Add(args[i].Substring(equals + 1));
            }
            Func<string, string, string> get = (name, fallback) => options.ContainsKey(name) ? options[name][0] : fallback;
            Func<string, List<string>> all = name => options.ContainsKey(name) ? options[name] : new List<string>();

            string[] service = get("service", "127.0.0.1:50009").Split(':');
            DateTime now = DateTime.Now;
            ushort seq = ushort.Parse(get("seq", "1"));
            byte[] sdu;
            byte[] location = null;
            switch (args[0])
            {
                case "connect":
                    sdu = DevicePackets.Connect(now, byte.Parse(get("status", "0")));
                    break;
                case "config":
                    List<SensorRecord> sensors = new List<SensorRecord>();
                    foreach (string text in all("sensor"))
                    {
                        string[] f = text.Split(':');
                        sensors.Add(new SensorRecord { Slot = int.Parse(f[0]), GasId = byte.Parse(f[1]), DisplayName = f[2], TargetName = f[3], Unit = f[4], DecimalPoint = byte.Parse(f[5]),
                            FullScale = Float(f[6]), Alarm1 = Float(f[7]), Alarm2 = Float(f[8]), Stel = Float(f[9]), Ltel = Float(f[10]) });
                    }
                    sdu = DevicePackets.Config(now, now, get("sn", "SN0001"), byte.Parse(get("type", "1")), get("operator", "Operator"), sensors);
                    break;
                case "realtime":
                    List<KeyValuePair<byte, float>> slots = new List<KeyValuePair<byte, float>>();
                    foreach (string text in all("gas"))
                    {
                        string[] f = text.Split(':');
                        slots.Add(new KeyValuePair<byte, float>(byte.Parse(f[0]), Float(f[1])));
                    }
                    sdu = DevicePackets.Realtime(now, Number(get("device-status", "0")), Number(get("sensor-status", "0")), slots);
                    float[] gps = null;
                    if (options.ContainsKey("gps"))
                        gps = Array.ConvertAll(get("gps", "").Split(':'), Float);
                    List<AccessPoint> accessPoints = null;
                    foreach (string text in all("ap"))
                    {
                        string[] f = text.Split('/');
                        accessPoints = accessPoints ?? new List<AccessPoint>();
                        accessPoints.Add(new AccessPoint { Bssid = Array.ConvertAll(f[0].Split(':'), b => Convert.ToByte(b, 16)), Rssi = sbyte.Parse(f[1]) });
                    }
                    if (gps != null || accessPoints != null)
                        location = DevicePackets.Location(now, gps, accessPoints);
                    break;
                case "event":
                    sdu = DevicePackets.Event(now, byte.Parse(get("type", "4")), ushort.Parse(get("id", "1")), uint.Parse(get("gas", "1")), Float(get("conc", "0")));
                    break;
                case "sos":
                    sdu = DevicePackets.Sos(now, ushort.Parse(get("sosseq", "1")), (byte)(get("kind", "panic") == "mandown" ? 1 : 0));
                    break;
                case "text":
                    sdu = DevicePackets.Text(now, string.Join(" ", words));
                    break;
                case "exit":
                    sdu = DevicePackets.Exit(now, byte.Parse(get("status", "0")));
                    break;
                case "health":
                    byte[] counters = Array.ConvertAll(get("counters", "1,2,3,4,5,6,7,8,9").Split(','), byte.Parse);
                    sdu = DevicePackets.Health(now, ushort.Parse(get("hseq", "1")), now.AddMinutes(-5), now, counters);
                    break;
                case "ack":
                    sdu = null;
                    break;
                default:
                    Console.WriteLine("unknown packet kind: " + args[0]);
                    return 2;
            }

            using (DeviceLink link = new DeviceLink(new IPEndPoint(IPAddress.Parse(service[0]), int.Parse(service[1])), IPAddress.Parse(get("own", "127.0.0.2")),
                Convert.ToByte(get("manufacturer", "1"), 16), Convert.ToByte(get("device-type", "0A"), 16), Convert.ToUInt32(get("device-id", "00123456"), 16)))
            {
                if (sdu == null)
                    link.SendAck(seq);
                else if (location == null)
                    link.Send(seq, sdu);
                else
                    link.Send(seq, sdu, location);
                Console.WriteLine("sent " + args[0] + " seq=" + seq + " as device " + link.DeviceKey.ToString("X"));
                foreach (byte[] datagram in link.Receive(TimeSpan.FromSeconds(double.Parse(get("listen", "3"), CultureInfo.InvariantCulture))))
                {
                    foreach (string line in DevicePackets.Describe(datagram))
                        Console.WriteLine(line);
                }
            }
            return 0;
        }

        private static float Float(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static uint Number(string text)
        {
            return text.StartsWith("0x") ? Convert.ToUInt32(text.Substring(2), 16) : uint.Parse(text);
        }
    }
}
