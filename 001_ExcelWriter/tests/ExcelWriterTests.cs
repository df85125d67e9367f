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

    public class Person
    {
        [ExportCustom("Age", 3)] public int Age { get; set; }
        [ExportCustom("Name", 1)] public string Name { get; set; }
        public string Ignored { get; set; }
        [ExportCustom("City", 2)] public string City { get; set; }
    }

    public class Localized
    {
        [ExportCustom(typeof(Headers), "NameKey", 1)] public string Name { get; set; }
    }

    public class ExcelWriterTests
    {
        static ExcelWorksheet Sheet(byte[] bytes)
        {
            return new ExcelPackage(new MemoryStream(bytes)).Workbook.Worksheets["ExcelWriterSheet"];
        }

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

            Assert.Equal(new[] { "Name", "City", "Age", "" }, Row(sheet, 1, 4));
            Assert.All(Enumerable.Range(1, 3), col => Assert.True(sheet.Cells[1, col].Style.Font.Bold));
            Assert.False(sheet.Cells[2, 1].Style.Font.Bold);
            Assert.Equal(new[] { "Ann", "Oslo", "30", "" }, Row(sheet, 2, 4));
            // Bob's null City is an empty cell.
            Assert.Equal(new[] { "Bob", "", "41", "" }, Row(sheet, 3, 4));
            Assert.Null(sheet.Cells[4, 1].Value);
        }

        [Theory]
        [InlineData("", "Full name")]
        [InlineData("de-DE", "Vollständiger Name")]
        public void TakesHeaderFromResourceTypeUnderCurrentCulture(string culture, string header)
        {
            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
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
    }
}
