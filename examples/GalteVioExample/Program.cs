/*
 * Parses a date and a password from the arguments, with defaults, and prints month and day bounds
 * and the weekday name for that date. It then prints a salted MD5 of the password, checks it with
 * Verify, and prints a random code.
 */
using System;
using GalteVio;
using Tallalio.Utils;

// Usage: GalteVioExample <date> <password>
string dateText = args.Length > 0 ? args[0] : "2026-12-14";
string password = args.Length > 1 ? args[1] : "patrol";

// ParseToDateTime gives null on text it cannot parse, which exits with code 1.
DateTime? date = dateText.ParseToDateTime();
if (date == null)
{
    Console.WriteLine($"'{dateText}' is not a date");
    return 1;
}
DateTime day = date.Value;
Console.WriteLine($"date:          {day:yyyy-MM-dd} ({day.GetDayName()})");
Console.WriteLine($"month:         {day.FirstDayOfMonth():yyyy-MM-dd} .. {day.LastDayOfMonth():yyyy-MM-dd}, {day.DaysInMonth()} days");
Console.WriteLine($"day:           {day.BeginOfDay():HH:mm:ss} .. {day.EndOfDay():HH:mm:ss}");
string md5 = MD5Util.ParseToMD5(password);
Console.WriteLine($"salted MD5:    {md5}");
Console.WriteLine($"verify:        {MD5Util.Verify(password, md5)}");
Console.WriteLine($"random code:   {RandomCodeGenerator.Generate(8, true, true)}");
return 0;
