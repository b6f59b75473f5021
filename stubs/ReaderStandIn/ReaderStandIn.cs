// A plain stand-in for the guard-patrol reader device, not a rebuilt firmware. It opens the device side of a
// virtual serial port and answers the library's frames from its own state: AA to each wake-up, the reply byte
// of each CommandType, settings that the Set/Clear commands store and the Get commands return, and card and
// hit records made by touching cards on it.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using DravaRo;
using static DravaRo.CommandType;

namespace Stubs
{
    public class ReaderStandIn : IDisposable
    {
        /// <summary>
        /// Settings kept as fixed-length fields: the command that stores one, the one that reads it, the one that
        /// erases it, and its length.
        /// </summary>
        static readonly (CommandType Set, CommandType Get, CommandType? Clear, int Length)[] Fields =
        {
            (SET_DEVICE_ID, GET_DEVICE_ID, CLEAR_DEVICE_ID, 5),
            (SET_DEVICE_TYPE, GET_DEVICE_TYPE, CLEAR_DEVICE_TYPE, 16),
            (SET_DEVICE_VERSION, GET_DEVICE_VERSION, CLEAR_DEVICE_VERSION, 8),
            (SET_COMPANY_NAME, GET_COMPANY_NAME, CLEAR_COMPANY_NAME, 32),
            (SET_COMPANY_PHONE, GET_COMPANY_PHONE, CLEAR_COMPANY_PHONE, 32),
            (SET_SIM, GET_SIM, CLEAR_SIM, 32),
            (SET_SOUND_MODE, GET_SOUND_MODE, null, 16),
            (SET_STATE_UPLOAD_PERIOD, GET_STATE_UPLOAD_PERIOD, null, 2),
        };
        static readonly Dictionary<byte, CommandType> Requests = Enum.GetValues<CommandType>().ToDictionary(t => t.GetCommandByteAttribute().Output);
        const byte Head = 0xeb;
        const int Group = 5;
        public const string IMEI = "861234567890123", IMSI = "460001234567890", ICCID = "89860012345678901234";
        public const byte Signal = 23, Battery = 90;

        readonly SerialPort port;
        readonly Thread thread;
        volatile bool running = true;

        Dictionary<CommandType, byte[]> settings;
        TimeSpan clockOffset;
        byte weekday;
        public List<TimeSpan> Alarms { get; private set; }
        int staffCount, routeCount;
        Dictionary<int, byte[]> staff;
        Dictionary<int, int> placeCounts;
        Dictionary<(int, int), byte[]> places;
        public List<(DateTime Time, string Card)> CardRecords { get; private set; }
        public List<DateTime> HitRecords { get; private set; }
        public string LastCard { get; private set; }
        public string OneNet { get; private set; }

        /// <summary>
        /// While set, the reader reads and drops everything and answers nothing.
        /// </summary>
        public bool Silent { get; set; }

        public DateTime Clock => DateTime.Now.Add(clockOffset);

        public ReaderStandIn(string devicePort, string id = "1000000001", string type = "XG-200", string version = "V2.0")
        {
            ClearChip();
            settings[GET_DEVICE_ID] = ByteConverter.HexStringToByte(id);
            settings[GET_DEVICE_TYPE] = ByteConverter.GbkToBytes(type, 16);
            settings[GET_DEVICE_VERSION] = ByteConverter.GbkToBytes(version, 8);
            port = new SerialPort(devicePort, 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 100 };
            port.Open();
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        void ClearChip()
        {
            settings = Fields.ToDictionary(f => f.Get, f => new byte[f.Length]);
            clockOffset = TimeSpan.Zero;
            weekday = Weekday(DateTime.Now);
            Alarms = new List<TimeSpan>();
            staffCount = routeCount = 0;
            staff = new Dictionary<int, byte[]>();
            placeCounts = new Dictionary<int, int>();
            places = new Dictionary<(int, int), byte[]>();
            CardRecords = new List<(DateTime, string)>();
            HitRecords = new List<DateTime>();
            LastCard = null;
            OneNet = null;
        }

        static byte Weekday(DateTime time) => (byte)(time.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)time.DayOfWeek);

