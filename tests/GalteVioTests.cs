/*
 * Pins down the GalteVio and Tallalio helpers by their results: date bounds and names, enum
 * descriptions, null-safe sequences, linked-list searches, text parsing, XML output, a lambda
 * comparer, display names, salted MD5 and random codes. Tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GalteVio;
using Tallalio.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Unnamed has no Description, so it checks the null result.
    /// </summary>
    public enum Shift
    {
        [Description("早班")] Morning,
        [Description("晚班")] Night,
        Unnamed,
    }

    /// <summary>
    /// Name carries a DisplayName and Age has none; both serialize to XML.
    /// </summary>
    public class Guard
    {
        [DisplayName("姓名")]
        public string Name { get; set; }
        public int Age { get; set; }
    }

    public class GalteVioTests
    {
        [Fact]
        public void DateHelpers()
        {
            var day = new DateTime(2028, 2, 17, 13, 45, 10);
            Assert.Equal(new DateTime(2028, 2, 1), day.FirstDayOfMonth());
            // The year is a leap year, so the month ends on the 29th and has 29 days.
            Assert.Equal(new DateTime(2028, 2, 29), day.LastDayOfMonth());
            Assert.Equal(29, day.DaysInMonth());
            Assert.Equal(new DateTime(2028, 2, 17), day.BeginOfDay());
            // The end of the day must be exactly 23:59:59 with no sub-second ticks, since DateTime
            // equality compares ticks.
            Assert.Equal(new DateTime(2028, 2, 17, 23, 59, 59), day.EndOfDay());
            Assert.Equal("星期四", day.GetDayName());
            // The timestamp is in milliseconds and is read as UTC, then converted to local time.
            Assert.Equal(new DateTime(2001, 9, 9, 1, 46, 40, DateTimeKind.Utc).ToLocalTime(), DateTimeExtension.ParseFromTimestamp(1000000000000L));
        }

        [Fact]
        public void EnumDescriptions()
        {
            Assert.Equal("晚班", Shift.Night.GetDescription());
            Assert.Null(Shift.Unnamed.GetDescription());
            Assert.Equal(Shift.Morning, EnumExtension.GetValueByDescription<Shift>("早班"));
            // An unknown description throws rather than giving a default value; a non-enum type
            // argument throws too.
            Assert.Throws<ArgumentException>(() => EnumExtension.GetValueByDescription<Shift>("中班"));
            Assert.Throws<ArgumentException>(() => EnumExtension.GetValueByDescription<int>("早班"));
        }

        [Fact]
        public void SequencesForEachOverSnapshotAndSafeNull()
        {
            var list = new List<int> { 1, 2, 3 };
            ((IEnumerable<int>)list).ForEach(i => list.Add(i * 10));
            Assert.Equal(new[] { 1, 2, 3, 10, 20, 30 }, list);
            Assert.Empty(((IEnumerable<int>)null).Safe());
            Assert.Equal(list, list.Safe());
        }

        [Fact]
        public void LinkedListNodes()
        {
            var list = new LinkedList<string>(new[] { "a", "bb", "c", "dd" });
            var first = list.FindFirstNode(s => s.Length == 2);
            Assert.Same(list.First.Next, first);
            Assert.Same(list.Last, list.FindLastNode(s => s.Length == 2));
            Assert.Equal(new[] { "bb", "c", "dd" }, list.GetAfterNodes(first));
            // A null start node yields the whole list.
            Assert.Equal(list.ToList(), list.GetAfterNodes(null));
        }

        [Fact]
        public void ParseText()
        {
            Assert.Equal(new DateTime(2014, 10, 10), "2014-10-10".ParseToDateTime());
            Assert.Null("not a date".ParseToDateTime());
            Assert.True("True".ParseToBool());
            Assert.Null("yes".ParseToBool());
        }

        [Fact]
        public void XmlIsIndentedWithoutDeclarationOrNamespaces()
        {
            string xml = new Guard { Name = "张三", Age = 30 }.Serialize();
            Assert.Equal(string.Join(Environment.NewLine, "<Guard>", "  <Name>张三</Name>", "  <Age>30</Age>", "</Guard>"), xml);
            // Serializing a null object gives an empty string rather than throwing.
            Assert.Equal("", ((Guard)null).Serialize());
        }

        [Fact]
        public void ComparerUsesLambda()
        {
            var comparer = new CommonComparer<string>((a, b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase));
            Assert.True(comparer.Equals("Gate", "GATE"));
            Assert.False(comparer.Equals("Gate", "Door"));
            // Distinct uses hashing, so the comparer must give "Gate" and "GATE" the same hash
            // code for them to collapse into one.
            Assert.Single(new[] { "Gate", "GATE" }.Distinct(comparer));
        }

        [Fact]
        public void DisplayNameFromPropertyInfoAndDescriptor()
        {
            Assert.Equal("姓名", typeof(Guard).GetProperty("Name").GetDisplayName());
            // The display name must be found both through reflection and through a TypeDescriptor
            // property.
            Assert.Equal("姓名", TypeDescriptor.GetProperties(typeof(Guard))["Name"].GetDisplayName());
            Assert.Null(typeof(Guard).GetProperty("Age").GetDisplayName());
        }

        [Fact]
        public void SaltedMD5()
        {
            string md5 = MD5Util.ParseToMD5("secret");
            // The hash is 32 uppercase hex digits, and a one-letter change in the input changes
            // it.
            Assert.Matches("^[0-9A-F]{32}$", md5);
            Assert.NotEqual(md5, MD5Util.ParseToMD5("secreT"));
            // Verify accepts the hash in lowercase, so the comparison ignores case.
            Assert.True(MD5Util.Verify("secret", md5.ToLower()));
            Assert.False(MD5Util.Verify("secreT", md5));
            Assert.Throws<ArgumentNullException>(() => MD5Util.Verify(null, md5));
        }

        [Fact]
        public void RandomCodes()
        {
            Assert.Matches("^[AB]{8}$", RandomCodeGenerator.Generate(8, "AB"));
            // The expected characters are uppercase letters and =+/-, with no digits.
            Assert.Matches("^[A-Z=+/-]{12}$", RandomCodeGenerator.Generate(12, false, true, false, true));
            Assert.Matches("^[0-9]{6}$", RandomCodeGenerator.Generate(6));
            // Lengths of 0 and 32768 are out of range, an empty character set throws
            // ArgumentNullException, and disabling every class throws ArgumentException.
            Assert.Throws<ArgumentException>(() => RandomCodeGenerator.Generate(0, "AB"));
            Assert.Throws<ArgumentException>(() => RandomCodeGenerator.Generate(32768, "AB"));
            Assert.Throws<ArgumentNullException>(() => RandomCodeGenerator.Generate(4, ""));
            Assert.Throws<ArgumentException>(() => RandomCodeGenerator.Generate(4, false));
        }
    }
}
