using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RalmeRa.Tests
{
    /// <summary>
    /// Runs the till's own WinForms code on one STA thread, in a working folder of its own,
    /// against the local jxc database, and answers the modal dialogs it opens.
    /// </summary>
    public static class Till
    {
        public const string Offline = "http://127.0.0.1:9";
        public static readonly List<string> Messages = new List<string>();
        // The test assembly's folder (the test host may run it from another base directory).
        public static readonly string Bin = Path.GetDirectoryName(typeof(Till).Assembly.Location);
        // The MySQL host (line 3 of Configure.txt); TILL_DB may name another local instance.
        public static readonly string Db = Environment.GetEnvironmentVariable("TILL_DB") ?? "127.0.0.1";

        /// <summary>A fresh working folder holding the settings files the till reads.</summary>
        public static void Folder(string url = Offline)
        {
            string dir = Path.Combine(Bin, "work");
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            // The till leaves some settings readers open; let their finalizers close them.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            foreach (string f in new[] { "platform.dat", "providers.dat", "passport.dat", "lpt1" })
                File.Delete(f);
            File.WriteAllText("Configure.txt", url + "\n/dev/null-led\n" + Db + "\n");
            File.WriteAllText("EmpNo.dat", "admin\n");
            Messages.Clear();
        }

        public static void Sql(string sql, params object[] args)
        {
            Scalar(sql, args);
        }

        public static string Scalar(string sql, params object[] args)
        {
            using (var con = new MySqlConnection("Database=jxc;Data Source=" + Db + ";User Id=jxcuser;Password=YOUR_DB_PASSWORD;Charset=utf8"))
            {
                con.Open();
                var cmd = new MySqlCommand(sql, con);
                for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@" + i, args[i]);
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Runs the action on an STA thread; each modal form that opens meanwhile is handed to
        /// answer (a MessageBoxEx is recorded in Messages and closed).
        /// </summary>
        public static void Run(Action action, Action<Form> answer = null)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                var seen = new HashSet<Form>();
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.Visible || !f.Modal || !seen.Add(f)) continue;
                        if (f is MessageBoxEx)
                        {
                            Messages.Add(f.Controls["label_msg"].Text);
                            f.Close();
                        }
                        else if (answer != null) answer(f);
                    }
                };
                timer.Start();
                try { action(); }
                catch (Exception ex) { error = ex; }
                timer.Stop();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw new Exception("till code failed", error);
        }

        /// <summary>
        /// Opens Main as Login does after an offline login of cashier "001" (call inside Run);
        /// Main_Load runs to its end.
        /// </summary>
        public static Main OpenMain()
        {
            Main.EMP_NO = "admin";
            Main.WORK_NO = "001";
            Main.CASHIER_NAME = "张三";
            var main = new Main();
            main.Owner = new Login();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>Types the digits of a code into Main as a scanner does, then the key.</summary>
        public static void Type(Main main, string digits, Keys key = Keys.Return)
        {
            foreach (char c in digits)
                Call(main, "Main_KeyPress", main, new KeyPressEventArgs(c));
            Call(main, "Main_KeyDown", main, new KeyEventArgs(key));
        }

        public static DataGridView Grid(Main main)
        {
            return Get<DataGridView>(main, "dataGridView_goods");
        }

        public static object Call(object target, string method, params object[] args)
        {
            // Private methods of a base form are found on that base type.
            MethodInfo m = null;
            for (var type = target as Type ?? target.GetType(); m == null; type = type.BaseType)
                m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            try { return m.Invoke(target is Type ? null : target, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        public static T Get<T>(object target, string name)
        {
            var type = target.GetType();
            var f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return (T)f.GetValue(target);
        }
    }
}