        DateTime Now
        {
            get
            {
                var clock = Clock;
                return clock.AddTicks(-(clock.Ticks % TimeSpan.TicksPerSecond));
            }
        }

        /// <summary>
        /// A card presented to the reader: stored as a card record at the reader's clock.
        /// </summary>
        public void Touch(string card)
        {
            lock (this)
            {
                LastCard = ByteConverter.ByteToHexString(ByteConverter.GetCardBytes(card.ToUpper()), "");
                CardRecords.Add((Now, LastCard));
            }
        }

        /// <summary>
        /// A knock on the reader: stored as a hit record at the reader's clock.
        /// </summary>
        public void Hit()
        {
            lock (this) HitRecords.Add(Now);
        }

        void Run()
        {
            var pending = new List<byte>();
            var buffer = new byte[256];
            while (running)
            {
                try
                {
                    int n = port.Read(buffer, 0, buffer.Length);
                    pending.AddRange(buffer.Take(n));
                }
                catch (TimeoutException)
                {
                    // A frame left incomplete after a pause is dropped.
                    pending.Clear();
                    continue;
                }
                catch (Exception)
                {
                    if (!running) return;
                    continue;
                }
                while (pending.Count > 0)
                {
                    if (pending[0] != Head)
                    {
                        if (pending[0] == 0xaa) Send(new byte[] { 0xaa });
                        pending.RemoveAt(0);
                        continue;
                    }
                    if (pending.Count < 3 || pending.Count < pending[2] + 4) break;
                    byte[] frame = pending.Take(pending[2] + 4).ToArray();
                    pending.RemoveRange(0, frame.Length);
                    if ((byte)frame.Take(frame.Length - 1).Sum(b => b) != frame[^1] || !Requests.TryGetValue(frame[1], out var type)) continue;
                    byte[] data;
                    try
                    {
                        lock (this) data = Answer(type, frame.Skip(3).Take(frame[2]).ToArray());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    var reply = new List<byte> { Head, type.GetCommandByteAttribute().Input, (byte)data.Length };
                    reply.AddRange(data);
                    reply.Add((byte)reply.Sum(b => b));
                    Send(reply.ToArray());
                }
            }
        }

        void Send(byte[] bytes)
        {
            if (!Silent) port.Write(bytes, 0, bytes.Length);
        }

        static byte[] BigEndian(int value, int length) => Enumerable.Range(0, length).Select(i => (byte)(value >> 8 * (length - 1 - i))).ToArray();

        static int Index(byte[] data) => data.Take(data.Length - 1).Aggregate(0, (v, b) => v << 8 | b);

        static byte[] Fixed(byte[] data, int length) => data.Concat(new byte[length]).Take(length).ToArray();

        byte[] Answer(CommandType type, byte[] d)
        {
            var none = new byte[0];
            foreach (var field in Fields)
            {
                if (type == field.Set) settings[field.Get] = Fixed(d, field.Length);
                else if (type == field.Clear) settings[field.Get] = new byte[field.Length];
                else if (type == field.Get) return settings[field.Get];
                else continue;
                return none;
            }
            switch (type)
            {
                case GET_SINGLE_READ:
                    return ByteConverter.GetCardBytes(LastCard ?? "0");
                case GET_CARD_COUNT:
                    return BigEndian(CardRecords.Count, 4);
                case GET_CARD_RECORD:
                    var record = CardRecords[Index(d)];
                    return ByteConverter.GetTimeOfSecond(record.Time).Concat(ByteConverter.GetCardBytes(record.Card)).ToArray();
                case GET_CARD_RECORD_DETAIL:
                    record = CardRecords[Index(d)];
                    return new[] { (byte)Group }.Concat(Fixed(settings[GET_DEVICE_ID], 5)).Concat(ByteConverter.GetTimeOfSecond(record.Time)).Concat(ByteConverter.GetCardBytes(record.Card)).ToArray();
                case CLEAR_CARD_RECORD:
                    CardRecords.Clear();
                    break;
                case GET_HIT_COUNT:
                    return BigEndian(HitRecords.Count, 2);
                case GET_HIT_RECORD:
                    return ByteConverter.GetTimeOfSecond(HitRecords[Index(d)]);
                case CLEAR_HIT_RECORD:
                    HitRecords.Clear();
                    break;
                case GET_STATE:
                    // With no hit yet the last hit time reads 2000-01-01 00:00:00.
                    var lastHit = HitRecords.Count > 0 ? HitRecords[^1] : new DateTime(2000, 1, 1);
                    return new[] { (byte)Group }.Concat(Fixed(settings[GET_DEVICE_ID], 5)).Concat(new[] { Battery }).Concat(BigEndian(CardRecords.Count, 4))
                        .Concat(BigEndian(HitRecords.Count, 2)).Concat(ByteConverter.GetTimeOfSecond(lastHit)).ToArray();
                case SET_DEVICE_TIME:
                    clockOffset = ByteConverter.GetTimeOfSecond(d.Take(6).ToArray()) - DateTime.Now;
                    weekday = d[6];
                    break;
                case GET_DEVICE_TIME:
                    return ByteConverter.GetTimeOfSecond(Clock).Concat(new[] { weekday }).ToArray();
                case SET_ALARM:
                    while (Alarms.Count <= d[0]) Alarms.Add(TimeSpan.Zero);
                    Alarms[d[0]] = new TimeSpan(d[1], d[2], 0);
                    break;
                case CLEAR_ALARM:
                    Alarms.Clear();
                    break;
                case GET_PATROLLER_COUNT:
                    return new[] { (byte)staffCount };
                case SET_PATROLLER_COUNT:
                    staffCount = d[0];
                    break;
                case SET_PATROLLER_INFO:
                    staff[d[0]] = Fixed(d.Skip(1).ToArray(), 15);
                    break;
                case GET_PATROLLER_INFO:
                    return staff.TryGetValue(d[0], out var employee) ? employee : new byte[15];
                case CLEAR_PATROLLER_INFO:
                    staffCount = 0;
                    staff.Clear();
                    break;
                case GET_ROUTE_COUNT:
                    return new[] { (byte)routeCount };
                case SET_ROUTE_COUNT:
                    routeCount = d[0];
                    break;
                case GET_PLACE_COUNT:
                    return new[] { (byte)placeCounts.GetValueOrDefault(d[0]) };
                case SET_PLACE_COUNT:
                    placeCounts[d[0]] = d[1];
                    break;
                case SET_PLACE_INFO:
                    places[(d[0], d[1])] = Fixed(d.Skip(2).ToArray(), 37);
                    break;
                case GET_PLACE_INFO:
                    return places.TryGetValue((d[0], d[1]), out var place) ? place : new byte[37];
                case CLEAR_PLACE_INFO:
                    routeCount = 0;
                    placeCounts.Clear();
                    places.Clear();
                    break;
                case CLEAR_CHIP:
                    ClearChip();
                    break;
                case GET_IMEI:
                    // A 32-byte payload is the OneNet "device id,product id" setting.
                    if (d.Length == 32)
                    {
                        OneNet = ByteConverter.ToASCIIString(d);
                        break;
                    }
                    var imei = ByteConverter.ToASCIIBytes(IMEI, 32);
                    imei[31] = Signal;
                    return imei;
                case GET_IMSI:
                    return ByteConverter.ToASCIIBytes(IMSI, 32);
                case GET_ICCID:
                    return ByteConverter.ToASCIIBytes(ICCID, 32);
            }
            return none;
        }

        public void Dispose()
        {
            running = false;
            port.Close();
            thread.Join();
        }
    }
}
