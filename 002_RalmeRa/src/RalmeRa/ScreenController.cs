/*
 * Drives a display attached to a serial port. The constructor reads the port name from the second
 * line of Configure.txt and opens the port at 2400 baud, 8 data bits and one stop bit. Each public
 * send method discards pending input and writes a fixed start command. It then writes each text as
 * its Encoding.Default bytes between a fixed prefix and a trailing byte, with fixed command bytes
 * after each text. Commands and text both pass through StringToHexByte, and text goes through
 * StringToHexString first. A failed send closes the port and logs the error, and the next send
 * reopens the port.
 */
using System;
using System.IO.Ports;
using System.IO;
using System.Text;

namespace RalmeRa
{
    public class ScreenController
    {
        /// <summary>
        /// The caller supplies this port; this class configures, opens, reopens and closes it but
        /// does not create it.
        /// </summary>
        SerialPort serialPort;
        /// <summary>
        /// Kept when Configure.txt has fewer than two lines.
        /// </summary>
        string sPort = "COM2";
        public ScreenController(SerialPort serialPort) {
            this.serialPort = serialPort;
            // If Configure.txt is missing, opening it throws and nothing here catches that, so
            // construction fails.
            FileStream fs = new FileStream("Configure.txt", FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);
            // The first line is skipped; only the second line holds the port name.
            sr.ReadLine();
            string sPortTemp = sr.ReadLine();
            if (sPortTemp != null) {
                sPort = sPortTemp;
            }
            sr.Close();
            // The bool result is ignored; if opening failed the port stays closed until a send
            // method opens it.
            InitSerialPort(this.serialPort);
        }

