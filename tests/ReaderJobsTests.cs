using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DravaRo;
using DravaRo.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The bulk reads and writes and the single commands, over the serial link to the stand-in.
    /// </summary>
    public class ReaderJobsTests : ReaderTest
    {
        /// <summary>
        /// The generic return keeps the concrete flow type, so a test can read reply fields such as
        /// DeviceID right after the send. CheckOrThrow turns a failed reply into an exception.
        /// </summary>
        static async Task<T> Send<T>(T flow) where T : WriteFlow => (await Manager.WriteAsync(flow)).CheckOrThrow();

        [Fact]
        public async Task DeviceInfo()
        {
            Reader.Touch("12AB");
            Reader.Touch("34CD");
            Reader.Hit();
            var info = await ObviriaDeviceUtil.GetDeviceInfo();
            Assert.Equal(("1000000001", "XG-200", "V2.0", 2, 1), (info.Number, info.Type, info.Version, info.CardRecordCount, info.HitRecordCount));
            Assert.InRange(info.Time, DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(1));
        }

        [Fact]
        public async Task AllCardRecords()
        {
            Reader.Touch("12ab");
            Reader.Touch("0034CD5678");
            var counts = new List<int>();
            var progress = new List<int>();
            var remaining = new List<TimeSpan>();
            // The three callbacks receive the total count, the running progress and the
            // remaining-time estimate.
            var records = await ObviriaDeviceUtil.GetAllCardRecords(counts.Add, progress.Add, remaining.Add);
            Assert.Equal(new[] { 2 }, counts);
            Assert.Equal(new[] { 1, 2 }, progress);
            Assert.Equal(TimeSpan.Zero, remaining.Last());
            // "12ab" comes back padded and uppercased as "00000012AB", and indexes start at 0.
            Assert.Equal(new[] { (0, "00000012AB"), (1, "0034CD5678") }, records.Select(r => (r.Index, r.Card)));
            Assert.Equal(Reader.CardRecords.Select(r => r.Time), records.Select(r => r.Time));
            Assert.All(records, r => Assert.Equal("1000000001", r.Device));
        }

        [Fact]
        public async Task CardRecordsInBatches()
        {
            // Each card is the loop counter in hex, so there are 250 distinct records.
            for (int i = 0; i < 250; i++) Reader.Touch(i.ToString("X"));
            var batches = new List<(int First, int Count, bool IsLast)>();
            await ObviriaDeviceUtil.GetAllCardRecordsByPart(100, (part, isLast) => batches.Add((part[0].Index, part.Count, isLast)));
            // Batches of 100 give 100, 100 and 50, and only the final batch is flagged as last.
            Assert.Equal(new[] { (0, 100, false), (100, 100, false), (200, 50, true) }, batches);
            // A part size below 100 is rejected with exactly this message.
            var ex = await Assert.ThrowsAsync<Exception>(() => ObviriaDeviceUtil.GetAllCardRecordsByPart(99, (part, isLast) => batches.Add((0, 0, isLast))));
            Assert.Equal("PartMaxCount必须>=100", ex.Message);
        }

        [Fact]
        public async Task AllHitRecords()
        {
            Reader.Hit();
            Reader.Hit();
            var records = await ObviriaDeviceUtil.GetAllHitRecords();
            Assert.Equal(Reader.HitRecords, records.Select(r => r.Time));
            Assert.All(records, r => Assert.Equal("1000000001", r.Device));
        }

        [Fact]
        public async Task Employees()
        {
            await ObviriaDeviceUtil.SetDeviceEmployees(new List<DeviceEmployee> { new DeviceEmployee { Name = "张三", Card = "12ab" }, new DeviceEmployee { Name = "李四", Card = "0034CD5678" } });
            var expected = new[] { ("张三", "00000012AB"), ("李四", "0034CD5678") };
            Assert.Equal(expected, (await ObviriaDeviceUtil.GetDeviceEmployees()).Select(e => (e.Name, e.Card)));
            // A non-hex card and an empty list must both fail.
            await Assert.ThrowsAnyAsync<Exception>(() => ObviriaDeviceUtil.SetDeviceEmployees(new List<DeviceEmployee> { new DeviceEmployee { Name = "王五", Card = "XYZ" } }));
            await Assert.ThrowsAnyAsync<Exception>(() => ObviriaDeviceUtil.SetDeviceEmployees(new List<DeviceEmployee>()));
            // The list written earlier must survive both rejected calls, so nothing on the device
            // is erased when a call fails.
            Assert.Equal(expected, (await ObviriaDeviceUtil.GetDeviceEmployees()).Select(e => (e.Name, e.Card)));
        }

        [Fact]
        public async Task RoutePlaces()
        {
            await ObviriaDeviceUtil.SetDeviceRoutePlaces(new List<DeviceRoutePlace>
            {
                new DeviceRoutePlace { RouteIndex = 0, PlaceIndex = 5, Name = "北门", Card = "A1" },
                new DeviceRoutePlace { RouteIndex = 1, PlaceIndex = 9, Name = "东楼", Card = "c3" },
                new DeviceRoutePlace { RouteIndex = 0, PlaceIndex = 2, Name = "南门", Card = "B2" },
            });
            var places = await ObviriaDeviceUtil.GetDeviceRoutePlaces();
            // Places come back grouped by route, and each route's places are renumbered from 0 in
            // PlaceIndex order, so route 0's places 2 and 5 become 0 and 1. Cards are padded and
            // uppercased.
            Assert.Equal(new[] { (0, 0, "南门", "00000000B2"), (0, 1, "北门", "00000000A1"), (1, 0, "东楼", "00000000C3") },
                places.Select(p => (p.RouteIndex, p.PlaceIndex, p.Name, p.Card)));
            // "G1" is not hex, so the write fails.
            await Assert.ThrowsAnyAsync<Exception>(() => ObviriaDeviceUtil.SetDeviceRoutePlaces(new List<DeviceRoutePlace> { new DeviceRoutePlace { Card = "G1" } }));
        }

        [Fact]
        public async Task Alarms()
        {
            var alarms = new List<TimeSpan> { new TimeSpan(7, 30, 0), new TimeSpan(12, 0, 0), new TimeSpan(18, 45, 0) };
            await ObviriaDeviceUtil.SetDeviceAlarms(alarms);
            Assert.Equal(alarms, Reader.Alarms);
            // Twenty-five alarms are rejected, and the three alarms set before must stay on the
            // reader.
            await Assert.ThrowsAnyAsync<Exception>(() => ObviriaDeviceUtil.SetDeviceAlarms(Enumerable.Repeat(TimeSpan.Zero, 25).ToList()));
            Assert.Equal(alarms, Reader.Alarms);
        }

        [Fact]
        public async Task SettingsSetGetAndClear()
        {
            // 2027-03-07 is a Sunday.
            var time = new DateTime(2027, 3, 7, 9, 15, 30);
            await Send(new SetDeviceTime(time));
            var clock = await Send(new GetDeviceTime());
            Assert.InRange(clock.DeviceTime, time, time.AddSeconds(3));
            Assert.Equal(DayOfWeek.Sunday, clock.Week);

            await Send(new SetDeviceID("20261214AB"));
            await Send(new SetDeviceType("巡更棒"));
            await Send(new SetDeviceVersion("V2.1"));
            await Send(new SetCompanyName("平安物业管理有限公司"));
            await Send(new SetCompanyPhone("0571-8888 6666转3"));
            await Send(new SetSIM("89860012345678900001"));
            await Send(new SetSoundMode(new[] { true, false, true }));
            await Send(new SetStateUploadPeriod(300));
            Assert.Equal("20261214AB", (await Send(new GetDeviceID())).DeviceID);
            Assert.Equal("巡更棒", (await Send(new GetDeviceType())).Type);
            Assert.Equal("V2.1", (await Send(new GetDeviceVersion())).Version);
            Assert.Equal("平安物业管理有限公司", (await Send(new GetCompanyName())).CompanyName);
            Assert.Equal("0571-8888 6666转3", (await Send(new GetCompanyPhone())).CompanyPhone);
            Assert.Equal("89860012345678900001", (await Send(new GetSIM())).SIM);
            // Sound modes come back as 16 flags: the three set and thirteen false.
            Assert.Equal(new[] { true, false, true }.Concat(new bool[13]), (await Send(new GetSoundMode())).SoundModes);
            Assert.Equal(300, (await Send(new GetStateUploadPeriod())).UploadPeriod);

            await Send(new ClearDeviceID());
            await Send(new ClearDeviceType());
            await Send(new ClearDeviceVersion());
            await Send(new ClearCompanyName());
            await Send(new ClearCompanyPhone());
            await Send(new ClearSIM());
            // A cleared ID reads as ten zero digits, while cleared text fields read as "" because
            // their zero padding is trimmed.
            Assert.Equal("0000000000", (await Send(new GetDeviceID())).DeviceID);
            Assert.Equal("", (await Send(new GetDeviceType())).Type);
            Assert.Equal("", (await Send(new GetDeviceVersion())).Version);
            Assert.Equal("", (await Send(new GetCompanyName())).CompanyName);
            Assert.Equal("", (await Send(new GetCompanyPhone())).CompanyPhone);
            Assert.Equal("", (await Send(new GetSIM())).SIM);
            // Lowercase hex is rejected when the flow is constructed, before anything is sent.
            Assert.ThrowsAny<Exception>(() => new SetDeviceID("20261214ab"));
        }

        [Fact]
        public async Task StateAndModem()
        {
            Reader.Touch("12AB");
            Reader.Touch("0034CD5678");
            Reader.Hit();
            var state = await Send(new GetState());
            Assert.Equal((5, "1000000001", 90, 2, 1), (state.GroupIndex, state.DeviceId, state.Battery, state.CardRecordCount, state.HitRecordCount));
            Assert.Equal(Reader.HitRecords[0], state.LastHitTime);
            var imei = await Send(new GetIMEI());
            Assert.Equal(("861234567890123", 23), (imei.IMEI, imei.CSQ));
            Assert.Equal("460001234567890", (await Send(new GetIMSI())).IMSI);
            Assert.Equal("89860012345678901234", (await Send(new GetICCID())).ICCID);
            var detail = await Send(new GetCardRecordDetail(1));
            Assert.Equal((5, "1000000001", "0034CD5678", Reader.CardRecords[1].Time), (detail.Group, detail.DeviceId, detail.Card, detail.Time));
            await Send(new SetOneNetProductAndDeviceId("7", "42"));
            // The reader holds device id before product id, the reverse of the argument order.
            Assert.Equal("42,7", Reader.OneNet);
        }

        [Fact]
        public async Task TestAndMaintain()
        {
            await Send(new TestLed());
            await Send(new TestBuzzer());
            Assert.True((await Send(new GetSingleRead())).IsSuccessButNotReadCard);
            Reader.Touch("abc123");
            Assert.Equal("0000ABC123", (await Send(new GetSingleRead())).Card);
            Reader.Hit();
            // Clearing card records leaves the hit records in place.
            await Send(new ClearCardRecord());
            Assert.Empty(Reader.CardRecords);
            Assert.Single(Reader.HitRecords);
            await Send(new ClearHitRecord());
            Assert.Empty(Reader.HitRecords);
            await Send(new SetCompanyName("平安物业"));
            await ObviriaDeviceUtil.SetDeviceAlarms(new List<TimeSpan> { new TimeSpan(8, 0, 0) });
            // Clearing the chip wipes the stored settings and the alarms.
            await Send(new ClearChip());
            Assert.Equal("", (await Send(new GetCompanyName())).CompanyName);
            Assert.Empty(Reader.Alarms);
        }
    }
}
