/*
 * Sends raw bytes to a printer on the LPT1 port through the Win32 CreateFile, WriteFile and
 * CloseHandle calls. It prints text lines, ESC/POS commands, a cash drawer pulse and 1-bit images.
 * The constructor reads a logo image path from the database, and bIsCon records whether that
 * lookup succeeded. Callers must call open before anything else so that iHandle holds the port
 * handle. Every print method ends in one of the two write overloads, and close releases the
 * handle. Text goes through PrintLine, which reports exceptions to a remote error log, while
 * PrintPic converts pixels into 24-dot column bands.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using Mysql;

namespace RalmeRa
{
    public class Printer
    {
	    /// <summary>
	    /// Handles are marshalled as plain int values, so a failed CreateFile shows up here as -1.
	    /// </summary>
	    [DllImport("kernel32.dll", EntryPoint="CreateFile")]
	    private static extern int CreateFile(string lpFileName,uint  dwDesiredAccess,int dwShareMode,int lpSecurityAttributes,int dwCreationDisposition,int dwFlagsAndAttributes,int hTemplateFile);
	    [DllImport("kernel32.dll", EntryPoint="WriteFile")]
	    private static extern bool WriteFile(int hFile,byte[] lpBuffer,int nNumberOfBytesToWrite,ref int lpNumberOfBytesWritten,ref OVERLAPPED lpOverlapped);
	    [DllImport("kernel32.dll", EntryPoint="CloseHandle")]
        private static extern bool CloseHandle(int hObject);

	    //DLL导入结束

	    private struct OVERLAPPED
	    {
			    /// <summary>
			    /// All fields stay zero, so WriteFile receives an OVERLAPPED with offset 0 and no
			    /// event.
			    /// </summary>
			    int Internal;
			    int InternalHigh;
			    int Offset;
			    int OffSetHigh;
			    int hEvent;
	    }
        
        /// <summary>
        /// Holds the handle returned by open. After a failed open it holds -1, and both write
        /// overloads then return false without calling WriteFile.
        /// </summary>
        private int iHandle;
        private string LptStr = "lpt1";
        /// <summary>
        /// Stays empty when the database lookup fails, and PrintLogo passes it to PrintPic as is.
        /// </summary>
        private string logo = "";
        /// <summary>
        /// Becomes true only when GetPrinterSetup succeeds in the constructor.
        /// </summary>
        public bool bIsCon = false;
        
        public Printer()
        {
            MysqlDatabase msd = new MysqlDatabase(null);
            string strpath;
            bool bres = msd.GetPrinterSetup(out strpath);
            if(bres)
            {
                logo = strpath;
                bIsCon = true;
            }
            else
            {
                
            }
        }
	
	    public bool open()
	    {
		    try
		    {
                // 1073741824 is GENERIC_WRITE and 3 is OPEN_EXISTING, so the port must already
                // exist, and share mode 0 keeps other openers out while the handle is held.
                iHandle = CreateFile(LptStr, 1073741824, 0, 0, 3, 0, 0);//LPT1
			    //如果操作失败，返回-1
			    if (iHandle==-1)
			    {
				    return false;
			    }
			   return true;
			   
		    }
		    catch (Exception ex)
		    {
			    return false;
		    }
	    }
	    public  bool write(string sData)
	    {
		    // Works only after a successful open.
		    if (iHandle!=-1)
		    {
			    
			    //设置一个结构，指向码流的开始位置
			    OVERLAPPED over = new OVERLAPPED();
			    int iBytesWritten=0;
			    //把一个字符串转为码流，并加上换行符
			    byte[] bData=Encoding.Default.GetBytes(sData+"\n");
			    //通过写文件将数据传入接口
			    //打印！！！
			    return WriteFile(iHandle,bData,bData.Length,ref iBytesWritten,ref over);
		    }
		    else
		    {
			    return false;
		    }
	    }
        /// <summary>
        /// Sends the bytes exactly as given, with no newline, for ESC/POS commands and image data.
        /// </summary>
        public bool write(byte[] bData)
        {
            if (iHandle != -1)
            {
                //设置一个结构，指向码流的开始位置
                OVERLAPPED over = new OVERLAPPED();
                int iBytesWritten = 0;
                //通过写文件将数据传入接口
                //打印！！！
                return WriteFile(iHandle, bData, bData.Length, ref iBytesWritten, ref over);
            }
            else
            {
                return false;
            }
        }
	    /// <summary>
	    /// iHandle keeps its old value after closing, so open must be called again before any
	    /// further write.
	    /// </summary>
	    public bool close()
	    {
		    //关闭打印机
		    return CloseHandle(iHandle);
	    }

        /// <summary>
        /// Loads the image from disk and always disposes it in the finally block. A missing file or
        /// any other exception makes the method return false.
        /// </summary>
        public bool PrintPic(string sPath)
        {
            bool res = false;
            Bitmap bitmap1 = null;
            try
            {
                Byte[] bData;
		
		        bitmap1 = new Bitmap(sPath,true);//查询时获得图片
		
                //打印机初始化
                bData = Encoding.Default.GetBytes("\x1B@");
                res = write(bData);
                if (!res)
                {
                    return false;
                }
		        //设置默认行间距:

		        Byte[] param1=new Byte[3];
		        // ESC 3 0 sets the line spacing to zero so the 24-dot bands print one under
		        // another.
		        param1[0]=0x1b;
		        param1[1]=0x33;
		        param1[2]=0;
                res = write(param1);//命令
                if (!res)
                {
                    return false;
                }
                int i, j;
                // Three bytes hold the 24 vertical dots of one column, with the top dot in the
                // high bit of byte 0.
                Byte[] imgbmp = new Byte[3];
                imgbmp[0] = 0;
                imgbmp[1] = 0;
                imgbmp[2] = 0;

                Color color;
                //2 32--24 ceil(height/24)*24

                Byte[] paramB = new Byte[5];
                // ESC * 33 selects 24-dot double-density bit image mode, followed by the width as
                // low and high bytes. For example, width 300 gives 44 and 1.
                paramB[0] = 0x1b;
                paramB[1] = 0x2A;
                paramB[2] = 33;
                paramB[3] = (Byte)(bitmap1.Width % 256);
                paramB[4] = (Byte)(bitmap1.Width / 256);
		        // Each pass prints one 24-row band. A height of 50 gives bands at rows 0, 24 and
		        // 48, and the last band holds only rows 48 and 49.
		        for (j=0;j<bitmap1.Height;j+=24)
		        {
                    //每行命令 
                    res = write(paramB);
                    if (!res)
                    {
                        return false;
                    }
                    for (i = 0; i < bitmap1.Width; i++)
                    {
                        //每列数据
                        for (int k = 0; k < 24; k++)
                        {
                            // Rows below the bottom of the image stay zero, which prints as white.
                            if (((j + k) < bitmap1.Height))
                            {
                                color = bitmap1.GetPixel(i, j + k);
                                // A pixel prints black only when its red channel is exactly 0,
                                // whatever its green and blue values are.
                                if (color.R == 0)
                                {
                                    // For example, k = 10 selects byte 1 and adds 128 >> 2 = 32.
                                    // Each bit is added at most once per column, so += acts as a
                                    // bitwise OR.
                                    imgbmp[k / 8] += (Byte)(128 >> (k % 8));
                                }
                            }
                        }
                        //写列图片数据
                        res = write(imgbmp);
                        if (!res)
                        {
                            return false;
                        }
                        // Clears the column before the next one, because the bits are accumulated
                        // with +=.
                        imgbmp[0] = 0;
                        imgbmp[1] = 0;
                        imgbmp[2] = 0;
                    }
                    // Ends the band so the next band starts on a new line.
                    bData = Encoding.Default.GetBytes("\n");
                    res = write(bData);
                    if (!res)
                    {
                        return false;
                    }

                }
		        // Feeds one more line after the last band.
		        bData = Encoding.Default.GetBytes("\n");
		        res = write(bData);
                if (!res)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                if (bitmap1 != null) bitmap1.Dispose();
            }
            return true;
        }
        /// <summary>
        /// Runs the same band conversion on a bitmap supplied by the caller, which keeps ownership
        /// of it: it is not disposed here.
        /// </summary>
        public bool PrintPic(Bitmap bitmap1)
        {
            bool res = false;
            try
            {
                Byte[] bData;

                //打印机初始化
                bData = Encoding.Default.GetBytes("\x1B@");
                res = write(bData);
                if (!res)
                {
                    return false;
                }
                //设置默认行间距:

                Byte[] param1 = new Byte[3];
                param1[0] = 0x1b;
                param1[1] = 0x33;
                param1[2] = 0;
                res = write(param1);//命令
                if (!res)
                {
                    return false;
                }

                int i, j;
                Byte[] imgbmp = new Byte[3];
                imgbmp[0] = 0;
                imgbmp[1] = 0;
                imgbmp[2] = 0;

                Color color;
                //2 32--24 ceil(height/24)*24

                Byte[] paramB = new Byte[5];
                paramB[0] = 0x1b;
                paramB[1] = 0x2A;
                paramB[2] = 33;
                paramB[3] = (Byte)(bitmap1.Width % 256);
                paramB[4] = (Byte)(bitmap1.Width / 256);
                for (j = 0; j < bitmap1.Height; j += 24)
                {
                    //每行命令 
                    res = write(paramB);
                    if (!res)
                    {
                        return false;
                    }
                    for (i = 0; i < bitmap1.Width; i++)
                    {
                        //每列数据
                        for (int k = 0; k < 24; k++)
                        {
                            if (((j + k) < bitmap1.Height))
                            {
                                color = bitmap1.GetPixel(i, j + k);
                                if (color.R == 0)
                                {
                                    imgbmp[k / 8] += (Byte)(128 >> (k % 8));
                                }
                            }
                        }
                        //写列图片数据
                        res = write(imgbmp);
                        if (!res)
                        {
                            return false;
                        }
                        imgbmp[0] = 0;
                        imgbmp[1] = 0;
                        imgbmp[2] = 0;
                    }
                    bData = Encoding.Default.GetBytes("\n");
                    res = write(bData);
                    if (!res)
                    {
                        return false;
                    }
                }
                bData = Encoding.Default.GetBytes("\n");
                res = write(bData);
                if (!res)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {

            }
            return true;
        }
	    /// <summary>
	    /// Only exceptions are uploaded as errors. A write that simply returns false is passed back
	    /// without a report.
	    /// </summary>
	    public bool PrintLine(string sData)
	    {
		    
		    try
		    {
			    return write(sData);
		    }catch(Exception ex)
            {
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "打印一行失败：" + ex.Message, "2");
                return false;
            }finally
		    {
		    }
	    }
	    public bool PrintBarcode(string sData)
	    {
            // Prints a fixed label line and then the data as plain text, without sending any
            // barcode command.
            return PrintLine("\n条码编号\n" + sData);
	    }
	    public bool OpenCashBox()
	    {
		    try
		    {
			    // ESC p 0 60 255 sends a drawer pulse on pin 0, with 60 and 255 as the on and off
			    // timing bytes. Casting each char to a byte keeps these values unchanged.
			    char[] dat = {Convert.ToChar(27),'p',Convert.ToChar(0),Convert.ToChar(60),Convert.ToChar(255)};
			    Byte [] bData=Array.ConvertAll(dat, c => (Byte)c);
			    return write(bData);
		    }catch (Exception ex)
		    {
                BackInterface backInterface = new BackInterface();
                backInterface.UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "打开钱箱失败", "1");
                
                return false;
		    }finally
		    {
		    }
	    }
	    public bool PrintLogo()
	    {
            // Uses the path read in the constructor, so it fails when that lookup did not succeed.
            return PrintPic(logo);
	    }
	    public bool PrintTitle(string sTitle)
	    {
		    // Together with the newline that write appends, this leaves one blank line after the
		    // title.
		    return PrintLine(sTitle+"\n");
	    }
	    public bool PrintEnd()
	    {
		    // write appends a newline, so five line feeds follow the timestamp.
		    string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		    return PrintLine("\n"+time+"\n\n\n\n");
	    }
    }
}
