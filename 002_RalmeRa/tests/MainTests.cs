/*
 * Opens Main in the set-up Till.Folder makes and checks two things: the cashier label joins work
 * number and name with a dash, and no message appears.
 */
using Xunit;

namespace RalmeRa.Tests
{
    public class MainTests
    {
        [Fact]
        public void MainWindowLoadsOffline()
        {
            Till.Folder();
            string text = null;
            Till.Run(() =>
            {
                var main = Till.OpenMain();
                text = Till.Get<System.Windows.Forms.Label>(main, "label_cashier").Text;
            });
            Assert.Equal("001-张三", text);
            Assert.Empty(Till.Messages);
        }
    }
}