        /// <summary>
        /// 初始化串口
        /// </summary>
        private bool InitSerialPort(SerialPort serialPort)
        {
            // Any exception from setting the name or opening is swallowed; Close leaves the port
            // closed, so the IsOpen check below returns false.
            try
            {
                Log.Write(sPort);
                serialPort.PortName = sPort;
                serialPort.BaudRate = 2400;
                serialPort.DataBits = 8;
                serialPort.StopBits = StopBits.One;
                serialPort.Open();
            }
            catch (Exception)
            {
                serialPort.Close();
            }
            if (!serialPort.IsOpen)
            {
                return false;
            }
            return true;
        }
        private void ClearMemory(SerialPort serialPort)
        {
            try
            {
                // Bytes 4 to 67 stay zero, so the checksum in byte 68 covers only bytes 1 to 3,
                // summed with byte wraparound.
                Byte[] SendByte = new Byte[69];
                Byte checknumber;
                // Byte 3 takes 0, 64, 128 and 192; for c1 = 3 the checksum is 0x31 + 0x06 + 0xC0 =
                // 0xF7, and for c1 = 0 it is 0x37.
                for (int c1 = 0; c1 < 4; c1++)
                {
                    checknumber = 0;
                    SendByte[0] = 0x02;
                    SendByte[1] = 0x31;
                    checknumber += 0x31;
                    SendByte[2] = 0x06;
                    checknumber += 0x06;
                    SendByte[3] = Convert.ToByte(64 * c1);
                    checknumber += SendByte[3];
                    SendByte[68] = checknumber;
                    serialPort.Write(SendByte, 0, 69);
                }
            }
            catch (Exception)
            {
                Log.Write("清空显示条屏失败");
            }
        }
        //播放显存
        private static void RunProgram(SerialPort serialPort)
        {
            try
            {
                Byte[] SendByte = new Byte[4];
                SendByte[0] = 0x02;
                SendByte[1] = 0x33;
                SendByte[2] = 0x01;
                serialPort.Write(SendByte, 0, 4);
            }
            catch (Exception)
            {
                Log.Write("播放显示条屏失败");
            }
        }
        /// <summary>    
        /// 字符串转16进制字符串    
        /// </summary>    
        /// <param name="sFromString"></param>    
        /// <returns></returns>    
        private string StringToHexString(string sFromString)
        {
            Byte[] bs = System.Text.Encoding.Default.GetBytes(sFromString);
            string sResult = "";
            for (int i = 0; i < bs.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, padded so that 0x0A gives "0a";
                // ASCII "A1" yields "4131". A non-ASCII character may take several bytes under the
                // default encoding.
                string sTemp = Convert.ToString(bs[i], 16).PadLeft(2, '0');
                sResult += sTemp;
            }
            return sResult;
        }
        /// <summary>    
        /// 字符串转16进制字节数组    
        /// </summary>    
        /// <param name="sFromString"></param>    
        /// <returns></returns>    
        private Byte[] StringToHexByte(string sFromString)
        {
            // Spaces are removed first, so "1B 73 30" and "1B7330" give the same three bytes.
            sFromString = sFromString.Replace(" ", "");
            // An odd length gets a trailing space, which Trim drops, so the last single digit
            // becomes its own byte: "ABC" gives 0xAB, 0x0C.
            if (sFromString.Length % 2 != 0)
            {
                sFromString += " ";//空格    
            }
            Byte[] returnBytes = new Byte[sFromString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                returnBytes[i] = Convert.ToByte(sFromString.Substring(i * 2, 2).Trim(), 16);
            }
            return returnBytes;
        }
        public void SendBytesData(string sendText,int iFlag = 0)
        {
            try
            {
                //检查串口是否打开，如果检测到串口关闭了，就打开它
                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                }

                // Discards input already received from the display so it does not build up between
                // sends.
                serialPort.ReadExisting();
                string hexStr1 = "1B7330";
                Byte[] SendByte1 = StringToHexByte(hexStr1);
                serialPort.Write(SendByte1, 0, SendByte1.Length);

                // Because the text is turned into hex and back, the bytes written are exactly the
                // Encoding.Default bytes of sendText, framed by the prefix and the trailing byte.
                string hexStr2 = StringToHexString(sendText);
                Byte[] SendByteContent = StringToHexByte("1B5141" + hexStr2 + "0D");
                serialPort.Write(SendByteContent, 0, SendByteContent.Length);

                // An iFlag of 1 selects 1B7333 and 2 selects 1B7334; 0 or any other value keeps
                // 1B7332.
                string hexStr3 = "1B7332";
                if (iFlag == 1)
                {
                    hexStr3 = "1B7333";
                }
                else if (iFlag == 2)
                {
                    hexStr3 = "1B7334";                    
                }
                Byte[] SendByte3 = StringToHexByte(hexStr3);
                serialPort.Write(SendByte3, 0, SendByte3.Length);
            }
            catch (Exception ex)
            {
                // The port is closed on failure so that the next call's IsOpen check reopens it.
                serialPort.Close();
                Log.Write("发送信息至电子显示条屏失败：" + ex.Message);
            }
        }
        /// <summary>
        /// Writes the start command, text 1, 1B7332, text 2, 1B7333, text 3 and 1B7333, and logs
        /// the hex of each text.
        /// </summary>
        public void SendBytesDataThree(string sendText1, string sendText2, string sendText3)
        {
            try
            {
                //检查串口是否打开，如果检测到串口关闭了，就打开它
                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                }
                serialPort.ReadExisting();
                string hexStr1 = "1B7330";
                Byte[] SendByte1 = StringToHexByte(hexStr1);
                serialPort.Write(SendByte1, 0, SendByte1.Length);

                string hexStr2 = StringToHexString(sendText1);
                Byte[] SendByteContent = StringToHexByte("1B5141" + hexStr2 + "0D");
                Log.Write(hexStr2);
                serialPort.Write(SendByteContent, 0, SendByteContent.Length);

                string hexStr3 = "1B7332";
                Byte[] SendByte3 = StringToHexByte(hexStr3);
                serialPort.Write(SendByte3, 0, SendByte3.Length);
                string hexStr4 = StringToHexString(sendText2);
                Byte[] SendByteContent1 = StringToHexByte("1B5141" + hexStr4 + "0D");
                Log.Write(hexStr4);
                serialPort.Write(SendByteContent1, 0, SendByteContent1.Length);
                string hexStr5 = "1B7333";
                Byte[] SendByte4 = StringToHexByte(hexStr5);
                serialPort.Write(SendByte4, 0, SendByte4.Length);
                string hexStr6 = StringToHexString(sendText3);
                Byte[] SendByteContent2 = StringToHexByte("1B5141" + hexStr6 + "0D");
                Log.Write(hexStr6);
                serialPort.Write(SendByteContent2, 0, SendByteContent2.Length);
                string hexStr7 = "1B7333";
                Byte[] SendByte5 = StringToHexByte(hexStr7);
                serialPort.Write(SendByte5, 0, SendByte5.Length);
            }
            catch (Exception ex)
            {
                serialPort.Close();
                Log.Write("发送信息至电子显示条屏失败：" + ex.Message);
            }
        }
        /// <summary>
        /// Sends the same sequence as SendBytesDataThree minus the first text and the 1B7332 after
        /// it.
        /// </summary>
        public void SendBytesDataDouble(string sendText2,string sendText3)
        {
            try
            {
                //检查串口是否打开，如果检测到串口关闭了，就打开它
                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                }
                serialPort.ReadExisting();
                string hexStr1 = "1B7330";
                Byte[] SendByte1 = StringToHexByte(hexStr1);
                serialPort.Write(SendByte1, 0, SendByte1.Length);

                string hexStr2 = StringToHexString(sendText2);
                Byte[] SendByteContent = StringToHexByte("1B5141" + hexStr2 + "0D");
                Log.Write(hexStr2);
                serialPort.Write(SendByteContent, 0, SendByteContent.Length);

                string hexStr3 = "1B7333";
                Byte[] SendByte4 = StringToHexByte(hexStr3);
                serialPort.Write(SendByte4, 0, SendByte4.Length);
                string hexStr6 = StringToHexString(sendText3);
                Byte[] SendByteContent2 = StringToHexByte("1B5141" + hexStr6 + "0D");
                Log.Write(hexStr6);
                serialPort.Write(SendByteContent2, 0, SendByteContent2.Length);
                string hexStr7 = "1B7333";
                Byte[] SendByte5 = StringToHexByte(hexStr7);
                serialPort.Write(SendByte5, 0, SendByte5.Length);
            }
            catch (Exception ex)
            {
                serialPort.Close();
                Log.Write("发送信息至电子显示条屏失败：" + ex.Message);
            }
        }
    }
}
