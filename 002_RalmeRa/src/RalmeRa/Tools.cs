/*
 * Static helpers with no shared state. They slice fixed-layout barcode strings into fields, map a
 * two-byte character to a capital letter through a code range table, and walk a category DataTable
 * up to its top-level ancestor. They also check identity, phone and payment-code strings by regex
 * or prefix, read the local MAC and IPv4 address, and produce an MD5 hex digest or an AES-CBC
 * Base64 ciphertext. Only two chains exist: GetAncestorType repeatedly calls GetParentType and
 * GetTypeName, and GetMacAddress and CheckMacAddress rely on GetSmallestString to pick one
 * adapter.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Reflection;
using System.Net;
using System.Management;
using System.Net.Sockets;

namespace RalmeRa
{
    /// <summary>
    /// Every member is static, so callers never need an instance or share any fields through it.
    /// </summary>
    class Tools
    {
        //支付方式编号
        public enum PayMethod
        {
            /// <summary>
            /// Each value is a distinct power of two (1, 2, 4, 8), so every method occupies its own
            /// bit.
            /// </summary>
            Alipay = 1,
            WeChat = 2,
            Member = 4,
            YKTunit = 8
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of input with the caller's MD5 instance and returns the digest as
        /// lowercase hex.
        /// </summary>
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" gives two lowercase, zero-padded hex digits per byte, so byte 10 becomes
                // "0a" and a 16-byte MD5 digest becomes 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
        #region 条码解析
        /// <summary>
        /// Selects a fixed slicing layout by exact match on sFormat and copies substrings into the
        /// out fields. It returns false only when slicing throws.
        /// </summary>
        public static bool AnalysisBarcode(string sBarcode, string sFormat,
                                  out string sShopCode, out string sBh, out string sAmount, out string sWeight,
                                  out string sCheck, out string sInvCheck, out string sD13)
        {
            // Amount and weight default to "0", so formats without those fields still yield a
            // numeric string. An unrecognised sFormat matches no case and returns true with every
            // field at its default.
            sShopCode = "";
            sBh = "";
            sAmount = "0";
            sWeight = "0";
            sCheck = "";
            sInvCheck = "";
            sD13 = "";
            try
            {
                switch (sFormat)
                {
                    // The shortest layout needs 8 characters: index 0 is the shop code, indexes
                    // 1–6 are sBh and index 7 is the check character.
                    case "FWWWWWWC":
                        {
                            sShopCode = sBarcode.Substring(0, 1);
                            sBh = sBarcode.Substring(1, 6);
                            sCheck = sBarcode.Substring(7, 1);
                            break;
                        }
                    // Example: barcode "2123456012345" gives shop "2", sBh "123456", amount
                    // "01234" (becoming "012.34") and check "5".
                    case "FWWWWWWEEEEEC":
                        {
                            sShopCode = sBarcode.Substring(0, 1);
                            sBh = sBarcode.Substring(1, 6);
                            sAmount = sBarcode.Substring(7, 5);
                            // Inserting a point after the third digit turns five digits into three
                            // integer and two decimal places, e.g. "01234" becomes "012.34".
                            // Weight fields are never given a point.
                            sAmount = sAmount.Insert(3, ".");
                            sCheck = sBarcode.Substring(12, 1);
                            break;
                        }
                    case "FWWWWWWNNNNNC":
                        {
                            sShopCode = sBarcode.Substring(0, 1);
                            sBh = sBarcode.Substring(1, 6);
                            sWeight = sBarcode.Substring(7, 5);
                            sCheck = sBarcode.Substring(12, 1);
                            break;
                        }
                    case "FWWWWWWEEEEENNNNNC":
                        {
                            sShopCode = sBarcode.Substring(0, 1);
                            sBh = sBarcode.Substring(1, 6);
                            sAmount = sBarcode.Substring(7, 5);
                            sAmount = sAmount.Insert(3, ".");
                            sWeight = sBarcode.Substring(12, 5);
                            sCheck = sBarcode.Substring(17, 1);
                            break;
                        }
                    case "FWWWWWWNNNNNEEEEEC":
                        {
                            sShopCode = sBarcode.Substring(0, 1);
                            sBh = sBarcode.Substring(1, 6);
                            sWeight = sBarcode.Substring(7, 5);
                            sAmount = sBarcode.Substring(12, 5);
                            sAmount = sAmount.Insert(3, ".");
                            sCheck = sBarcode.Substring(17, 1);
                            break;
                        }
                    // Layouts ending in 0 put their last character into sInvCheck instead, leaving
                    // sCheck as "".
                    case "FWWWWWWEEEEENNNNN0":
                        {
                            sShopCode = sBarcode.Substring(0, 1);
                            sBh = sBarcode.Substring(1, 6);
                            sAmount = sBarcode.Substring(7, 5);
                            sAmount = sAmount.Insert(3, ".");
                            sWeight = sBarcode.Substring(12, 5);
                            sInvCheck = sBarcode.Substring(17, 1);
                            break;
                        }
                    case "FWWWWWWNNNNNEEEEE0":
                        {
                            sShopCode = sBarcode.Substring(0, 1);
                            sBh = sBarcode.Substring(1, 6);
                            sWeight = sBarcode.Substring(7, 5);
                            sAmount = sBarcode.Substring(12, 5);
                            sAmount = sAmount.Insert(3, ".");
                            sInvCheck = sBarcode.Substring(17, 1);
                            break;
                        }
                    // The FF layouts take a two-character shop code and a five-character sBh, so
                    // every later field keeps the same offsets as the one-character layouts.
                    case "FFWWWWWEEEEEC":
                        {
                            sShopCode = sBarcode.Substring(0, 2);
                            sBh = sBarcode.Substring(2, 5);
                            sAmount = sBarcode.Substring(7, 5);
                            sAmount = sAmount.Insert(3, ".");
                            sCheck = sBarcode.Substring(12, 1);
                            break;
                        }
                    case "FFWWWWWNNNNNC":
                        {
                            sShopCode = sBarcode.Substring(0, 2);
                            sBh = sBarcode.Substring(2, 5);
                            sWeight = sBarcode.Substring(7, 5);
                            sCheck = sBarcode.Substring(12, 1);
                            break;
                        }
                    case "DDDDDDDDDDDDC":
                        {
                            // The first 13 characters go to sD13 and index 13 to sCheck, so this
                            // case needs at least 14 characters.
                            sD13 = sBarcode.Substring(0, 13);
                            sCheck = sBarcode.Substring(13, 1);
                            break;
                        }
                    case "FFWWWWWEEEEENNNNNC":
                        {
                            sShopCode = sBarcode.Substring(0, 2);
                            sBh = sBarcode.Substring(2, 5);
                            sAmount = sBarcode.Substring(7, 5);
                            sAmount = sAmount.Insert(3, ".");
                            sWeight = sBarcode.Substring(12, 5);
                            sCheck = sBarcode.Substring(17, 1);
                            break;
                        }
                    case "FFWWWWWNNNNNEEEEEC":
                        {
                            sShopCode = sBarcode.Substring(0, 2);
                            sBh = sBarcode.Substring(2, 5);
                            sWeight = sBarcode.Substring(7, 5);
                            sAmount = sBarcode.Substring(12, 5);
                            sAmount = sAmount.Insert(3, ".");
                            sCheck = sBarcode.Substring(17, 1);
                            break;
                        }
                    case "FFWWWWWEEEEENNNNN0":
                        {
                            sShopCode = sBarcode.Substring(0, 2);
                            sBh = sBarcode.Substring(2, 5);
                            sAmount = sBarcode.Substring(7, 5);
                            sAmount = sAmount.Insert(3, ".");
                            sWeight = sBarcode.Substring(12, 5);
                            sInvCheck = sBarcode.Substring(17, 1);
                            break;
                        }
                    case "FFWWWWWNNNNNEEEEE0":
                        {
                            sShopCode = sBarcode.Substring(0, 2);
                            sBh = sBarcode.Substring(2, 5);
                            sWeight = sBarcode.Substring(7, 5);
                            sAmount = sBarcode.Substring(12, 5);
                            sAmount = sAmount.Insert(3, ".");
                            sInvCheck = sBarcode.Substring(17, 1);
                            break;
                        }
                    // Index 13 is skipped, and the weight comes from indexes 14–18, so the barcode
                    // needs at least 19 characters.
                    case "FWWWWWWEEEEEC+NNNNN":
                        {
                            sShopCode = sBarcode.Substring(0, 1);
                            sBh = sBarcode.Substring(1, 6);
                            sAmount = sBarcode.Substring(7, 5);
                            sAmount = sAmount.Insert(3, ".");
                            sCheck = sBarcode.Substring(12, 1);
                            sWeight = sBarcode.Substring(14, 5);
                            break;
                        }
                }
            }
            catch (Exception)
            {
                // A barcode too short for its layout (ArgumentOutOfRangeException) or a null
                // barcode lands here. Fields assigned before the failing Substring keep their
                // values.
                return false;
            }
            return true;
        }
        #endregion

        #region 取得汉字的拼音的首个字母
        /// <summary>
        /// Encodes sChar with Encoding.Default, combines the first two bytes into one number and
        /// finds the range containing it.
        /// </summary>
        public static string GetPinYinCode(string sChar)
        {
            long iAsc = 0;
            byte[] bChar = Encoding.Default.GetBytes(sChar);
            // A character encoded in one byte, such as an ASCII letter or digit, comes back
            // unchanged. An empty string has no bytes, and bChar[0] then throws.
            if (bChar.Length == 1) return sChar;
            int i1 = bChar[0];
            int i2 = bChar[1];
            // Only the first two bytes count, so only the leading character of a longer string
            // matters. Example: bytes 0xB0, 0xA1 give 0xB0 * 256 + 0xA1 = 0xB0A1, the lower bound
            // of the "A" range.
            iAsc = (i1 * 256) + i2;
            #region Table of Chinese Char and Pinyin
            if (iAsc >= 0xB0A1 && iAsc <= 0xB0C4) return "A";
            if (iAsc >= 0xB0C5 && iAsc <= 0xB2C0) return "B";
            if (iAsc >= 0xB2C1 && iAsc <= 0xB4ED) return "C";
            if (iAsc >= 0xB4EE && iAsc <= 0xB6E9) return "D";
            if (iAsc >= 0xB6EA && iAsc <= 0xB7A1) return "E";
            if (iAsc >= 0xB7A2 && iAsc <= 0xB8c0) return "F";
            if (iAsc >= 0xB8C1 && iAsc <= 0xB9FD) return "G";
            if (iAsc >= 0xB9FE && iAsc <= 0xBBF6) return "H";
            if (iAsc >= 0xBBF7 && iAsc <= 0xBFA5) return "J";
            if (iAsc >= 0xBFA6 && iAsc <= 0xC0AB) return "K";
            if (iAsc >= 0xC0AC && iAsc <= 0xC2E7) return "L";
            if (iAsc >= 0xC2E8 && iAsc <= 0xC4C2) return "M";
            if (iAsc >= 0xC4C3 && iAsc <= 0xC5B5) return "N";
            if (iAsc >= 0xC5B6 && iAsc <= 0xC5BD) return "O";
            if (iAsc >= 0xC5BE && iAsc <= 0xC6D9) return "P";
            if (iAsc >= 0xC6DA && iAsc <= 0xC8BA) return "Q";
            if (iAsc >= 0xC8BB && iAsc <= 0xC8F5) return "R";
            if (iAsc >= 0xC8F6 && iAsc <= 0xCBF9) return "S";
            if (iAsc >= 0xCBFA && iAsc <= 0xCDD9) return "T";
            if (iAsc >= 0xCDDA && iAsc <= 0xCEF3) return "W";
            if (iAsc >= 0xCEF4 && iAsc <= 0xD1B8) return "X";
            if (iAsc >= 0xD1B9 && iAsc <= 0xD4D0) return "Y";
            if (iAsc >= 0xD4D1 && iAsc <= 0xD7F9) return "Z";
            // Any value outside every range returns "?". The table has no ranges for I, U or V, so
            // those letters are never returned.
            return "?";
            #endregion
        }
        #endregion

        /// <summary>
        /// Uses reflection to call the protected Control.SetStyle(ControlStyles.Selectable, false),
        /// so the button can no longer take focus when clicked or tabbed to.
        /// </summary>
        public static void SetButton(Button button)
        {
            MethodInfo mi = button.GetType().GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
            mi.Invoke(button, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, new object[] { ControlStyles.Selectable, false }, Application.CurrentCulture);
        }

        /*------------------------------------------------
         * 通过指定分类ID返回上级ID
         *------------------------------------------------*/
        public static bool GetAncestorType(DataTable dtTypeData, int iTypeId, out int iProductTypeId, out string sProductTypeName, out int iClassB)
        {
            // Climbs parent links until the parent id is 0. It returns the topmost id and name in
            // iProductTypeId/sProductTypeName, and in iClassB the node just below that top on the
            // path.
            iProductTypeId = iTypeId;
            sProductTypeName = "";
            iClassB = 0;
            // 先获取指定分类上级节点信息
            int iParentId = 0;
            string sParentName = "";
            if (!GetParentType(dtTypeData, iTypeId, out iParentId, out sParentName))
            {
                return false;
            }
            // A type with parent 0 is its own top. Its name comes from its own row, and iClassB is
            // the type itself.
            if (iParentId == 0)
            {
                iProductTypeId = iTypeId;
                sProductTypeName=GetTypeName(dtTypeData,iTypeId);
                iClassB = iTypeId;
                return true;
            }
            // 获取上级分类
            while (iParentId != 0)
            {
                // Example: chain 5→3→1→0. The first pass sets iClassB=5 and top=3, and the second
                // sets iClassB=3 and top=1. The parent of 1 is 0, which ends the loop with top 1,
                // its name, and iClassB 3.
                iClassB = iProductTypeId;
                iProductTypeId = iParentId;
                sProductTypeName = sParentName;
                if (!GetParentType(dtTypeData, iProductTypeId, out iParentId, out sParentName))
                {
                    return false;
                }
                if (iProductTypeId == 0)
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Matches rows by comparing column 0's text with the id's text, then reads the parent id
        /// from column 3 and the parent's name from column 2 of the parent's row. It returns true
        /// in all cases. An id with no row yields parent 0 and "", which callers treat as a root.
        /// </summary>
        public static bool GetParentType(DataTable dtTypeData, int iTypeId, out int iProductTypeId, out string sProductTypeName)
        {
            // 先找到改类型父ID
            iProductTypeId = 0;
            sProductTypeName = "";
            for (int i = 0; i < dtTypeData.Rows.Count; i++)
            {
                if (dtTypeData.Rows[i][0].ToString() == iTypeId.ToString())
                {
                    // A value in column 3 that int.Parse cannot read, including an empty DBNull
                    // text, throws FormatException, which is not caught here.
                    iProductTypeId = int.Parse(dtTypeData.Rows[i][3].ToString());
                    // 通过父ID查找该父ID节点
                    for (int j = 0; j < dtTypeData.Rows.Count; j++)
                    {
                        if (dtTypeData.Rows[j][0].ToString() == iProductTypeId.ToString())
                        {
                            // If no row carries the parent id, such as id 0, the name stays "".
                            sProductTypeName = dtTypeData.Rows[j][2].ToString();
                            break;
                        }
                    }
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Linear search on column 0's text. It returns column 2 of the first match, or "" when
        /// there is none.
        /// </summary>
        public static string GetTypeName(DataTable dtTypeData, int iTypeId)
        {
            for (int j = 0; j < dtTypeData.Rows.Count; j++)
            {
                if (dtTypeData.Rows[j][0].ToString() == iTypeId.ToString())
                {
                    return dtTypeData.Rows[j][2].ToString();
                }
            }
            return "";
        }

        public static bool CheckSfz(string sfz)
        {
            // Accepts exactly 18 characters, with the first 17 being digits.
            String pattern = @"^\d{17}[\d|X]$";
            Match m = System.Text.RegularExpressions.Regex.Match(sfz, pattern);
            if (m.Success)
            {
                return true;
            }
            else
                return false;
        }

        public static bool CheckPhone(string phone)
        {
            // Accepts exactly 11 digits, the first being 1.
            String pattern = @"^(1)\d{10}$";
            Match m = System.Text.RegularExpressions.Regex.Match(phone, pattern);
            if (m.Success)
            {
                return true;
            }
            else
                return false;
        }

        // 获取客户端MAC地址
        public static string GetMacAddress()
        {
            // Queries WMI for network adapter configurations and collects the MAC of each
            // IP-enabled adapter.
            List<string> macAddresses = new List<string>();
            // 获取网卡硬件地址 
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string mac = "";
            foreach (ManagementObject mo in moc)
            {
                // Adapters without IP bound are ignored, so disabled or virtual-only entries do
                // not affect the result.
                if ((bool)mo["IPEnabled"])
                {
                    mac = mo["MacAddress"].ToString();
                    macAddresses.Add(mac);
                }
                mo.Dispose();
            }
            moc.Dispose();
            mc.Dispose();
            // Taking the smallest string keeps the answer the same whatever order WMI lists the
            // adapters in.
            return GetSmallestString(macAddresses);
        }
        // 校验mac地址
        public static bool CheckMacAddress(string sMacAddress)
        {
            string sMac = GetMacAddress();
            // Exact, case-sensitive string equality with the MAC computed at call time.
            if (sMac == sMacAddress)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns the least string by CompareTo, which is culture-sensitive. lstStr[0] throws on
        /// an empty list, so GetMacAddress throws when no adapter is IP-enabled.
        /// </summary>
        private static string GetSmallestString(List<string> lstStr)
        {
            string sMinstr = lstStr[0];
            foreach (string s in lstStr)
            {
                if (sMinstr.CompareTo(s) > 0)
                {
                    sMinstr = s;
                }
            }
            return sMinstr;
        }

        // 获取客户端ip
        public static string GetIPAddress()
        {
            string sIp = "";
            string hostName = Dns.GetHostName();
            IPHostEntry localhost = Dns.GetHostEntry(hostName);
            for (int i = 0; i < localhost.AddressList.Length; i++)
            {
                // Returns the first IPv4 address of the local host entry, skipping IPv6 ones, or
                // "" if there is none.
                if (localhost.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    sIp = localhost.AddressList[i].ToString();
                    break;
                }
            }
            return sIp;
        }

        #region 加密方法AES （CBC）
        /// <summary>
        /// Encrypts the text bytes (Encoding.Default) with AES-128 in CBC mode with PKCS7 padding
        /// and returns Base64.
        /// </summary>
        public static string Encrypt(string str, string sKey, string sIv)
        {
            using (RijndaelManaged rijndaelManaged = new RijndaelManaged())
            {
                Byte[] bytes = Encoding.Default.GetBytes(str);
                rijndaelManaged.KeySize = 128;
                rijndaelManaged.BlockSize = 128;
                // Key and IV bytes come from the default encoding. Each must be exactly 16 bytes,
                // or the setter throws CryptographicException.
                rijndaelManaged.Key = ASCIIEncoding.Default.GetBytes(sKey);
                rijndaelManaged.IV = ASCIIEncoding.Default.GetBytes(sIv);
                rijndaelManaged.Mode = CipherMode.CBC;
                rijndaelManaged.Padding = PaddingMode.PKCS7;

                ICryptoTransform transform = rijndaelManaged.CreateEncryptor();
                // PKCS7 always pads to the next multiple of 16: 5 input bytes give 16 cipher bytes
                // (24 Base64 chars), and 16 input bytes give 32 (44 chars).
                Byte[] resultArray = transform.TransformFinalBlock(bytes, 0, bytes.Length);
                return Convert.ToBase64String(resultArray, 0, resultArray.Length);
            }
        }
        #endregion
        public static bool ValidateWxPayCode(string sCode)
        {
            // Accepts 18 digits whose first two are 10 through 15.
            string pattern = @"^((10)|(11)|(12)|(13)|(14)|(15))\d{16}$";
            Match m = System.Text.RegularExpressions.Regex.Match(sCode, pattern);
            if (m.Success)
            {
                return true;
            }
            else
                return false;
        }

        public static bool ValidateAlipayCode(string sCode)
        {
            // Accepts a two-digit prefix from 25 to 30 followed by 14–22 digits, for 16–24 digits
            // in total.
            String pattern = @"^((25)|(26)|(27)|(28)|(29)|(30))\d{14,22}$";
            Match m = System.Text.RegularExpressions.Regex.Match(sCode, pattern);
            if (m.Success)
            {
                return true;
            }
            else
                return false;
        }

        public static bool ValidateUnitPayCode(string sCode)
        {
            // The length test runs first, so Substring never sees a string shorter than 17
            // characters.
            if (sCode.Length > 16 && sCode.Substring(0, 2) == "PC")
            {
                return true;
            }
            else
                return false;
        }

        public static bool ValidateMemberCardFull(string sCode)
        {
            if (sCode.Length > 16 && sCode.Substring(0, 2) == "MC")
            {
                return true;
            }
            else
                return false;
        }

        public static bool ValidateMemberCard(string sCode)
        {
            // Checks only the "MC" prefix. A string shorter than two characters makes Substring
            // throw ArgumentOutOfRangeException.
            if (sCode.Substring(0, 2) == "MC")
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Joins the values with commas and no spaces: [3, 7, 9] gives "3,7,9", and an empty list
        /// gives "".
        /// </summary>
        public static string ListToString(List<int> inList)
        {
            string sValues = "";
            foreach (int i in inList)
            {
                if (sValues == "")
                {
                    sValues = i.ToString();
                }
                else
                {
                    sValues += ("," + i.ToString());
                }
            }
            return sValues;
        }
    }
}
