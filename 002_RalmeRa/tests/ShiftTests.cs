/*
 * Drives the cashier's shift through the till's own forms: logging in through Login with no
 * network, entering standby cash in Reserve, handing over with Escape and Succession, and using
 * the tray icon and its menu. Tests prepare the cashier and shift rows with Cashier or direct SQL,
 * run the forms inside Till.Run and answer each modal form in its callback. Main's static fields
 * carry the shift id and standby cash between logins, so a test clears them to stand for a
 * restart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace RalmeRa.Tests
{
    /// <summary>Offline login, the shift opened with standby cash (Reserve), the hand-over (Succession), the tray.</summary>
    public class ShiftTests
    {
        /// <summary>
        /// Removing every shift row makes the next login find no open shift, so it asks for standby
        /// cash.
        /// </summary>
        static void Cashier()
        {
            Till.Folder();
            Till.Sql("delete from cashier where emp_no='admin' and work_no='001'");
            Till.Sql("insert into cashier (emp_no, work_no, psw, name) values ('admin', '001', md5('123456'), '张三')");
            Till.Sql("delete from cashier_shift_log");
            Login.PROVIDER_ID = Login.WAREHOUSE_ID = Login.USER_ID = "0";   // 离线且没有platform.dat
        }

        /// <summary>Logs in through Login as the cashier does; gives the new Main's cashier label, or null.</summary>
        static string LogIn(string psw)
        {
            // Cleared first, so a null afterwards shows that the login opened no Main.
            Main.main = null;
            var login = new Login();
            // Login_Load is called by hand because the form is never shown.
            Till.Call(login, "Login_Load", login, EventArgs.Empty);   // 读EmpNo.dat和base_setup
            Till.Get<TextBox>(login, "textBox_workno").Text = "001";
            Till.Get<TextBox>(login, "textBox_psw").Text = psw;
            Till.Call(login, "Do_login", false);
            return Main.main == null ? null : Till.Get<Label>(Main.main, "label_cashier").Text;
        }

        /// <summary>
        /// Types each amount into Reserve and presses OK, then cancels it if still open. Posted, because
        /// Till.Run's timer does not tick again inside its own handler, where OK's messages would wait.
        /// </summary>
        static void Reserve(Form form, params string[] amounts)
        {
            // BeginInvoke posts the work to the message queue, so it runs after the tick handler
            // returns and OK's own messages get processed.
            form.BeginInvoke(new Action(() =>
            {
                // Amounts are tried in order. For "" then "100", the empty one is refused with a
                // message and the form stays open, then 100 closes it.
                foreach (string amount in amounts)
                {
                    ((TextBox)form.Controls["textBox_reserve"]).Text = amount;
                    Till.Call(form, "Button_OK_Click", form, EventArgs.Empty);
                }
                // A form still open after the last amount is cancelled, so Run's action can
                // finish.
                if (form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel;
            }));
        }

        [Fact]
        public void FirstLoginOpensShiftWithStandbyCashAndNextLoginKeepsIt()
        {
            Cashier();
            var asked = new List<string>();
            string first = null, second = null;
            int firstId = 0;
            // The shift id is read inside Run, right after the login.
            Till.Run(() => { first = LogIn("123456"); firstId = Main.LOCAL_CASHIER_LOG_ID; },
                f => { asked.Add(f.Name); Reserve(f, "", "100"); });
            Assert.Equal("001-张三", first);
            Assert.Equal(new[] { "Reserve" }, asked);
            // Only the empty amount produced a message.
            Assert.Equal(new[] { "备用金不能为空！" }, Till.Messages);
            // One shift row with standby 100.00 and status 1, and its id is the one Main holds.
            Assert.Equal("1|100.00|1", Till.Scalar("select concat(count(*), '|', max(standby_amount), '|', max(status)) from cashier_shift_log"));
            Assert.Equal(Till.Scalar("select id from cashier_shift_log"), firstId.ToString());
            Assert.Equal(100.0, Main.RESERVE);

            // 重新启动后登录：本班未交班，不再询问备用金
            Main.LOCAL_CASHIER_LOG_ID = 0;
            // With both cleared, the second login must find the open shift in the log.
            Main.RESERVE = 0;
            Till.Run(() => second = LogIn("123456"), f => { asked.Add(f.Name); f.DialogResult = DialogResult.Cancel; });
            Assert.Equal("001-张三", second);
            // The only entry is still the first Reserve, so the open shift was reused without
            // asking, and its id and the 100 were restored.
            Assert.Single(asked);
            Assert.Equal(firstId, Main.LOCAL_CASHIER_LOG_ID);
            Assert.Equal(100.0, Main.RESERVE);
        }

        [Fact]
        public void ReserveRefusesNonNumericAmountAndCancelAbortsLogin()
        {
            Cashier();
            string label = "-";
            // "abc" is refused, and the still-open form is then cancelled, which ends the login
            // without a Main.
            Till.Run(() => label = LogIn("123456"), f => Reserve(f, "abc"));
            Assert.Null(label);
            Assert.Equal(new[] { "备用金必须是数字！" }, Till.Messages);
            Assert.Equal("0", Till.Scalar("select count(*) from cashier_shift_log"));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            Cashier();
            string label = "-";
            // No answer callback is given, because only the message box opens and Run records and
            // closes it.
            Till.Run(() => label = LogIn("654321"));
            Assert.Null(label);
            Assert.Equal(new[] { "用户名或密码错误！" }, Till.Messages);
        }

        [Fact]
        public void EscapeHandsOverShiftWithTotalsAndShowsLoginAgain()
        {
            Till.Folder();
            Till.Sql("delete from cashier_shift_log");
            // Creates one open shift with standby 100; two orders and a top-up of 50 are tied to
            // it below.
            Till.Sql("insert into cashier_shift_log (standby_amount, begin_time, status) values (100, now(), 1)");
            int id = int.Parse(Till.Scalar("select max(id) from cashier_shift_log"));
            Till.Sql("insert into sell_order (sell_actual_amount, rmb_price, local_shift_log_id) values (30, 30, @0)", id);
            // This order's 20 is paid as card 5, wx 7 and alipay 8, with 2 returned.
            Till.Sql("insert into sell_order (sell_actual_amount, card_price, wx_price, alipay_price, return_money, local_shift_log_id) values (20, 5, 7, 8, 2, @0)", id);
            Till.Sql("insert into member_balance_log (type, amount, pay_method, local_shift_log_id) values (1, 50, 3, @0)", id);
            Main.PROVIDER_ID = Main.CASHIER_LOG_ID = 0;
            Main.LOCAL_CASHIER_LOG_ID = id;
            Main.RESERVE = 100;
            var shown = new List<string>();
            Main main = null;
            bool openAfterCancel = false, loginShown = false;
            Till.Run(() =>
            {
                main = Till.OpenMain();
                // This is the Login that OpenMain set as owner, which should be shown again after
                // the hand-over.
                var login = main.Owner;
                Till.Type(main, "", Keys.Escape);          // 取消：留在主界面
                openAfterCancel = !main.IsDisposed;
                Till.Type(main, "", Keys.Escape);          // 确定交班
                loginShown = login.Visible;
            }, f =>
            {
                // The first Succession is cancelled; the second has its labels read and OK
                // pressed.
                if (shown.Count == 0) { shown.Add("cancel"); f.DialogResult = DialogResult.Cancel; return; }
                foreach (string l in new[] { "label_order_count", "label_sell_amount", "label_cash", "label_card", "label_wx", "label_alipay", "label_return", "label_member_charge", "label_reserve" })
                    shown.Add(f.Controls[l].Text);
                Till.Call(f, "Button_OK_Click", f, EventArgs.Empty);
            });
            Assert.Empty(Till.Messages);
            Assert.True(openAfterCancel);
            // Two orders add up to 30 + 20 = 50. Cash is 80, the 30 cash order plus the 50 top-up,
            // and the card, wx, alipay and return figures are the second order's parts.
            Assert.Equal(new[] { "cancel", "2", "50.00", "80.00", "5.00", "7.00", "8.00", "2.00", "50.00", "100.00" }, shown);
            Assert.True(main.IsDisposed);
            Assert.True(loginShown);
            // The row is closed with status 2, the same totals and an end time.
            Assert.Equal("2|50.00|80.00|5.00|7.00|8.00|2.00|1", Till.Scalar("select concat_ws('|', status, total_amount, rmb_amount, card_amount, wx_amount, alipay_amount, return_amount, end_time is not null) from cashier_shift_log where id=@0", id));
        }

        [Fact]
        public void TrayHidesRestoresAndItsMenuOpensBackOfficeAndLeaves()
        {
            Till.Folder();
            // The script stands in for the browser and writes its arguments, one per line, to
            // browser.args.
            string browser = Path.GetFullPath("browser.sh"), args = Path.GetFullPath("browser.args");
            // Deleted first, so the poll below sees only this run's file.
            File.Delete(args);
            File.WriteAllText(browser, "#!/bin/sh\nprintf '%s\\n' \"$@\" > '" + args + "'\n");
            Process.Start("chmod", "+x " + browser).WaitForExit();
            // Mono keeps HKCR machine-wide: the command (or the first missing key) is put back at the end.
            string command = @"http\shell\open\command";
            // created is the first of these keys that is missing, or null when all of them exist.
            string created = new[] { "http", @"http\shell", @"http\shell\open", command }.FirstOrDefault(k => { using (var o = Registry.ClassesRoot.OpenSubKey(k)) return o == null; });
            object before = null;
            // When the command key exists, its default value is kept so it can be restored.
            if (created == null) using (var old = Registry.ClassesRoot.OpenSubKey(command)) before = old.GetValue("");
            try
            {
                // CreateSubKey makes any missing keys and points the open command at the script.
                using (var key = Registry.ClassesRoot.CreateSubKey(command))
                    key.SetValue("", browser + " -- \"%1\"");
                var seen = new List<string>();
                bool hidden = false, iconShown = false, restored = false, open = false;
                Till.Run(() =>
                {
                    var main = Till.OpenMain();
                    var icon = Till.Get<NotifyIcon>(main, "notifyIcon_logo");
                    // Main starts hidden, with the tray icon shown.
                    hidden = !main.Visible;
                    iconShown = icon.Visible;
                    Till.Call(main, "NotifyIcon_logo_MouseDoubleClick", icon, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                    restored = main.Visible;   // 没有窗口管理器时Mono不执行最大化，图标隐藏依赖它（Main_Resize），此处不查
                    var menu = Till.Get<ContextMenuStrip>(main, "contextMenuStrip_main");
                    // Back office opens the browser through the http command. Exit raises
                    // Succession, which is cancelled, so Main stays open.
                    menu.Items["toolStripMenuItem_background"].PerformClick();
                    menu.Items["toolStripMenuItem_exit"].PerformClick();
                    open = !main.IsDisposed;
                }, f => { seen.Add(f.Name); f.DialogResult = DialogResult.Cancel; });
                Assert.Equal(new[] { true, true, true, true }, new[] { hidden, iconShown, restored, open });
                Assert.Equal(new[] { "Succession" }, seen);
                // The script runs in its own process, so its file is awaited for up to about 5 s.
                for (int i = 0; i < 50 && !File.Exists(args); i++) Thread.Sleep(100);
                Assert.StartsWith("https://office.example/index.php?m=&c=public&a=check_login&login_type=1&user_id=", File.ReadAllText(args));
            }
            finally
            {
                // Deletes the tree this test created, or else restores or removes the default
                // value.
                if (created != null) Registry.ClassesRoot.DeleteSubKeyTree(created);
                else using (var key = Registry.ClassesRoot.OpenSubKey(command, true)) { if (before == null) key.DeleteValue("", false); else key.SetValue("", before); }
            }
        }
    }
}
