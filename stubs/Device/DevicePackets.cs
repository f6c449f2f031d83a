// Stand-in for a gas detector: builds the datagrams a device sends, field by field as the
// service's own decoders (src/DIM.cs, GasManager.cs) read them, and decodes what the service
// sends back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace DeviceStandIn
{
    public class SensorRecord
    {
        public int Slot;
        public byte GasId;
        public string DisplayName = "";
        public string TargetName = "";
        public string Unit = "";
        public byte DecimalPoint;
        public float FullScale, Alarm1, Alarm2, Stel, Ltel;
    }

    public class AccessPoint
    {
        public byte[] Bssid;
        public sbyte Rssi;
    }

    public static class DevicePackets
    {
        public const byte GasModule = 0x14;
        public const byte LocationModule = 0x22;
        public const ushort AckRequested = 0x80;
        public const ushort AckFromDevice = 0x20;

        public static byte[] Datagram(ushort type, ushort seq, byte manufacturer, byte deviceType, uint deviceId, IPAddress own, params byte[][] sdus)
        {
            MemoryStream stream = new MemoryStream();
            int length = 16;
            foreach (byte[] sdu in sdus)
                length += sdu.Length;
            WriteBigEndian(stream, type, 2);
            WriteBigEndian(stream, (uint)length, 2);
            WriteBigEndian(stream, seq, 2);
            stream.WriteByte(manufacturer);
            stream.WriteByte(deviceType);
            WriteBigEndian(stream, deviceId, 4);
            stream.Write(own.GetAddressBytes(), 0, 4);
            foreach (byte[] sdu in sdus)
                stream.Write(sdu, 0, sdu.Length);
            return stream.ToArray();
        }

        public static byte[] Connect(DateTime time, byte status)
        {
            return Gas(1, Timestamp(time), Timestamp(time), Versions(), new byte[] { status });
        }

        public static byte[] Config(DateTime time, DateTime configTime, string serialNumber, byte type, string operatorId, IList<SensorRecord> sensors)
        {
            byte bitmap = 0;
            List<byte[]> parts = new List<byte[]> { Timestamp(time), Timestamp(configTime), Versions(),
                Fixed(Encoding.ASCII.GetBytes(serialNumber), 18), new byte[] { type }, Fixed(Encoding.Unicode.GetBytes(operatorId), 24), null };
            List<SensorRecord> ordered = new List<SensorRecord>(sensors);
            ordered.Sort((a, b) => a.Slot.CompareTo(b.Slot));
            foreach (SensorRecord sensor in ordered)
            {
                bitmap |= (byte)(1 << sensor.Slot);
                parts.Add(Concat(new byte[] { sensor.GasId }, Fixed(Encoding.ASCII.GetBytes(sensor.DisplayName), 5),
                    Fixed(Encoding.Unicode.GetBytes(sensor.TargetName), 40), Fixed(Encoding.ASCII.GetBytes(sensor.Unit), 5),
                    new byte[] { sensor.DecimalPoint }, Floats(sensor.FullScale, sensor.Alarm1, sensor.Alarm2, sensor.Stel, sensor.Ltel)));
            }
            parts[6] = new byte[] { bitmap };
            return Gas(3, parts.ToArray());
        }

        /// <summary>
        /// Six slots of gas id and concentration; a missing slot is sent as gas id 0 (unused).
        /// </summary>
        public static byte[] Realtime(DateTime time, uint deviceStatus, uint sensorStatus, IList<KeyValuePair<byte, float>> slots)
        {
            List<byte[]> parts = new List<byte[]> { Timestamp(time), Versions(), BitConverter.GetBytes(deviceStatus), BitConverter.GetBytes(sensorStatus) };
            for (int i = 0; i < 6; i++)
            {
                KeyValuePair<byte, float> slot = i < slots.Count ? slots[i] : new KeyValuePair<byte, float>(0, 0);
                parts.Add(new byte[] { slot.Key });
                parts.Add(BitConverter.GetBytes(slot.Value));
            }
            return Gas(4, parts.ToArray());
        }

        public static byte[] Text(DateTime time, string text)
        {
            return Gas(5, Timestamp(time), Versions(), new byte[] { 0 }, Fixed(Encoding.Unicode.GetBytes(text), 40));
        }

        public static byte[] Sos(DateTime time, ushort sequence, byte kind)
        {
            return Gas(6, Timestamp(time), new byte[3], BitConverter.GetBytes(sequence), new byte[] { kind });
        }

        public static byte[] Event(DateTime time, byte type, ushort id, uint gasId, float concentration)
        {
            return Gas(7, Timestamp(time), Versions(), new byte[] { type }, BitConverter.GetBytes(id), BitConverter.GetBytes(gasId), BitConverter.GetBytes(concentration));
        }

        public static byte[] Exit(DateTime time, byte status)
        {
            return Gas(8, Timestamp(time), Versions(), new byte[] { status });
        }

        public static byte[] Health(DateTime time, ushort sequence, DateTime start, DateTime end, byte[] counters)
        {
            return Gas(10, Timestamp(time), new byte[] { 2, 0 }, BitConverter.GetBytes(sequence), Timestamp(start), Timestamp(end), Fixed(counters, 9));
        }

        /// <summary>
        /// Location SDU: the location-type byte at 23, GPS floats big-endian from 24, then the
        /// access-point count and 8-byte entries (BSSID 6, RSSI 1, reserved 1).
        /// </summary>
        public static byte[] Location(DateTime time, float[] gps, IList<AccessPoint> accessPoints)
        {
            MemoryStream stream = new MemoryStream();
            stream.Write(new byte[7], 0, 7);
            stream.Write(Timestamp(time), 0, 8);
            stream.Write(new byte[8], 0, 8);
            stream.WriteByte((byte)((gps != null ? 1 : 0) | (accessPoints != null ? 2 : 0)));
            if (gps != null)
            {
                foreach (float value in gps)
                    WriteBigEndian(stream, BitConverter.ToUInt32(BitConverter.GetBytes(value), 0), 4);
            }
            if (accessPoints != null)
            {
                stream.WriteByte((byte)accessPoints.Count);
                foreach (AccessPoint accessPoint in accessPoints)
                {
                    stream.Write(accessPoint.Bssid, 0, 6);
                    stream.WriteByte((byte)accessPoint.Rssi);
                    stream.WriteByte(0);
                }
            }
            byte[] sdu = stream.ToArray();
            sdu[0] = LocationModule;
            sdu[1] = 1;
            sdu[2] = (byte)(sdu.Length >> 8);
            sdu[3] = (byte)sdu.Length;
            return sdu;
        }

        /// <summary>
        /// One line per part of a datagram from the service: the LT header, then each TLV.
        /// </summary>
        public static List<string> Describe(byte[] datagram)
        {
            List<string> lines = new List<string>();
            int type = (datagram[0] << 8) | datagram[1];
            int length = Math.Min((datagram[2] << 8) | datagram[3], datagram.Length);
            int seq = (datagram[4] << 8) | datagram[5];
            lines.Add(string.Format("{0} type={1} length={2} seq={3}", type == 33 ? "ACK" : "DATA", type, length, seq));
            for (int at = 16; at + 4 <= length; )
            {
                int tlvType = datagram[at + 1];
                int tlvLength = datagram[at + 2] | (datagram[at + 3] << 8);
                if (tlvLength < 4 || at + tlvLength > length)
                    break;
                byte[] payload = new byte[tlvLength - 4];
                Array.Copy(datagram, at + 4, payload, 0, payload.Length);
                if (tlvType == 2)
                    lines.Add("  TLV config-request");
                else if (tlvType == 0x26)
                    lines.Add(string.Format("  TLV sos-ack seq={0} text={1}", BitConverter.ToUInt16(payload, 2), Encoding.Unicode.GetString(payload, 5, payload.Length - 5).TrimEnd('\0')));
                else if (tlvType == 9)
                    lines.Add(string.Format("  TLV text seq={0} text={1}", BitConverter.ToUInt16(payload, 10), Encoding.Unicode.GetString(payload, 14, payload.Length - 14).TrimEnd('\0')));
                else
                    lines.Add(string.Format("  TLV type={0} length={1}", tlvType, tlvLength));
                at += tlvLength;
            }
            return lines;
        }

        /// <summary>
        /// Seconds since 1900-01-01 as UInt32 little-endian in the first 4 of 8 bytes.
        /// </summary>
        public static byte[] Timestamp(DateTime time)
        {
            byte[] field = new byte[8];
            uint seconds = (uint)(time - new DateTime(1900, 1, 1)).TotalSeconds;
            Array.Copy(BitConverter.GetBytes(seconds), field, 4);
            return field;
        }

        private static byte[] Versions()
        {
            return new byte[5];
        }

        private static byte[] Gas(byte tag, params byte[][] parts)
        {
            byte[] body = Concat(parts);
            byte[] sdu = new byte[body.Length + 4];
            sdu[0] = GasModule;
            sdu[1] = tag;
            BitConverter.GetBytes((ushort)sdu.Length).CopyTo(sdu, 2);
            body.CopyTo(sdu, 4);
            return sdu;
        }

        private static byte[] Floats(params float[] values)
        {
            byte[] bytes = new byte[values.Length * 4];
            for (int i = 0; i < values.Length; i++)
                BitConverter.GetBytes(values[i]).CopyTo(bytes, i * 4);
            return bytes;
        }

        private static byte[] Fixed(byte[] value, int width)
        {
            byte[] field = new byte[width];
            Array.Copy(value, field, Math.Min(width, value.Length));
            return field;
        }

        private static byte[] Concat(params byte[][] parts)
        {
            MemoryStream stream = new MemoryStream();
            foreach (byte[] part in parts)
                stream.Write(part, 0, part.Length);
            return stream.ToArray();
        }

        private static void WriteBigEndian(Stream stream, uint value, int width)
        {
            for (int shift = (width - 1) * 8; shift >= 0; shift -= 8)
                stream.WriteByte((byte)(value >> shift));
        }
    }
}
