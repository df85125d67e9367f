/*
 * Exercises ExcelWriter<T>.Export end to end: each test builds records of a small marked class,
 * exports them to bytes, reopens those bytes with EPPlus and reads cell text back. The marked
 * classes set up the cases: order values that differ from declaration order, an unmarked property,
 * a header taken from resources, two marks on one property, orders starting at 0, and 27 columns.
 * Sheet and Row are the shared readers, and Row returns each cell's display text, so an empty cell
 * reads as "". The culture test swaps the thread culture and restores it in finally, so later
 * tests on the same thread keep their culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using OfficeOpenXml;
using Xunit;

namespace ExcelWriter.Tests
{
    // ExcelWriter looks a resource header up with new ResourceManager(typeof(Headers)), which reads
    // the embedded ExcelWriter.Tests.Headers.resources (Headers.resx, Headers.de.resx); no members needed.
    public class Headers { }

    /// <summary>
    /// Orders 1, 2 and 3 sit on Name, City and Age, so the expected columns follow the order
    /// values, not declaration order; Ignored has no mark and must not appear.
    /// </summary>
    public class Person
    {
        [ExportCustom("Age", 3)] public int Age { get; set; }
        [ExportCustom("Name", 1)] public string Name { get; set; }
        public string Ignored { get; set; }
        [ExportCustom("City", 2)] public string City { get; set; }
    }

    public class Localized
    {
        /// <summary>
        /// The header is looked up by this key in the resources of Headers, so its text changes
        /// with the current culture.
        /// </summary>
        [ExportCustom(typeof(Headers), "NameKey", 1)] public string Name { get; set; }
    }

    /// <summary>
    /// With no marked property there is no column at all, even though Note has a value.
    /// </summary>
    public class Unmarked
    {
        public string Note { get; set; }
    }

    // One property feeding two columns.
    public class Twice
    {
        [ExportCustom("Code", 1)] [ExportCustom("Code again", 2)] public string Code { get; set; }
    }

    // Orders start at 0.
    public class ZeroBased
    {
        [ExportCustom("First", 0)] public string First { get; set; }
        [ExportCustom("Second", 1)] public string Second { get; set; }
    }

    // 27 columns, one past Z.
    public class Wide
    {
        /// <summary>
        /// Each value equals its order and its header, so row 1 and row 2 should both read 1
        /// through 27.
        /// </summary>
        [ExportCustom("1", 1)] public int P1 { get; } = 1;
        [ExportCustom("2", 2)] public int P2 { get; } = 2;
        [ExportCustom("3", 3)] public int P3 { get; } = 3;
        [ExportCustom("4", 4)] public int P4 { get; } = 4;
        [ExportCustom("5", 5)] public int P5 { get; } = 5;
        [ExportCustom("6", 6)] public int P6 { get; } = 6;
        [ExportCustom("7", 7)] public int P7 { get; } = 7;
        [ExportCustom("8", 8)] public int P8 { get; } = 8;
        [ExportCustom("9", 9)] public int P9 { get; } = 9;
        [ExportCustom("10", 10)] public int P10 { get; } = 10;
        [ExportCustom("11", 11)] public int P11 { get; } = 11;
        [ExportCustom("12", 12)] public int P12 { get; } = 12;
        [ExportCustom("13", 13)] public int P13 { get; } = 13;
        [ExportCustom("14", 14)] public int P14 { get; } = 14;
        [ExportCustom("15", 15)] public int P15 { get; } = 15;
        [ExportCustom("16", 16)] public int P16 { get; } = 16;
        [ExportCustom("17", 17)] public int P17 { get; } = 17;
        [ExportCustom("18", 18)] public int P18 { get; } = 18;
        [ExportCustom("19", 19)] public int P19 { get; } = 19;
        [ExportCustom("20", 20)] public int P20 { get; } = 20;
        [ExportCustom("21", 21)] public int P21 { get; } = 21;
        [ExportCustom("22", 22)] public int P22 { get; } = 22;
        [ExportCustom("23", 23)] public int P23 { get; } = 23;
        [ExportCustom("24", 24)] public int P24 { get; } = 24;
        [ExportCustom("25", 25)] public int P25 { get; } = 25;
        [ExportCustom("26", 26)] public int P26 { get; } = 26;
        [ExportCustom("27", 27)] public int P27 { get; } = 27;
    }

    public class ExcelWriterTests
    {
        /// <summary>
        /// Opens the exported bytes as a package and picks the sheet by the name the writer gives
        /// it.
        /// </summary>
        static ExcelWorksheet Sheet(byte[] bytes)
        {
            return new ExcelPackage(new MemoryStream(bytes)).Workbook.Worksheets["ExcelWriterSheet"];
        }

        /// <summary>
        /// Reads the text of columns 1 through columns in one row; tests ask for one column past
        /// the last header, so a stray extra column shows up as a non-empty last entry.
        /// </summary>
        static string[] Row(ExcelWorksheet sheet, int row, int columns)
        {
            return Enumerable.Range(1, columns).Select(col => sheet.Cells[row, col].Text).ToArray();
        }

        [Fact]
        public void WritesBoldHeadersByOrderThenOneRowPerRecord()
        {
            var people = new List<Person>
            {
                new Person { Name = "Ann", City = "Oslo", Age = 30, Ignored = "x" },
                new Person { Name = "Bob", City = null, Age = 41 },
            };

            ExcelWorksheet sheet = Sheet(new ExcelWriter<Person>().Export(people));

            // Name, City, Age follows orders 1, 2, 3, and the empty fourth entry shows Ignored was
            // not written.
            Assert.Equal(new[] { "Name", "City", "Age", "" }, Row(sheet, 1, 4));
            Assert.All(Enumerable.Range(1, 3), col => Assert.True(sheet.Cells[1, col].Style.Font.Bold));
            // Only the header row is bold.
            Assert.False(sheet.Cells[2, 1].Style.Font.Bold);
            Assert.Equal(new[] { "Ann", "Oslo", "30", "" }, Row(sheet, 2, 4));
            // Bob's null City is an empty cell.
            Assert.Equal(new[] { "Bob", "", "41", "" }, Row(sheet, 3, 4));
            // An empty A4 shows there is exactly one row per record, two here.
            Assert.Null(sheet.Cells[4, 1].Value);
        }

        [Theory]
        [InlineData("", "Full name")]
        [InlineData("de-DE", "Vollständiger Name")]
        public void TakesHeaderFromResourceTypeUnderCurrentCulture(string culture, string header)
        {
            // Saved so the finally block can put it back.
            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
            // Only CurrentCulture changes here, so the writer must use it when it looks the header
            // up; an empty name gives the invariant culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                ExcelWorksheet sheet = Sheet(new ExcelWriter<Localized>().Export(new[] { new Localized { Name = "Ann" } }));

                Assert.Equal(new[] { header, "Ann" }, new[] { sheet.Cells["A1"].Text, sheet.Cells["A2"].Text });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void EmptyListOrNoMarkedPropertyGivesAnEmptyPlainSheet()
        {
            ExcelWorksheet empty = Sheet(new ExcelWriter<Person>().Export(new List<Person>()));
            ExcelWorksheet unmarked = Sheet(new ExcelWriter<Unmarked>().Export(new[] { new Unmarked { Note = "x" } }));

            // No header row, so nothing is bold (a range "A1:" would be read as the whole sheet).
            Assert.All(new[] { empty, unmarked }, sheet => Assert.Null(sheet.Dimension));
            Assert.All(new[] { empty, unmarked }, sheet => Assert.False(sheet.Cells["A1"].Style.Font.Bold));
        }

        [Fact]
        public void PropertyMarkedTwiceFillsOneColumnPerMark()
        {
            ExcelWorksheet sheet = Sheet(new ExcelWriter<Twice>().Export(new[] { new Twice { Code = "X1" } }));

            Assert.Equal(new[] { "Code", "Code again", "" }, Row(sheet, 1, 3));
            // The same value fills both columns.
            Assert.Equal(new[] { "X1", "X1", "" }, Row(sheet, 2, 3));
        }

        [Fact]
        public void OrderZeroIsAColumnOfItsOwn()
        {
            var rows = new[] { new ZeroBased { First = "a", Second = "b" }, new ZeroBased { First = "c", Second = "d" } };

            ExcelWorksheet sheet = Sheet(new ExcelWriter<ZeroBased>().Export(rows));

            Assert.Equal(new[] { "First", "Second" }, Row(sheet, 1, 2));
            Assert.Equal(new[] { "a", "b" }, Row(sheet, 2, 2));
            Assert.Equal(new[] { "c", "d" }, Row(sheet, 3, 2));
            // Two records, so row 4 stays empty.
            Assert.Null(sheet.Cells[4, 1].Value);
        }

        [Fact]
        public void ColumnsPastZGoOnAtAA()
        {
            ExcelWorksheet sheet = Sheet(new ExcelWriter<Wide>().Export(new[] { new Wide() }));

            string[] numbers = Enumerable.Range(1, 27).Select(n => n.ToString()).ToArray();
            Assert.Equal(numbers, Row(sheet, 1, 27));
            Assert.Equal(numbers, Row(sheet, 2, 27));
            // Column 27 is addressed as AA, one past Z.
            Assert.Equal("27", sheet.Cells["AA2"].Text);
            Assert.True(sheet.Cells["AA1"].Style.Font.Bold);
        }
    }
}
