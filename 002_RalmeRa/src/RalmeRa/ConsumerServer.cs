/*
 * Runs an HTTP endpoint for consumer devices. The port is read from port.dat and the endpoint
 * listens under /hxz/v1/ on the local IP. Each request's Device-ID and ICCID headers, body and
 * last path segment go to Consumer.ProcessContent, whose reply string is sent back as
 * GB2312-encoded JSON. Every request is logged to MySQL, and also to the back interface when a
 * connection test passes; a consumer log row is added for transactions. Start must set B_RUN
 * before DoListen runs, and Close only clears that flag, which the loop checks between requests.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace RalmeRa
{
    class ConsumerServer
    {
        /// <summary>
        /// Run flag: set by Start, cleared by Close or by a failed listener start; DoListen keeps
        /// serving while it is true.
        /// </summary>
        public bool B_RUN = false;
        /// <summary>
        /// Resolved once, when the object is constructed.
        /// </summary>
        public string sIP = Tools.GetIPAddress();
        /// <summary>
        /// Default port, kept when port.dat is missing, unreadable or has an empty first line.
        /// </summary>
        public string sPort = "8070";

        public void Start()
        {
            try
            {
                // A relative path, so the file is looked up in the process's current working
                // directory.
                FileStream fs = new FileStream("port.dat", FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs);
                string s = sr.ReadLine();
                // ReadLine returns null on an empty file, which this check also covers.
                if (!string.IsNullOrEmpty(s))
                    this.sPort = s;
                fs.Close();
            }
            catch (Exception e)
            {
                // A failed read is only logged; Start still sets B_RUN, so listening goes ahead on
                // the default port.
                Log.Write(e.Message);
            }
            B_RUN = true;
        }

        public void DoListen()
        {
            using (HttpListener listener = new HttpListener())
            {
                try
                {
                    listener.AuthenticationSchemes = AuthenticationSchemes.Anonymous;
                    // HttpListener prefixes must end in a slash, which the /hxz/v1/ suffix
                    // supplies.
                    listener.Prefixes.Add(@"http://"+sIP+":"+sPort + "/hxz/v1/");
                    listener.Start();
                    Log.Write("Web server started.....");
                    Log.Write(sIP + ":" + sPort);
                }
                catch (Exception e)
                {
                    Log.Write(e.Message);
                    //未能启动则不进入监听循环；清除前缀，停止时不再重新绑定端口
                    listener.Prefixes.Clear();
                    B_RUN = false;
                }
                while (this.B_RUN)
                {
                    HttpListenerContext ctx = null;
                    try
                    {
                        // Blocks until a request arrives, so a cleared B_RUN takes effect only
                        // after the next request.
                        ctx = listener.GetContext();
                        string userHostAddress = ctx.Request.UserHostAddress;
                        Uri url = ctx.Request.Url;
                        string absolutePath = url.AbsolutePath;
                        // For example, /hxz/v1/pay gives sOperate "pay", while a path ending in
                        // "/" gives an empty operation.
                        int last = absolutePath.LastIndexOf('/');
                        string sOperate = absolutePath.Substring(last + 1);
                        // The full path, not just the operation, is what goes into both logs.
                        string sOperSubclass = absolutePath;

                        string deviceID = "";
                        string postStr = "";
                        string iccid = "";
                        NameValueCollection headers = ctx.Request.Headers;


                        // Get returns null for an absent header, replacing the "" defaults above.
                        deviceID = headers.Get("Device-ID");
                        iccid = headers.Get("ICCID");
                        using (StreamReader sr = new StreamReader(ctx.Request.InputStream))//using确保释放资源
                        {
                            postStr = sr.ReadToEnd();//post数据
                        }


                        string rett = "";
                        double M_Flow = 0;
                        string ID = "";
                        string DCh_No = "";
                        string Soft = "";
                        string TradingCode = "";
                        string MID = "";
                        // Captured once so the remote log and the consumer log carry the same
                        // timestamp.
                        string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                        BackInterface back_interface = new BackInterface();

                        // Connectivity is retested on every request and stored on Main.main; the
                        // result decides whether the remote AddLog call runs.
                        Main.main.IS_NET_CONNECTED = back_interface.TestWebConnection();

                        // ProcessContent fills rett with the reply body and supplies the
                        // transaction fields used by the logs below.
                        bool ok = Consumer.ProcessContent(deviceID, sOperate, postStr, out rett,
                            out M_Flow, out ID, out DCh_No, out Soft, out TradingCode, out MID);

                        if (Main.main.IS_NET_CONNECTED)
                        {

                            back_interface.AddLog(deviceID, iccid, userHostAddress,
                                sOperSubclass,
                                M_Flow,
                                ID,
                                time,
                                Soft,
                                TradingCode,
                                MID
                                );
                        }


                        // A new database object is created for each request.
                        Mysql.MysqlDatabase database = new Mysql.MysqlDatabase(Main.main);
                        //log
                        List<string> sqllog = new List<string>();

                        // A machine log row is written for every request that gets this far,
                        // whatever ProcessContent returned.
                        sqllog.Add(deviceID);
                        sqllog.Add("");
                        sqllog.Add(iccid);
                        sqllog.Add(userHostAddress);
                        sqllog.Add(sOperSubclass);
                        sqllog.Add("");
                        sqllog.Add("");
                        database.AddConsumerMachineLog(sqllog);

                        //消费日志
                        string MemberName = "";

                        // When only a card ID came back, the member ID is looked up from it, so
                        // that the member name can then be found.
                        if (MID == "" && ID != "")
                        {
                            database.GetOneMemberCard(Main.S_PROVIDERIDS, ID, out MID);
                        }

                        if (MID != "")
                        {
                            database.GetOneMemberName(Main.S_PROVIDERIDS, MID, out MemberName);
                        }

                        // A consumer log row is skipped only when both DCh_No and Soft are "0".
                        if (DCh_No != "0" || Soft != "0")
                        {
                            List<string> sqllist = new List<string>();
                            sqllist.Add(deviceID);
                            sqllist.Add(DCh_No);
                            sqllist.Add(Soft);
                            sqllist.Add(TradingCode);
                            sqllist.Add(MemberName);
                            sqllist.Add(MID);
                            sqllist.Add(ID);
                            // Formatted with the current culture.
                            sqllist.Add(M_Flow.ToString());
                            sqllist.Add(time);

                            database.AddConsumerLog(sqllist);
                        }

                        HttpListenerResponse response = ctx.Response;
                        response.KeepAlive = false;
                        response.ContentType = "application/json;charset=GB2312";//设置返回的消息类型
                        response.AddHeader("Content-type", "application/json");

                        // The length is counted in GB2312, the same encoding the writer uses
                        // below, so the declared length matches the bytes sent.
                        response.ContentLength64 = System.Text.Encoding.GetEncoding("GB2312").GetByteCount(rett);//设置文件长度
                        response.AddHeader("Content-Length", System.Text.Encoding.GetEncoding("GB2312").GetByteCount(rett).ToString());
                        response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");

                        // Disposing the writer closes the response output stream, which completes
                        // the response.
                        using (StreamWriter sw = new StreamWriter(response.OutputStream, Encoding.GetEncoding("gb2312")))
                        {
                            byte[] bt = System.Text.Encoding.GetEncoding("GB2312").GetBytes(rett);
                            char[] buffer = System.Text.Encoding.GetEncoding("GB2312").GetChars(bt);
                            sw.Write(buffer);
                            sw.Flush();
                        }
                    }
                    catch (Exception e)
                    {
                        // The response is aborted, so the client sees a dropped connection instead
                        // of a body; the loop then waits for the next request.
                        Log.Write(e.Message);
                        if (ctx != null)
                            ctx.Response.Abort();
                    }
                }//end while
                Log.Write("Run Out......");
                // Reached only after B_RUN goes false, either from Close or from a failed start.
                listener.Stop();

            }//end using
        }

        public void Close()
        {
            B_RUN = false;
        }
    }
}
