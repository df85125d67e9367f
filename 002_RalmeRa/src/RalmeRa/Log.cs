/*
 * Appends one line, ended by CR LF, to log<yyyyMMdd>.txt in the working directory, so each day
 * gets its own file, created on first write, with text encoded in the system default encoding.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace RalmeRa
{
    class Log
    {
        public static void Write(string sInfo)
        {
            FileStream fs = new FileStream("log" + DateTime.Now.ToString("yyyyMMdd") + ".txt", FileMode.Append); //OpenFile   
            byte[] b = Encoding.Default.GetBytes(sInfo + "\r\n");
            fs.Write(b, 0, b.Length);
            fs.Close();
        }
        public static void Write(string sTitle, string sInfo)
        {
            FileStream fs = new FileStream("log" + DateTime.Now.ToString("yyyyMMdd") + ".txt", FileMode.Append); //OpenFile   
            // Title and info go on the same line, separated by a tab.
            byte[] b = Encoding.Default.GetBytes(sTitle + "\t" + sInfo + "\r\n");
            fs.Write(b, 0, b.Length);
            fs.Close();
        }
    }
}
