using System;
using DravaRo;

// Finds the reader on a serial port, reads its info and all its card records.
var info = await ObviriaDeviceUtil.GetDeviceInfo();
Console.WriteLine($"reader {info.Number}, type {info.Type}, version {info.Version}, clock {info.Time:yyyy-MM-dd HH:mm:ss}");
Console.WriteLine($"{info.CardRecordCount} card records, {info.HitRecordCount} hit records");
var records = await ObviriaDeviceUtil.GetAllCardRecords(onGetCount: count => Console.WriteLine($"reading {count} card records"));
foreach (var record in records)
{
    Console.WriteLine($"  #{record.Index} card {record.Card} at {record.Time:yyyy-MM-dd HH:mm:ss} on reader {record.Device}");
}
ObviriaDeviceManager.Instance.CloseDevicePort();
