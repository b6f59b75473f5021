// Runs the reader stand-in (see ReaderStandIn.cs) on the device side of the virtual serial port named by
// READER_DEVICE_PORT. Each argument is a hex card touched on the reader, or "hit" for a knock.
using System;
using System.Threading;
using Stubs;

var reader = new ReaderStandIn(Environment.GetEnvironmentVariable("READER_DEVICE_PORT"));
foreach (var arg in args)
{
    if (arg == "hit") reader.Hit();
    else reader.Touch(arg);
}
Console.WriteLine($"ready: {reader.CardRecords.Count} card records, {reader.HitRecords.Count} hit records");
Thread.Sleep(Timeout.Infinite);
