/*
 * Signs a cashier into the POS, either through BackInterface when the constructor found the
 * network reachable or against the local database otherwise, then opens Main and hides itself. On
 * load it rotates the welnoza update files, starts Main's update thread, reads shop and base
 * setup, and loads EMP_NO from EmpNo.dat; once shown it tries an automatic login from
 * passport.dat. Both login paths resolve provider, warehouse and user ids, look for a shift log to
 * take the reserve amount from or ask for one through the Reserve dialog, and copy the results
 * into Main's static fields before creating Main. Closing the form can save EmpNo.dat and
 * passport.dat, then ends the process.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace RalmeRa
{
    public partial class Login : Form
    {
        /// <summary>
        /// Reserve amount kept as text; it stays "0.00" unless a shift log supplies one, and
        /// double.Parse turns it into Main.RESERVE, so it must always hold a number.
        /// </summary>
        public static string RESERVE_VALUE = "0.00";
        /// <summary>
        /// The ids are static strings starting at "0"; Login_FormClosed saves the credential files
        /// only when PROVIDER_ID is no longer "0".
        /// </summary>
        public static string PROVIDER_ID = "0";
        public static string WAREHOUSE_ID = "0";
        public static string USER_ID = "0";
        /// <summary>
        /// Only the online branch of Do_login assigns this, from GetShiftLogOAId; the offline
        /// branch passes on whatever value it already holds.
        /// </summary>
        public static int CASHIER_LOG_ID = 0;

        /// <summary>
        /// Set once in the constructor, so every attempt made with this form takes the same branch
        /// of Do_login.
        /// </summary>
        private bool IS_NET_CONNECTED = true;
        /// <summary>
        /// Login_Load clears this when base setup field 3 is "0"; when false, both branches skip
        /// the shift-log lookup and the Reserve dialog.
        /// </summary>
        private bool bUseReserve = true;
        /// <summary>
        /// Filled only from the first line of EmpNo.dat; it is passed to both login lookups and
        /// written back on close.
        /// </summary>
        private string EMP_NO = "";

        public Login()
        {
            InitializeComponent();
            BackInterface backInterface = new BackInterface();
            // The connection test runs once, before Load; there is no later retry.
            IS_NET_CONNECTED = backInterface.TestWebConnection();
        }

        private void Get_info()
        {
            // With no file, or an empty one (ReadLine returns null), EMP_NO keeps its empty-string
            // value.
            if (!File.Exists("EmpNo.dat")) return;
            FileStream aFile = new FileStream("EmpNo.dat", FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(aFile);
            string tmp = sr.ReadLine();
            if (tmp != null)
            {
                EMP_NO = tmp;
            }
            sr.Close();
        }

        /// <summary>
        /// Called from Login_Shown, after Login_Load has filled EMP_NO; it logs in only when
        /// passport.dat supplies both a work number and a password.
        /// </summary>
        private void Auto_login()
        {
            try
            {
                // A missing or unreadable passport.dat throws here; the catch logs the message and
                // no login is attempted.
                FileStream aFile = new FileStream("passport.dat", FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(aFile);
                string tmp = sr.ReadLine();
                if (tmp != null)
                {
                    textBox_workno.Text = tmp;
                }
                else
                {
                    sr.Close();
                    return;
                }
                tmp = sr.ReadLine();
                if (tmp != null)
                {
                    textBox_psw.Text = tmp;
                }
                else
                {
                    sr.Close();
                    return;
                }
                sr.Close();
            }
            catch (Exception e)
            {
                Log.Write(e.Message);
                return;
            }
            // Reached only when both lines were read; true is passed on to the Reserve dialog to
            // mark the attempt as automatic.
            Do_login(true);
        }

        private void Do_login(bool bAuto = false)
        {
            string work_no = textBox_workno.Text;
            string passwd = textBox_psw.Text;

            int cashier_id = 0;
            string employee_name = "";
            string cashier_name = "";
            bool ret;

            // Only an exactly empty string is refused; a value of spaces passes on to the lookups.
            if (work_no.Equals(""))
            {
                MessageBoxEx frm = new MessageBoxEx("工号不能为空！", "提示");
                frm.Owner = this;
                frm.ShowDialog();
                return;
            }

            if (passwd.Equals(""))
            {
                MessageBoxEx frm = new MessageBoxEx("密码不能为空！", "提示");
                frm.Owner = this;
                frm.ShowDialog();
                return;
            }

            Mysql.MysqlDatabase md = new Mysql.MysqlDatabase(this);

            // The hash feeds only the offline lookup; the online call receives the typed password.
            MD5 md5Hash = MD5.Create();
            string hash = Tools.GetMd5Hash(md5Hash, passwd);

            if (IS_NET_CONNECTED)
            {
                int user_id = 0;
                // provider_id is an out argument, so this starting value is always replaced by
                // BackInterface.Login.
                int provider_id = int.Parse(PROVIDER_ID);
                int warehouse_id = 0;
                string pOAType = "";
                string pName = "";
                bool bFirst = false;
                BackInterface backInterface = new BackInterface();
                SimpleReturn sr = backInterface.Login(work_no, passwd, EMP_NO, out user_id, out provider_id, out warehouse_id, out pName, out bFirst);
                // A non-zero provider id counts as success; otherwise the message carried by the
                // returned SimpleReturn is shown.
                if (provider_id != 0)
                {
                    if (bUseReserve)
                    {
                        PROVIDER_ID = provider_id.ToString();
                        WAREHOUSE_ID = warehouse_id.ToString();
                        USER_ID = user_id.ToString();
                        bool bOpenReserve = true;
                        string mac_addr = Tools.GetMacAddress();
                        string shiftid;
                        // Today's shift is tried first, then the last shift; when both yield an id
                        // other than "" or "0", the last-shift values win. Example: today gives
                        // "12", last gives "15", so CASHIER_LOG_ID and RESERVE_VALUE come from
                        // shift 15.
                        if (md.GetTodayCashierShiftLog(PROVIDER_ID.ToString(), WAREHOUSE_ID.ToString(), USER_ID.ToString(), mac_addr, out shiftid))
                        {
                            if (shiftid != "" && shiftid != "0")
                            {
                                CASHIER_LOG_ID = int.Parse(md.GetShiftLogOAId(shiftid));
                                RESERVE_VALUE = md.GetStandbyAmount(shiftid);
                                bOpenReserve = false;
                            }
                        }
                        if (md.GetLastCashierShiftLog(PROVIDER_ID.ToString(), WAREHOUSE_ID.ToString(), USER_ID.ToString(), mac_addr, out shiftid))
                        {
                            if (shiftid != "" && shiftid != "0")
                            {
                                CASHIER_LOG_ID = int.Parse(md.GetShiftLogOAId(shiftid));
                                RESERVE_VALUE = md.GetStandbyAmount(shiftid);
                                bOpenReserve = false;
                            }
                        }
                        // No usable shift was found: the Reserve dialog must close with OK,
                        // otherwise the login stops and this form stays open.
                        if (bOpenReserve)
                        {
                            Form frm1 = new Reserve(bAuto);
                            frm1.Owner = this;
                            if (frm1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                            {
                                return;
                            }
                        }
                    }
                    Main.EMP_NO = EMP_NO;
                    Main.WORK_NO = work_no;
                    Main.USER_ID = user_id;
                    Main.PROVIDER_ID = provider_id;
                    Main.WAREHOUSE_ID = warehouse_id;
                    Main.RESERVE = double.Parse(RESERVE_VALUE);
                    Main.CASHIER_LOG_ID = CASHIER_LOG_ID;
                    // The boolean result does not gate the login; the cashier id and name outputs
                    // go straight into Main.
                    ret = md.GetLoginUserByWorkNo(work_no, out cashier_id, out employee_name, out cashier_name);

                    Main.CASHIER_ID = cashier_id;
                    Main.CASHIER_NAME = cashier_name;
                    Form frm = new Main();
                    frm.Owner = this;
                    frm.Show();
                    // The form is hidden, not closed, because closing runs Login_FormClosed, which
                    // exits the process.
                    this.Hide();
                    notifyIcon_login.Visible = false;
                }
                else
                {
                    MessageBoxEx frm = new MessageBoxEx(sr.Message, "提示");
                    frm.Owner = this;
                    frm.ShowDialog();
                    return;
                }

            }
            else
            {
                // The offline lookup takes EMP_NO, the work number and the password hash.
                ret = md.GetLoginUserByWorkNo(EMP_NO, work_no, hash, out cashier_id, out cashier_name);
                if (ret)
                {
                    try
                    {
                        // platform.dat holds provider, warehouse and user ids, one per line; a
                        // missing line keeps the current value, and a missing file is logged while
                        // the login goes on with those values.
                        FileStream aFile = new FileStream("platform.dat", FileMode.Open, FileAccess.Read);
                        StreamReader sr = new StreamReader(aFile);
                        string tmp = sr.ReadLine();
                        if (tmp != null)
                        {
                            PROVIDER_ID = tmp;
                        }
                        tmp = sr.ReadLine();
                        if (tmp != null)
                        {
                            WAREHOUSE_ID = tmp;
                        }
                        tmp = sr.ReadLine();
                        if (tmp != null)
                        {
                            USER_ID = tmp;
                        }
                        sr.Close();
                    }
                    catch (Exception ex)
                    {
                        Log.Write(ex.Message);
                    }
                    // After the lookups this holds the id returned by the last-shift call, or
                    // stays "" when bUseReserve is false.
                    string tmpShiftId = "";
                    if (bUseReserve)
                    {
                        bool bOpenReserve = true;
                        string user_id = USER_ID.ToString();
                        string mac_addr = Tools.GetMacAddress();
                        if (md.GetTodayCashierShiftLog(PROVIDER_ID.ToString(), WAREHOUSE_ID.ToString(), user_id, mac_addr, out tmpShiftId))
                        {
                            if (tmpShiftId != "" && tmpShiftId != "0")
                            {
                                RESERVE_VALUE = md.GetStandbyAmount(tmpShiftId);
                                bOpenReserve = false;
                            }

                        }
                        if (md.GetLastCashierShiftLog(PROVIDER_ID.ToString(), WAREHOUSE_ID.ToString(), user_id, mac_addr, out tmpShiftId))
                        {
                            if (tmpShiftId != "" && tmpShiftId != "0")
                            {
                                RESERVE_VALUE = md.GetStandbyAmount(tmpShiftId);
                                bOpenReserve = false;
                            }
                        }
                        if (bOpenReserve)
                        {
                            Form frm1 = new Reserve(bAuto);
                            frm1.Owner = this;
                            if (frm1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                            {
                                return;
                            }
                        }
                    }
                    Main.EMP_NO = EMP_NO;
                    Main.WORK_NO = work_no;
                    Main.CASHIER_ID = cashier_id;
                    Main.CASHIER_NAME = cashier_name;
                    // int.Parse throws if platform.dat supplied a line that is not a whole number.
                    Main.USER_ID = int.Parse(USER_ID);
                    Main.PROVIDER_ID = int.Parse(PROVIDER_ID);
                    Main.WAREHOUSE_ID = int.Parse(WAREHOUSE_ID);
                    Main.RESERVE = double.Parse(RESERVE_VALUE);
                    Main.CASHIER_LOG_ID = CASHIER_LOG_ID;
                    // Only a real shift id is copied; "" or "0" leaves Main.LOCAL_CASHIER_LOG_ID
                    // untouched.
                    if (tmpShiftId != "" && tmpShiftId != "0")
                    {
                        Main.LOCAL_CASHIER_LOG_ID = int.Parse(tmpShiftId);
                    }
                    Form frm = new Main();
                    frm.Owner = this;
                    frm.Show();
                    this.Hide();
                    notifyIcon_login.Visible = false;
                }
                else
                {
                    MessageBoxEx frm = new MessageBoxEx("用户名或密码错误！", "提示");
                    frm.Owner = this;
                    frm.ShowDialog();
                    return;
                }
            }
        }

        private void Button_sure_Click(object sender, EventArgs e)
        {
            Do_login();
        }

        private void Button_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Login_Load(object sender, EventArgs e)
        {
            // Deletes a leftover welnoza.exe.old.del, then renames welnoza.exe.old to that name,
            // so each old file is removed one start later.
            if (File.Exists(Application.StartupPath + "\\welnoza.exe.old.del")) File.Delete(Application.StartupPath + "\\welnoza.exe.old.del");
            if (File.Exists(Application.StartupPath + "\\welnoza.exe.old"))
            {
                File.Move(Application.StartupPath + "\\welnoza.exe.old", Application.StartupPath + "\\welnoza.exe.old.del");
            }
            Main.tUpdateThread = new System.Threading.Thread(Main.UpdateThread);
            // A background thread does not keep the process alive once the forms close.
            Main.tUpdateThread.IsBackground = true;
            Main.tUpdateThread.Start();
            Mysql.MysqlDatabase md = new Mysql.MysqlDatabase(this);
            string[] value;
            bool ret = md.GetShopSetup(out value);
            if (ret)
            {
                // Field 1 of the shop setup is appended to the window title.
                this.Text = "登录云帆收银POS系统—" + value[1];
            }
            string[] mValue;
            ret = md.GetBaseSetup(out mValue);
            if (ret)
            {
                // Field 3 of the base setup equal to "0" turns off the reserve step for every
                // later login.
                if (mValue[3] == "0")
                {
                    bUseReserve = false;
                }
            }
            label_version.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Runs during Load, so EMP_NO is set before Shown starts Auto_login.
            Get_info();
        }

        private void Login_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Enter pressed inside either text box also reaches this handler
            // and starts a login.
            if (e.KeyCode == Keys.Enter)
            {
                Do_login();
            }
        }

        private void Button_modify_pwd_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Double-clicking the tray icon toggles between minimized and normal; Show is called first
        /// to bring back a hidden form.
        /// </summary>
        private void NotifyIcon_login_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                base.Show();
                WindowState = FormWindowState.Normal;
            }
            else
            {
                WindowState = FormWindowState.Minimized;
            }
        }

        private void ToolStripMenuItem_exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Login_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves only after PROVIDER_ID has left "0"; both files are written inside one try, so
            // a failure is logged and the exit still happens.
            if(PROVIDER_ID!="0")
            {
                try
                {
                    if(!File.Exists("EmpNo.dat"))
                    {
                        File.Create("EmpNo.dat").Close();
                    }
                    FileStream aFile = new FileStream("EmpNo.dat", FileMode.Open, FileAccess.Write);
                    StreamWriter sw = new StreamWriter(aFile);
                    sw.WriteLine(EMP_NO);
                    sw.Close();
                    string work_no = textBox_workno.Text;
                    string passwd = textBox_psw.Text;

                    if (!File.Exists("passport.dat"))
                    {
                        File.Create("passport.dat").Close();
                    }
                    aFile = new FileStream("passport.dat", FileMode.Open, FileAccess.Write);
                    sw = new StreamWriter(aFile);
                    // Two lines, in the order Auto_login reads them back on the next start.
                    sw.WriteLine(work_no);
                    sw.WriteLine(passwd);
                    sw.Close();
                }
                catch(Exception ex)
                {
                    Log.Write(ex.Message);
                }
            }            
            // Exit(0) ends the whole process, including Main and the update thread, whatever
            // closed this form.
            System.Environment.Exit(0);
        }

        public void WorkNoFocus()
        {
            // Public so other code can move focus back to the work-number box.
            textBox_workno.Focus();
        }

        private void Login_Shown(object sender, EventArgs e)
        {
            // Shown fires after Load and the first display, so the automatic login and any dialogs
            // it raises have a visible owner.
            Auto_login();
        }
    }
}
