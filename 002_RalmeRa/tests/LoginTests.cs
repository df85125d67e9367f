/*
 * Offline checks of the login form. An empty work number must be refused with exactly one message,
 * and loading the form must not throw when EmpNo.dat is missing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace RalmeRa.Tests
{
    public class LoginTests
    {
        [Fact]
        public void EmptyWorkNumberIsRefused()
        {
            Till.Folder();
            Till.Run(() =>
            {
                var login = new Login();
                Till.Get<TextBox>(login, "textBox_workno").Text = "";
                Till.Get<TextBox>(login, "textBox_psw").Text = "123456";
                Till.Call(login, "Do_login", false);
            });
            Assert.Equal(new[] { "工号不能为空！" }, Till.Messages);
        }

        [Fact]
        public void FirstStartWithoutEmpNoFileStillLoadsTheForm()
        {
            Till.Folder();
            // File.Delete does not throw when the file is absent, so the test holds whether or not
            // Till.Folder created it.
            File.Delete("EmpNo.dat");
            Till.Run(() =>
            {
                var login = new Login();
                Till.Call(login, "Login_Load", login, EventArgs.Empty);
            });
        }
    }
}
