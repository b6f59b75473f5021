/*
 * Static helpers that talk to a device through ObviriaDeviceManager.Instance.WriteAsync, sending
 * one command object at a time and awaiting each reply before the next one goes out. Reads first
 * fetch a count, then request items by index from 0 to count-1 and report progress through
 * optional callbacks. Writes validate the whole input, optionally send a clear command, send a
 * count and then write each item by index. The class holds no state of its own. A failed check
 * ends the operation with an exception: items already written stay on the device, and records
 * already read are not returned.
 */
using DravaRo.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace DravaRo
{
    /// <summary>
    /// 开合设备帮助工具类
    /// </summary>
    public class ObviriaDeviceUtil
    {
        #region GetInfo

        /// <summary>
        /// 获取设备信息
        /// </summary>
        public static async Task<ObviriaDeviceInfo> GetDeviceInfo()
        {
            // Six queries are sent in a fixed order. Each result goes to CheckWithThrow with a
            // message naming the field before its value is copied, so a failure stops the sequence
            // and later fields are never requested.
            ObviriaDeviceInfo info = new ObviriaDeviceInfo();

            var idResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetDeviceID());
            idResult.CheckWithThrow(-1, "机号读取失败");
            info.Number = idResult.DeviceID;

            var typeResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetDeviceType());
            typeResult.CheckWithThrow(-1, "型号读取失败");
            info.Type = typeResult.Type;

            var versionResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetDeviceVersion());
            versionResult.CheckWithThrow(-1, "版本号读取失败");
            info.Version = versionResult.Version;

            var timeResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetDeviceTime());
            timeResult.CheckWithThrow(-1, "时间读取失败");
            info.Time = timeResult.DeviceTime;

            var cardCountResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetCardCount());
            cardCountResult.CheckWithThrow(-1, "读卡记录数读取失败");
            info.CardRecordCount = cardCountResult.Count;

            var hitCountResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetHitCount());
            hitCountResult.CheckWithThrow(-1, "敲击记录数读取失败");
            info.HitRecordCount = hitCountResult.Count;
            return info;
        }

        #endregion GetInfo

        #region GetCardRecords

        /// <summary>
        /// 获取全部卡片记录
        /// </summary>
        public static async Task<List<DeviceCardRecord>> GetAllCardRecords(
            Action<int> onGetCount = null,
            Action<int> onUpdateProgress = null,
            Action<TimeSpan> onUpdateRemainingTime = null)
        {
            // Reads card records one by one. The whole list is returned only after every index has
            // succeeded.
            List<DeviceCardRecord> allRecords = new List<DeviceCardRecord>();

            var countResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetCardCount());
            // The count is read before anything else. It sets the loop bound and the denominator
            // for the remaining-time estimate.
            if (!countResult.Check(-1)) throw new Exception("读取失败:" + countResult.ResultText);

            int count = countResult.Count;
            onGetCount?.Invoke(count);
            // With no records, the device ID query is skipped and an empty list comes back.
            // onGetCount has still been called with 0.
            if (count == 0) return allRecords;

            var idResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetDeviceID());
            // The device number is read once and stamped on every record.
            if (!idResult.Check(5)) throw new Exception("读取失败:" + idResult.ResultText);
            string deviceNumber = idResult.DeviceID;

            // The start time is taken just before the loop, so the estimate covers only record
            // reads.
            DateTime startTime = DateTime.Now;
            for (int i = 0; i < count; i++)
            {
                var recordResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetCardRecord(i));
                if (!recordResult.Check(-1)) throw new Exception("读取失败:" + recordResult.ResultText);
                // Progress is the count of records read so far, from 1 to count.
                onUpdateProgress?.Invoke(i + 1);
                if (onUpdateRemainingTime != null)
                {
                    // The remaining time is the average time per record so far multiplied by the
                    // records still to read. For example, 5 records read in 1000 ms give an
                    // average of 200 ms; with count 20 and i = 4, the estimate is 200 × 15 = 3000
                    // ms.
                    double averageMilliseconds = DateTime.Now.Subtract(startTime).TotalMilliseconds / (i + 1);
                    onUpdateRemainingTime(TimeSpan.FromMilliseconds(averageMilliseconds * (count - i - 1)));
                }
                // Index keeps the device-side position, so callers can relate a record back to its
                // slot.
                DeviceCardRecord deviceRecord = new DeviceCardRecord()
                {
                    Index = i,
                    Device = deviceNumber,
                    Card = recordResult.Card,
                    Time = recordResult.Time,
                };
                allRecords.Add(deviceRecord);
            }
            return allRecords;
        }
        #endregion GetCardRecords

        #region GetCardRecordsByPart
        /// <summary>
        /// 分批中获取全部卡片记录
        /// </summary>
        /// <param name="partMaxCount">每批的最大数量</param>
        /// <param name="onGetPartRecords">获取的分批数据</param>
        /// <param name="onGetCount">读取的总数量</param>
        /// <param name="onUpdateProgress">读取的进度</param>
        /// <param name="onUpdateRemainingTime">剩余时间</param>
        /// <returns></returns>
        public static async Task GetAllCardRecordsByPart(
            int partMaxCount,
            Action<List<DeviceCardRecord>, bool> onGetPartRecords,
            Action<int> onGetCount = null,
            Action<int> onUpdateProgress = null,
            Action<TimeSpan> onUpdateRemainingTime = null)
        {
            // Batches below 100 are rejected before any device traffic happens.
            if (partMaxCount < 100)
                throw new Exception("PartMaxCount必须>=100");
            var countResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetCardCount());
            // CheckOrThrow is called as a static method on the result here, instead of the
            // Check-then-throw pattern used elsewhere.
            int count = WriteFlowExtension.CheckOrThrow(countResult, -1).Count;
            onGetCount?.Invoke(count);

            // With no records, onGetPartRecords is never invoked, so callers get no "last batch"
            // signal in this case.
            if (count == 0) return;

            var idResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetDeviceID());
            string deviceNumber = WriteFlowExtension.CheckOrThrow(idResult, 5).DeviceID;
            // A single list instance is reused for every batch. It is cleared right after each
            // callback, so a callback that keeps the records must copy them before returning.
            List<DeviceCardRecord> partRecords = new List<DeviceCardRecord>();
            DateTime startTime = DateTime.Now;
            for (int i = 0; i < count; i++)
            {
                var recordResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetCardRecord(i));
                var record = WriteFlowExtension.CheckOrThrow(recordResult, -1);
                onUpdateProgress?.Invoke(i + 1);
                if (onUpdateRemainingTime != null)
                {
                    double averageMilliseconds = DateTime.Now.Subtract(startTime).TotalMilliseconds / (i + 1);
                    onUpdateRemainingTime(TimeSpan.FromMilliseconds(averageMilliseconds * (count - i - 1)));
                }
                DeviceCardRecord deviceRecord = new DeviceCardRecord()
                {
                    Index = i,
                    Device = deviceNumber,
                    Card = record.Card,
                    Time = record.Time,
                };
                partRecords.Add(deviceRecord);
                // A batch is flushed when it reaches partMaxCount or when the final record is
                // read. With partMaxCount 100 and count 250, the callback fires at i = 99 and i =
                // 199 with 100 records and false, then at i = 249 with 50 records and true.
                if (partRecords.Count >= partMaxCount || i + 1 == count)
                {
                    onGetPartRecords?.Invoke(partRecords, (i + 1) == count);
                    partRecords.Clear();
                }
            }
        }
        #endregion GetCardRecordsByPart

        #region GetHitRecords

        /// <summary>
        /// 获取全部敲击记录
        /// </summary>
        /// <param name="onGetCount">获取记录总数</param>
        /// <param name="onUpdateProgress">读取的进度</param>
        public static async Task<List<DeviceHitRecord>> GetAllHitRecords(
            Action<int> onGetCount = null,
            Action<int> onUpdateProgress = null)
        {
            // Same count-then-index flow as the card reader, but without a remaining-time
            // estimate. Index is also not set on these records.
            List<DeviceHitRecord> allRecords = new List<DeviceHitRecord>();

            var countResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetHitCount());
            if (!countResult.Check(-1)) throw new Exception("读取失败:" + countResult.ResultText);

            int count = countResult.Count;
            onGetCount?.Invoke(count);
            // An empty device returns an empty list without querying the device ID.
            if (count == 0) return allRecords;

            var idResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetDeviceID());
            if (!idResult.Check(5)) throw new Exception("读取失败:" + idResult.ResultText);
            string deviceNumber = idResult.DeviceID;

            for (int i = 0; i < count; i++)
            {
                var recordResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetHitRecord(i));
                if (!recordResult.Check(-1)) throw new Exception("读取失败:" + recordResult.ResultText);
                onUpdateProgress?.Invoke(i + 1);
                // The time comes from the reply's HitTime field. Every record carries the same
                // device number.
                DeviceHitRecord deviceRecord = new DeviceHitRecord()
                {
                    Device = deviceNumber,
                    Time = recordResult.HitTime,
                };
                allRecords.Add(deviceRecord);
            }
            return allRecords;
        }

        #endregion GetHitRecords

        #region GetEmployee

        /// <summary>
        /// 获取全部人员
        /// </summary>
        /// <param name="onGetCount">获取人员总数</param>
        /// <param name="onUpdateProgress">读取的进度</param>
        public static async Task<List<DeviceEmployee>> GetDeviceEmployees(
            Action<int> onGetCount = null,
            Action<int> onUpdateProgress = null)
        {
            // Employees are read by index. No device ID is attached to them.
            List<DeviceEmployee> allEmployees = new List<DeviceEmployee>();

            var countResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetEmployeeCount());
            if (!countResult.Check(-1)) throw new Exception("读取失败:" + countResult.ResultText);

            int count = countResult.Count;
            onGetCount?.Invoke(count);
            // With a count of 0, the loop would not run anyway; the early return only skips
            // nothing further.
            if (count == 0) return allEmployees;

            for (int i = 0; i < count; i++)
            {
                var recordResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetEmployeeInfo(i));
                if (!recordResult.Check(-1)) throw new Exception("读取失败:" + recordResult.ResultText);
                onUpdateProgress?.Invoke(i + 1);
                allEmployees.Add(new DeviceEmployee()
                {
                    Name = recordResult.Name,
                    Card = recordResult.Card,
                });
            }
            return allEmployees;
        }

        /// <summary>
        /// 设置人员信息
        /// </summary>
        public static async Task SetDeviceEmployees(List<DeviceEmployee> employees, bool needClear = true)
        {
            // A null or empty list is rejected before any command is sent.
            if (employees == null || employees.Count <= 0) throw new Exception("人员列表不能为空");

            // Every card is validated before anything is written, so one bad entry leaves the
            // device untouched. The pattern needs at least one hex digit, so an empty string
            // fails. Name is not checked.
            foreach (var item in employees)
            {
                if (item.Card == null || !Regex.IsMatch(item.Card, "^[0-9A-Fa-f]+$")) throw new Exception("请输入正确的16进制人员卡号");
            }

            // With needClear false, existing entries are not cleared, but the count below is still
            // overwritten with this list's size.
            if (needClear)
            {
                //清空
                var clearResult = await ObviriaDeviceManager.Instance.WriteAsync(new ClearEmployeeInfo());
                if (!clearResult.Check(-1)) throw new Exception("清空失败:" + clearResult.ResultText);
            }

            // The device receives the count before the entries, and entries then go to slots 0 to
            // n-1 in list order.
            var countResult = await ObviriaDeviceManager.Instance.WriteAsync(new SetEmployeeCount(employees.Count));
            if (!countResult.Check(-1)) throw new Exception("设置失败:" + countResult.ResultText);

            for (int i = 0; i < employees.Count; i++)
            {
                var item = employees[i];
                var setResult = await ObviriaDeviceManager.Instance.WriteAsync(new SetEmployeeInfo(i, item.Card, item.Name));
                if (!setResult.Check(-1)) throw new Exception("设置失败:" + setResult.ResultText);
            }
        }
        #endregion GetEmployee

        #region GetRoute&Place

        /// <summary>
        /// 获取全部路线地点
        /// </summary>
        /// <param name="onGetCount">获取路线总数</param>
        /// <param name="onUpdateProgress">读取的进度</param>
        public static async Task<List<DeviceRoutePlace>> GetDeviceRoutePlaces(
            Action<int> onGetCount = null,
            Action<int> onUpdateProgress = null)
        {
            // Route places are read as a two-level walk: route count, then place count per route,
            // then each place.
            List<DeviceRoutePlace> allRoutePlaces = new List<DeviceRoutePlace>();

            var countResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetRouteCount());
            if (!countResult.Check(-1)) throw new Exception("读取失败:" + countResult.ResultText);

            int count = countResult.Count;
            onGetCount?.Invoke(count);
            if (count == 0) return allRoutePlaces;

            for (int i = 0; i < count; i++)
            {
                var placeCountResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetPlaceCount(i));
                if (!placeCountResult.Check(-1)) throw new Exception("读取失败:" + placeCountResult.ResultText);
                // A route whose place count is 0 adds nothing, so it is absent from the flat
                // result.
                for (int j = 0; j < placeCountResult.Count; j++)
                {
                    var placeResult = await ObviriaDeviceManager.Instance.WriteAsync(new GetPlaceInfo(i, j));
                    if (!placeResult.Check(-1)) throw new Exception("读取失败:" + placeResult.ResultText);
                    DeviceRoutePlace routePlace = new DeviceRoutePlace()
                    {
                        RouteIndex = i,
                        PlaceIndex = j,
                        Name = placeResult.Name,
                        Card = placeResult.Card,
                    };
                    allRoutePlaces.Add(routePlace);
                }
                // Progress counts routes, not places, and advances after all places of a route are
                // read.
                onUpdateProgress?.Invoke(i + 1);
            }
            return allRoutePlaces;
        }

        /// <summary>
        /// 设置路线地点信息
        /// </summary>
        public static async Task SetDeviceRoutePlaces(List<DeviceRoutePlace> deviceRoutePlaces, bool needClear = true)
        {
            if (deviceRoutePlaces == null || deviceRoutePlaces.Count <= 0) throw new Exception("路线列表不能为空");

            foreach (var item in deviceRoutePlaces)
            {
                // As with employees, every card is validated before any command is sent.
                if (item.Card == null || !Regex.IsMatch(item.Card, "^[0-9A-Fa-f]+$")) throw new Exception("请输入正确的16进制地点卡号");
            }

            if (needClear)
            {
                //清空
                var clearResult = await ObviriaDeviceManager.Instance.WriteAsync(new ClearPlaceInfo());
                if (!clearResult.Check(-1)) throw new Exception("清空失败:" + clearResult.ResultText);
            }

            // Places are grouped by RouteIndex. Groups come out in order of each key's first
            // appearance in the list.
            var routeGroup = deviceRoutePlaces.GroupBy(r => r.RouteIndex);

            // The route count sent is the number of distinct RouteIndex values, not the largest
            // index.
            var countResult = await ObviriaDeviceManager.Instance.WriteAsync(new SetRouteCount(routeGroup.Count()));
            if (!countResult.Check(-1)) throw new Exception("设置失败:" + countResult.ResultText);

            foreach (var route in routeGroup)
            {
                // Each group's key is used directly as the device route index, and the number of
                // entries in the group becomes its place count.
                var setPlaceCountResult = await ObviriaDeviceManager.Instance.WriteAsync(new SetPlaceCount(route.Key, route.Count()));
                if (!setPlaceCountResult.Check(-1)) throw new Exception("设置失败:" + setPlaceCountResult.ResultText);
                int index = 0;
                // Places are sorted by PlaceIndex and renumbered from 0, so the device gets
                // contiguous slots. For example, PlaceIndex values 3 and 7 are written to slots 0
                // and 1.
                foreach (var place in route.OrderBy(o => o.PlaceIndex))
                {
                    var setResult = await ObviriaDeviceManager.Instance.WriteAsync(new SetPlaceInfo(route.Key, index++, place.Card, place.Name));
                    if (!setResult.Check(-1)) throw new Exception("设置失败:" + setResult.ResultText);
                }
            }
        }
        #endregion GetRoute&Place

        #region Alarm

        /// <summary>
        /// 设置闹钟信息
        /// </summary>
        public static async Task SetDeviceAlarms(List<TimeSpan> alarms, bool needClear = true)
        {
            // One to 24 alarms are accepted; both limits are checked before anything is sent.
            if (alarms == null || alarms.Count <= 0) throw new Exception("闹钟列表不能为空");
            if (alarms.Count > 24) throw new Exception("闹钟数量不能大于24个");

            // Unlike employees and routes, no count command is sent for alarms, only the optional
            // clear.
            if (needClear)
            {
                //清空
                var clearResult = await ObviriaDeviceManager.Instance.WriteAsync(new ClearAlarm());
                if (!clearResult.Check(-1)) throw new Exception("清空失败:" + clearResult.ResultText);
            }

            // Each alarm is written to the slot matching its list position, from 0 to 23 at most.
            for (int i = 0; i < alarms.Count; i++)
            {
                var alarm = alarms[i];
                var setResult = await ObviriaDeviceManager.Instance.WriteAsync(new SetAlarm(i, alarm));
                if (!setResult.Check(-1)) throw new Exception("设置失败:" + setResult.ResultText);
            }
        }
        #endregion Alarm

    }
}
