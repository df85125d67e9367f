/*
 * Offers an update found by the back end. On load it sends the version read from conf.config and
 * fills the labels from the returned VersionInfo; OK downloads the file into the working directory
 * and swaps it in. versionInfo is shared by the two handlers, and OK is disabled when the lookup
 * fails, because the click handler reads versionInfo without a null check.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace RalmeRa
{
    public partial class AutoUpdate : Form
    {
        private VersionInfo versionInfo = null;

        public AutoUpdate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 读取配置文件（appSettings格式）中键sKey的值，没有该键时返回空串。
        /// </summary>
        public static string GetConfigValue(string sFile, string sKey)
        {
            XmlDocument doc = new XmlDocument();
            // A missing or malformed file throws here; when several add elements share the key,
            // the first one wins.
            doc.Load(sFile);
            foreach (XmlElement add in doc.SelectNodes("/configuration/appSettings/add"))
            {
                if (add.GetAttribute("key") == sKey)
                {
                    return add.GetAttribute("value");
                }
            }
            return "";
        }

        //显示后台提供的新版本
        private void AutoUpdate_Load(object sender, EventArgs e)
        {
            BackInterface back = new BackInterface();
            if (!back.UpdateGet(GetConfigValue("conf.config", "Version"), 1, out versionInfo) || versionInfo == null)
            {
                button_OK.Enabled = false;
                return;
            }
            label_version.Text = "新版本：" + versionInfo.VersionNumber;
            label_title.Text = versionInfo.VersionTitle;
            textBox_content.Text = versionInfo.VersionContent;
        }

        //下载新版本到收银台的工作目录；被替换的文件改名为.old留存（下次启动时由登录窗口清理）
        private void Button_OK_Click(object sender, EventArgs e)
        {
            // The target name is the last segment of the URL path, so a path /dl/pos.exe gives
            // pos.exe, resolved against the current directory.
            string sFile = Path.GetFileName(new Uri(versionInfo.VersionUrl).LocalPath);
            WebClient client = new WebClient();
            try
            {
                // Downloading to .new first leaves the existing file untouched if the download
                // throws.
                client.DownloadFile(versionInfo.VersionUrl, sFile + ".new");
                if (File.Exists(sFile))
                {
                    // File.Move fails when the target exists, so any earlier .old is removed
                    // first.
                    File.Delete(sFile + ".old");
                    File.Move(sFile, sFile + ".old");
                }
                File.Move(sFile + ".new", sFile);
            }
            catch (Exception ex)
            {
                Log.Write("下载更新失败", ex.Message);
                MessageBoxEx msgErr = new MessageBoxEx("下载更新失败：" + ex.Message, "提示");
                msgErr.Owner = this;
                msgErr.ShowDialog();
                // Returning here skips the success message, and finally still disposes the client.
                return;
            }
            finally
            {
                client.Dispose();
            }
            MessageBoxEx msg = new MessageBoxEx("更新完成，请重新启动收银系统！", "提示");
            msg.Owner = this;
            msg.ShowDialog();
            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void Button_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
