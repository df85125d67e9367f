/*
 * Runs a TCP command listener on port 6666 of the local IP. Start binds and listens. DoListen
 * serves one connection at a time: it reads one receive of up to 1024 bytes as ASCII, passes the
 * text to Main.main.DoDispatch, replies "OK" or "NOT", and closes the client socket. Close clears
 * B_RUN and then closes the listening socket, so a blocked Accept throws and the loop sees the
 * cleared flag and exits.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Runtime.InteropServices;

namespace RalmeRa
{
    class Server
    {
        public bool B_RUN = false;
         /// <summary>
         /// Created by Start and set to null by Close; DoListen needs Start to have run first.
         /// </summary>
         private Socket tcpServer;
         [DllImport("CoreDll.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
         private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
         [DllImport("User32.dll")]
         public static extern int PostMessage(IntPtr hWnd,int Msg, int wParam, int lParam);
         [DllImport("user32.dll", EntryPoint = "FindWindow")]
         private static extern IntPtr FindWindowEx(
            IntPtr hwndParent,   //   父窗口的句柄，如果为   NULL   则是桌面窗口的句柄   
            IntPtr hwndChildAfter,   //   父窗口的子窗口句柄，子窗口必须是   hwndParent   的直接子窗口而非孙窗口   
            string lpszClass,   //   窗口类名   
            string lpszWindow   //   窗口标题   
            );   
            [DllImport("user32.dll")]   
            private static extern int SendMessage(   
            IntPtr hwnd,   //   目标窗口的句柄   
            int wMsg,
            int wParam,
            int lParam
            );   
            [DllImport("user32.dll")]     
            private static extern bool EndDialog( IntPtr hDlg, out IntPtr nResult); 

        /// <summary>
        /// 服务器启动
        /// </summary>
        public void Start()
        {
            // IPAddress.Parse throws if Tools.GetIPAddress does not return a valid address,
            // leaving B_RUN false.
            tcpServer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
             //定义服务器的IP端口
            IPAddress ip = IPAddress.Parse(Tools.GetIPAddress());
            // The port is fixed and not read from configuration.
            EndPoint ep = new IPEndPoint(ip, 6666);
            //socket绑定
            tcpServer.Bind(ep);
            //开启监听
            tcpServer.Listen(100);
            Log.Write("开始监听");

            // Set only after Bind and Listen have succeeded.
            B_RUN = true;
        }

        /// <summary>
        /// 延时处理开启监听
        /// </summary>
        public void DoListen()
        {
            while (B_RUN)
            {
                Socket clientSocket = null;
                try
                {
                    //接收连接请求
                    clientSocket = tcpServer.Accept();
                    //连接成功后,接收客户端发来的消息
                    byte[] recvBytes = new byte[1024];
                    // A single Receive call, so a message longer than 1024 bytes or split across
                    // packets is handled only in part; a client that closes without sending gives
                    // 0 bytes and an empty string.
                    int byteNum = clientSocket.Receive(recvBytes, recvBytes.Length, SocketFlags.None);
                    //实际的消息数据
                    string recvStr = Encoding.ASCII.GetString(recvBytes, 0, byteNum);
                    Log.Write("接收的客户端消息 ： {0}", recvStr);

                    // The dispatch result alone decides the reply text.
                    bool b = Main.main.DoDispatch(recvStr);

                    string ss = "NOT";

                    if (b)
                    {
                        ss = "OK";
                    }

                    Log.Write("发送给客户端消息 ： {0}", ss);

                    byte[] sendBytes = Encoding.ASCII.GetBytes(ss);
                    clientSocket.Send(sendBytes, sendBytes.Length, SocketFlags.None);
                }
                catch (Exception e)
                {
                    //连接出错或服务器已关闭，继续等待下一个连接或退出
                    Log.Write(e.Message);
                }
                finally
                {
                    // Runs on success and on failure, so each accepted client socket is closed
                    // after one exchange.
                    if (clientSocket != null)
                        clientSocket.Close();
                }
            }
        }
        

        public void Close()
        {
            // The flag is cleared before the socket is closed, so the exception from the
            // interrupted Accept ends the loop instead of leading to another Accept on a null
            // socket.
            B_RUN = false;
            if (tcpServer != null)
            {
                tcpServer.Close();
                // Setting the field to null lets a second Close call skip the closing step.
                tcpServer = null;
            }
        }
    }
}
