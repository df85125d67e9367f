/*
 * Wraps the server's form-post API for a cashier client: login, members, suppliers, categories,
 * products, specs, orders, shifts and device consumption. It also copies server data into a local
 * MySQL store and pushes local orders and members back. Each call builds its own WebClient on the
 * base URL read from Configure.txt, posts form fields, decodes the UTF-8 JSON reply and treats
 * Code 0 as success, disposing the client in finally. Session values such as provider, user,
 * warehouse and shift ids come from static members of Main. Most write paths also report caught
 * exceptions to the server through UploadErr.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Web.Script.Serialization;

namespace RalmeRa
{
    /// <summary>
    /// Holds only two pieces of state: the base URL and the run flag. Every request method is
    /// self-contained and creates and disposes its own WebClient, so calls share nothing but S_URL.
    /// Constructing an instance always reads Configure.txt. Order_Upload and Member_Upload
    /// construct a second instance for their posts, so they use the URL read by that new instance.
    /// </summary>
    class BackInterface
    {

        /// <summary>
        /// Base address that every endpoint path is appended to, e.g. S_URL + "/login/userLogin".
        /// The paths all start with "/", so the configured value needs no trailing slash. This
        /// default survives only when Configure.txt has no lines at all. An empty first line
        /// replaces it with an empty string.
        /// </summary>
        public string S_URL = "http://192.168.77.43:8888";
        /// <summary>
        /// Gate for Thread_Download_Upload. While it is false, that method returns at once with no
        /// network or database work. It starts false.
        /// </summary>
        public bool B_RUN = false;
      
        /// <summary>
        /// Reads the base URL from the first line of Configure.txt, a path relative to the
        /// process's current directory. FileMode.Open makes a missing file throw from the
        /// constructor, so every new BackInterface needs the file. That includes the instances that
        /// Order_Upload and Member_Upload create internally.
        /// </summary>
        public BackInterface()
        {
            FileStream f_Stream = new FileStream("Configure.txt", FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(f_Stream);
            // Only the first line is read; any later lines in the file are ignored.
            string sUrl = sr.ReadLine();
            // ReadLine returns null only when the file is empty, and in that case the default URL
            // is kept. A blank first line comes back as "" rather than null, so it does replace
            // S_URL.
            if (sUrl != null)
            {
                S_URL = sUrl;
            }
            // Closing the StreamReader also closes the FileStream under it, so the file handle is
            // released here. This happens only when nothing above has thrown.
            sr.Close();
        }

        /// <summary>
        /// 表单值编码
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private static string FormValue(string sValue)
        {
            // Null and empty input both give "", so a hand-built body such as "id=" +
            // FormValue(null) still sends the field, with an empty value.
            if (string.IsNullOrEmpty(sValue))
            {
                return "";
            }
            // Escapes the text in slices and concatenates the pieces. The result is the same as
            // escaping the whole string at once, because each character, or each surrogate pair
            // kept together, is percent-encoded on its own.
            StringBuilder sb = new StringBuilder();
            int iPos = 0;
            while (iPos < sValue.Length)
            {
                // Each slice holds at most 30000 chars. For a 70000-char value the slices are
                // 30000, 30000 and 10000 long, so three EscapeDataString calls are made.
                int iLen = Math.Min(30000, sValue.Length - iPos);
                // If a slice would end on a high surrogate and more text follows, the slice is
                // shortened by one so that the pair is escaped together in the next slice. With a
                // pair at indices 29999 and 30000, the first slice covers 0 to 29998 and the next
                // starts at 29999. The check is skipped for the last slice, which needs no split.
                if (iPos + iLen < sValue.Length && char.IsHighSurrogate(sValue[iPos + iLen - 1]))
                {
                    iLen--;
                }
                // Uri.EscapeDataString percent-encodes every character except unreserved ones, so
                // '&', '=' and '+' inside a value can't end the field or start a new one. For
                // example, "a&b" becomes "a%26b".
                sb.Append(Uri.EscapeDataString(sValue.Substring(iPos, iLen)));
                iPos += iLen;
            }
            return sb.ToString();
        }

        /// <summary>
        /// 测试网络联通情况
        /// </summary>
        /// <returns></returns>
        public bool TestWebConnection()
        {
            // Posts an empty form to the ping endpoint and returns true only for a reply with Code
            // 0. A non-zero code or any exception is logged and gives false. Unlike most methods
            // in this class, it shows no dialog and calls no UploadErr.
            string url = S_URL + "/machineError/ping";
            // This is the only request in the class made through WebClientEx instead of a plain
            // WebClient. It is disposed in finally like the others.
            WebClientEx myWebClientEx = new WebClientEx(5000);
            try
            {
                // The body is empty; the ping sends no fields at all.
                string sData = "";
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                // UploadData posts raw bytes and adds no content type of its own. The form type is
                // set here so that the server reads the body as form fields. The same header
                // appears before every UploadData call in this class.
                myWebClientEx.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                myWebClientEx.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = myWebClientEx.UploadData(url, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                // A reply that isn't valid JSON makes Deserialize throw. Control then goes to the
                // catch, which logs the message and falls through to return false.
                SimpleReturn resultData = objson.Deserialize<SimpleReturn>(returnData);
                if (resultData.Code == 0)
                {
                    return true;
                }
                else
                {
                    Log.Write("网络连接情况", resultData.Message);
                }
            }
            catch (Exception err)
            {
                Log.Write("网络连接情况", err.Message);
            }
            finally
            {
                // Runs on every exit from the try, including the early return true, so the client
                // is always disposed.
                myWebClientEx.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="sWorkNo">工号</param>
        /// <param name="pwd">密码</param>
        /// <param name="sEmpNo">账号</param>
        /// <returns></returns>
        public SimpleReturn Login(string sWorkNo, string pwd, string sEmpNo, out int iId,
            out int iProviderId, out int iWarehouseId, out string sActionList, out bool bIsAdmin)
        {
            // Every out value gets a default before the request, so callers always receive defined
            // values. On any failure they stay 0, "" and false.
            SimpleReturn srReturn = new SimpleReturn();
            iId = 0;
            iProviderId = 0;
            iWarehouseId = 0;
            sActionList = "";
            bIsAdmin = false;

            // Posts the credentials as a form and copies the session ids from the reply. Code 0
            // with filled out values means success. A server refusal returns its code and message.
            // An exception returns -1 with the exception text and is also reported through
            // UploadErr.
            string httpUrl = S_URL + "/login/userLogin";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                // The account goes in userName and the work number in workNo. The parameter order
                // (work number, password, account) differs from the field order here, so callers
                // must pass arguments by position with care.
                pc.Add("userName", sEmpNo);
                pc.Add("pwd", pwd);
                pc.Add("workNo", sWorkNo);
                // UploadValues form-encodes the collection and sets the form content type itself.
                // On this path, values need no FormValue escaping and no manual headers.
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                GetLogin loginRes = js.Deserialize<GetLogin>(returnData);
                // The server's code is copied whether or not it is 0. The message is kept only
                // when the code is non-zero, so a successful result carries no message.
                srReturn.Code = loginRes.Code;
                if (loginRes.Code == 0)
                {
                    // On success, every out value is taken from Data.Login in the reply. Callers
                    // typically store these as the session's ids and permissions.
                    iId = loginRes.Data.Login.id;
                    iProviderId = loginRes.Data.Login.providerId;
                    iWarehouseId = loginRes.Data.Login.warehouseId;
                    sActionList = loginRes.Data.Login.actionList;
                    bIsAdmin = loginRes.Data.Login.isAdmin;
                }
                else
                {
                    srReturn.Message = loginRes.Message;
                }
            }
            catch (Exception err)
            {
                // -1 is the code this class uses for client-side failures such as a network error,
                // an HTTP error status or an unparsable reply.
                srReturn.Code = -1;
                srReturn.Message = err.Message;

                // Also reports the failure to the server. UploadErr catches its own exceptions, so
                // if the server is unreachable this report only gets logged and nothing escapes
                // the catch block.
                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "登录失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="sEmpNo"></param>
        /// <param name="sOldPwd"></param>
        /// <param name="sNewPwd"></param>
        /// <returns></returns>
        public SimpleReturn ModifyPassword(string sEmpNo, string sOldPwd, string sNewPwd)
        {
            // Returns Code 0 with no message on success. A server refusal returns its code and
            // message. An exception returns -1 with the exception text and is reported through
            // UploadErr.
            SimpleReturn srReturn = new SimpleReturn();

            //修改密码URL
            string httpUrl = S_URL + "/login/modifyPwd";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                // The account is sent as empNo, unlike Login, which sends it as userName.
                pc.Add("empNo", sEmpNo);
                pc.Add("oldPwd", sOldPwd);
                pc.Add("newPwd", sNewPwd);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn loginRes = js.Deserialize<SimpleReturn>(returnData);
                srReturn.Code = loginRes.Code;
                // The message is copied only for non-zero codes; a successful change returns an
                // empty message.
                if (loginRes.Code != 0)
                {
                    srReturn.Message = loginRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "修改密码失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 会员添加
        /// </summary>
        /// <param name="sInData"></param>
        /// <param name="iId"></param>
        /// <returns></returns>
        public bool MemberAdd(List<string> sInData, out int iId)
        {
            // iId stays 0 unless the server accepts the new member and returns its id.
            iId = 0;

            //会员添加
            string httpUrl = S_URL + "/member/add";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                // Builds the member form from the positional sInData list and the session values
                // in Main. It shows a dialog on refusal or exception, and it returns the new
                // server id through iId.
                NameValueCollection pc = new NameValueCollection();
                // Provider, employee number, user and warehouse come from Main's static session
                // state, not from the caller.
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("empNo", Main.EMP_NO);
                // sInData is positional: 0 name, 1 pwd, 2 card, 3 phone, 4 sfz, 5 gender, 6 email,
                // 7 weixinName, 8 address. A list shorter than nine items throws
                // ArgumentOutOfRangeException here, which the catch shows and reports.
                pc.Add("name", sInData[0]);
                pc.Add("pwd", sInData[1]);
                pc.Add("card", sInData[2]);
                pc.Add("phone", sInData[3]);
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("sfz", sInData[4]);
                pc.Add("gender", sInData[5]);
                pc.Add("email", sInData[6]);
                pc.Add("weixinName", sInData[7]);
                pc.Add("address", sInData[8]);
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                AddMember addRes = js.Deserialize<AddMember>(returnData);
                if (addRes.Code == 0)
                {
                    // The new member's server id is read from Data.Member.ID.
                    iId = addRes.Data.Member.ID;
                    return true;
                }
                else
                {
                    // Server refusals appear in a modal message box. The method returns false only
                    // after the dialog is closed.
                    MessageBox.Show(addRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                // Exceptions are shown to the user and also reported to the server at level "1".
                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "添加会员失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 会员编辑
        /// </summary>
        /// <param name="lstInData"></param>
        /// <returns></returns>
        public bool MemberEdit(List<string> lstInData)
        {
            //会员编辑
            string httpUrl = S_URL + "/member/edit";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                // Sends a full member record, so every field must be filled in, including the
                // unchanged ones. Member_Upload builds its list in exactly the index order used
                // here.
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("empNo", Main.EMP_NO);
                // lstInData is positional: 0 name, 1 pwd, 2 card, 3 phone, 4 id, 5 sfz, 6 gender,
                // 7 email, 8 weixinName, 9 address, 10 score, 11 balance. The id sits at index 4
                // here, while MemberAdd has sfz at that position.
                pc.Add("name", lstInData[0]);
                pc.Add("pwd", lstInData[1]);
                pc.Add("card", lstInData[2]);
                pc.Add("phone", lstInData[3]);
                pc.Add("id", lstInData[4]);
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("sfz", lstInData[5]);
                pc.Add("gender", lstInData[6]);
                pc.Add("email", lstInData[7]);
                pc.Add("weixinName", lstInData[8]);
                pc.Add("address", lstInData[9]);
                pc.Add("score", lstInData[10]);
                pc.Add("balance", lstInData[11]);
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                // The reply is parsed as AddMember, but only its Code and Message are read.
                AddMember memberRes = js.Deserialize<AddMember>(returnData);
                if (memberRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    // The refusal text is shown in a dialog even when the caller is the background
                    // Member_Upload path.
                    MessageBox.Show(memberRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "编辑会员失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 会员删除
        /// </summary>
        /// <param name="sId"></param>
        /// <returns></returns>
        public bool MemberDelete(string sId)
        {
            //会员删除
            string httpUrl = S_URL + "/member/del";
            WebClient MyWebClient = new WebClient();
            try
            {
                // This body is built by hand instead of through UploadValues, so the id has to be
                // escaped with FormValue. For example, an id of "12&x" is posted as "id=12%26x"
                // and not as two fields. Only the id is sent, with no provider or user.
                string sData = "id=" + FormValue(sId);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                // UploadData sends exactly these UTF-8 bytes as the request body.
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                // Deletion replies carry only a code and message, so SimpleReturn is enough.
                SimpleReturn memberRes = objson.Deserialize<SimpleReturn>(returnData);
                if (memberRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(memberRes.Message);
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                
                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "删除会员失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 会员导入
        /// </summary>
        /// <param name="lstData"></param>
        /// <returns></returns>
        public bool MemberImport(List<MemberImportInfo> lstData)
        {
            //会员导入
            string httpUrl = S_URL + "/member/importData";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                // Sends every imported row in one request. A single reply code covers the whole
                // list.
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("empNo", Main.EMP_NO);
                // The whole list is serialized to one JSON string and sent as the single items
                // field. UploadValues then form-encodes that string like any other value.
                pc.Add("items", js.Serialize(lstData));
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn deleteRes = js.Deserialize<SimpleReturn>(returnData);
                if (deleteRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(deleteRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                
                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "导入会员失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 修改会员密码
        /// </summary>
        /// <param name="sCard"></param>
        /// <param name="sPwd"></param>
        /// <param name="sSurePwd"></param>
        /// <returns></returns>
        public bool ModifyMemberPsw(string sCard, string sPwd, string sSurePwd)
        {
            //修改会员密码
            string httpUrl = S_URL + "/member/editPwd";
            WebClient MyWebClient = new WebClient();
            try
            {
                // Changes a member password by card number within Main's provider and warehouse.
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("card", sCard);
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                // Both the new password and its confirmation are sent. This method doesn't compare
                // them; any mismatch is decided by the server.
                pc.Add("pwd", sPwd);
                pc.Add("surePwd", sSurePwd);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn deleteRes = js.Deserialize<SimpleReturn>(returnData);
                if (deleteRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(deleteRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "修改会员密码："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 添加供应商
        /// </summary>
        /// <param name="sInData"></param>
        /// <param name="iId"></param>
        /// <returns></returns>
        public bool SupplierAdd(List<string> sInData, out int iId)
        {
            // iId stays 0 unless the server creates the supplier and returns its id in Data.id.
            iId = 0;

            //添加供应商URL
            string httpUrl = S_URL + "/supplier/insert";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                // sInData is positional: 0 name, 1 letter, 2 account, 3 taxNo, 4 contact, 5
                // officeTel, 6 mobileTel, 7 email, 8 address, 9 providerPhone. The userId field
                // from Main is inserted between address and providerPhone.
                pc.Add("name", sInData[0]);
                pc.Add("letter", sInData[1]);
                pc.Add("account", sInData[2]);
                pc.Add("taxNo", sInData[3]);
                pc.Add("contact", sInData[4]);
                pc.Add("officeTel", sInData[5]);
                pc.Add("mobileTel", sInData[6]);
                pc.Add("email", sInData[7]);
                pc.Add("address", sInData[8]);
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("providerPhone", sInData[9]);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                AddSupplier addRes = js.Deserialize<AddSupplier>(returnData);
                if (addRes.Code == 0)
                {
                    // For suppliers the id comes straight from Data.id, not from a nested object
                    // as it does for members.
                    iId = addRes.Data.id;
                    return true;
                }
                else
                {
                    MessageBox.Show(addRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "添加供应商失败："
                 + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 供应商编辑
        /// </summary>
        /// <param name="lstInData"></param>
        /// <returns></returns>
        public bool SupplierEdit(List<string> lstInData)
        {
            //供应商编辑
            string httpUrl = S_URL + "/supplier/edit";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                // Same layout as SupplierAdd except that index 9 is now the supplier id and
                // providerPhone moves to index 10. Callers must build the list with that shift.
                pc.Add("name", lstInData[0]);
                pc.Add("letter", lstInData[1]);
                pc.Add("account", lstInData[2]);
                pc.Add("taxNo", lstInData[3]);
                pc.Add("contact", lstInData[4]);
                pc.Add("officeTel", lstInData[5]);
                pc.Add("mobileTel", lstInData[6]);
                pc.Add("email", lstInData[7]);
                pc.Add("address", lstInData[8]);
                pc.Add("id", lstInData[9]);
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("providerPhone", lstInData[10]);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                // Only the code matters for an edit; the reply is read as SimpleReturn.
                SimpleReturn updateRes = js.Deserialize<SimpleReturn>(returnData);
                if (updateRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(updateRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "编辑供应商失败："
                + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 删除供应商
        /// </summary>
        /// <param name="sId"></param>
        /// <returns></returns>
        public bool SupplierDelete(string sId)
        {
            //删除供应商
            string httpUrl = S_URL + "/supplier/del";
            WebClient MyWebClient = new WebClient();
            try
            {
                // Main.PROVIDER_ID is a number and goes in unescaped; only the caller's id passes
                // through FormValue. Deleting id 7 for provider 3 posts "providerId=3&id=7".
                string sData = "providerId=" + Main.PROVIDER_ID + "&id=" + FormValue(sId);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                SimpleReturn deleteRes = objson.Deserialize<SimpleReturn>(returnData);
                if (deleteRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(deleteRes.Message);
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "删除供应商失败："
                              + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 供应商列表
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="dtSupplier"></param>
        /// <returns></returns>
        public bool SupplierGet(int iSize, int iOffset, out DataTable dtSupplier)
        {
            // One of three methods that fill the same supplier table from /supplier/getSupplier.
            // This one pages with size and offset. Returns true with the filled table on Code 0;
            // otherwise it shows a dialog and returns false with an empty table.
            string httpUrl = S_URL + "/supplier/getSupplier";
            WebClient MyWebClient = new WebClient();
            //create datatable
            dtSupplier = new DataTable();
            // The columns have no type, so DataColumn's default of string applies and numeric ids
            // are stored as text. Their order must match the index writes in the loop below.
            dtSupplier.Columns.Add("id");
            dtSupplier.Columns.Add("providerId");
            dtSupplier.Columns.Add("name");
            dtSupplier.Columns.Add("contact");
            dtSupplier.Columns.Add("officeTel");
            dtSupplier.Columns.Add("mobileTel");
            dtSupplier.Columns.Add("email");
            dtSupplier.Columns.Add("address");
            dtSupplier.Columns.Add("letter");
            dtSupplier.Columns.Add("otherProviderMobile");
            try
            {
                DataRow drNew;
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                // size and offset select one page. For example, size 20 with offset 40 asks for
                // the third page of twenty.
                pc.Add("size", iSize.ToString());
                pc.Add("offset", iOffset.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                GetSupplier getRes = js.Deserialize<GetSupplier>(returnData);
                if (getRes.Code == 0)
                {
                    // Each SupplierData becomes one row, with fields written by column index in
                    // the order declared above.
                    foreach (SupplierData supData in getRes.Data.List)
                    {
                        drNew = dtSupplier.NewRow();
                        drNew[0] = supData.ID;
                        drNew[1] = supData.ProviderId;
                        drNew[2] = supData.Name;
                        drNew[3] = supData.Contact;
                        drNew[4] = supData.OfficeTel;
                        drNew[5] = supData.MobileTel;
                        drNew[6] = supData.Email;
                        drNew[7] = supData.Address;
                        drNew[8] = supData.Letter;
                        drNew[9] = supData.OtherProviderMobile;
                        dtSupplier.Rows.Add(drNew);
                    }
                    return true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                // Read failures are shown but not reported through UploadErr; only the write
                // methods in this class report.
                MessageBox.Show(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 供应商全部列表
        /// </summary>
        /// <param name="dtSupplier"></param>
        /// <returns></returns>
        public bool SupplierGetAll(out DataTable dtSupplier)
        {
            // Fills the same ten-column table as SupplierGet, but requests the list without
            // paging.
            string httpUrl = S_URL + "/supplier/getSupplier";
            WebClient MyWebClient = new WebClient();
            //create datatable
            dtSupplier = new DataTable();
            dtSupplier.Columns.Add("id");
            dtSupplier.Columns.Add("providerId");
            dtSupplier.Columns.Add("name");
            dtSupplier.Columns.Add("contact");
            dtSupplier.Columns.Add("officeTel");
            dtSupplier.Columns.Add("mobileTel");
            dtSupplier.Columns.Add("email");
            dtSupplier.Columns.Add("address");
            dtSupplier.Columns.Add("letter");
            dtSupplier.Columns.Add("otherProviderMobile");
            try
            {
                DataRow drNew;
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                // Sends isAll=all in place of size and offset. The loop below takes whatever list
                // the reply contains.
                pc.Add("isAll", "all");
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                GetSupplier getRes = js.Deserialize<GetSupplier>(returnData);
                if (getRes.Code == 0)
                {
                    foreach (SupplierData supData in getRes.Data.List)
                    {
                        drNew = dtSupplier.NewRow();
                        drNew[0] = supData.ID;
                        drNew[1] = supData.ProviderId;
                        drNew[2] = supData.Name;
                        drNew[3] = supData.Contact;
                        drNew[4] = supData.OfficeTel;
                        drNew[5] = supData.MobileTel;
                        drNew[6] = supData.Email;
                        drNew[7] = supData.Address;
                        drNew[8] = supData.Letter;
                        drNew[9] = supData.OtherProviderMobile;
                        dtSupplier.Rows.Add(drNew);
                    }
                    return true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 搜索供应商
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="dtSupplier"></param>
        /// <returns></returns>
        public bool SupplierSearch(string keyword, int iSize, int iOffset, out DataTable dtSupplier)
        {
            // Same table and endpoint as SupplierGet, with a keyword added to the paged request.
            string httpUrl = S_URL + "/supplier/getSupplier";
            WebClient MyWebClient = new WebClient();
            //create datatable
            dtSupplier = new DataTable();
            dtSupplier.Columns.Add("id");
            dtSupplier.Columns.Add("providerId");
            dtSupplier.Columns.Add("name");
            dtSupplier.Columns.Add("contact");
            dtSupplier.Columns.Add("officeTel");
            dtSupplier.Columns.Add("mobileTel");
            dtSupplier.Columns.Add("email");
            dtSupplier.Columns.Add("address");
            dtSupplier.Columns.Add("letter");
            dtSupplier.Columns.Add("otherProviderMobile");
            try
            {
                DataRow drNew;
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                // The keyword goes through UploadValues, which escapes it, so FormValue isn't
                // needed here.
                pc.Add("keyword", keyword);
                pc.Add("size", iSize.ToString());
                pc.Add("offset", iOffset.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                GetSupplier getRes = js.Deserialize<GetSupplier>(returnData);
                if (getRes.Code == 0)
                {
                    foreach (SupplierData supData in getRes.Data.List)
                    {
                        drNew = dtSupplier.NewRow();
                        drNew[0] = supData.ID;
                        drNew[1] = supData.ProviderId;
                        drNew[2] = supData.Name;
                        drNew[3] = supData.Contact;
                        drNew[4] = supData.OfficeTel;
                        drNew[5] = supData.MobileTel;
                        drNew[6] = supData.Email;
                        drNew[7] = supData.Address;
                        drNew[8] = supData.Letter;
                        drNew[9] = supData.OtherProviderMobile;
                        dtSupplier.Rows.Add(drNew);
                    }
                    return true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 供应商导入
        /// </summary>
        /// <param name="lstItem"></param>
        /// <returns></returns>
        public bool SupplierImport(List<SupplierImportInfo> lstItem)
        {
            //供应商导入
            string httpUrl = S_URL + "/supplier/importSupplier";
            // Posts imported suppliers as one JSON array. One code covers all rows, and an
            // exception is shown and reported at level "1".
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                // The items value is the JSON text of the list. A list with one item becomes a
                // JSON array holding one object.
                pc.Add("items", js.Serialize(lstItem));
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn insertRes = js.Deserialize<SimpleReturn>(returnData);
                if (insertRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(insertRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "导入供应商失败："
                  + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 订单上传
        /// </summary>
        /// <param name="iPayMethod"></param>
        /// <param name="sPayCode"></param>
        /// <param name="dActualMoney"></param>
        /// <param name="dShopMoney"></param>
        /// <param name="dDiscount"></param>
        /// <param name="sCard"></param>
        /// <param name="dCardPrice"></param>
        /// <param name="dWxPrice"></param>
        /// <param name="dAlipayPrice"></param>
        /// <param name="dRmbPrice"></param>
        /// <param name="dBankPrice"></param>
        /// <param name="dUnitPrice"></param>
        /// <param name="sCompany"></param>
        /// <param name="iOrderId"></param>
        /// <returns></returns>
        public SimpleReturn OrderAdd(List<OrderItem> lstProducts, int iPayMethod, string sPayCode,
            double dActualMoney, double dShopMoney, double dDiscount, string sCard, double dCardPrice,
            double dWxPrice, double dAlipayPrice, double dRmbPrice, double dBankPrice, double dUnitPrice,
            string sCompany, double dIntegral, out int iOrderId, out string sOrderSn)
        {
            // Outputs are defaulted first. iOrderId is 0 and sOrderSn is "" unless the server
            // creates the order. The returned Code is 0, the server's code, or -1 after an
            // exception.
            SimpleReturn srReturn = new SimpleReturn();
            iOrderId = 0;
            sOrderSn = "";
            // Creates the server order from cart lines and payment splits, which are passed in by
            // the caller or, for queued orders, by Order_Upload. Order_Upload stores the returned
            // id and order number locally to mark the order as uploaded.
            string httpUrl = S_URL + "/pay/create";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                // Every numeric argument is sent as the text produced by ToString(), which follows
                // the thread's current culture.
                pc.Add("payMethod", iPayMethod.ToString());
                // The cart lines are sent as one JSON array in items. Each OrderItem carries
                // barcode, spec id, quantity, prices, discount, bulk flag, weight and unit.
                pc.Add("items", js.Serialize(lstProducts));
                pc.Add("authCode", sPayCode);
                // totalAmount carries dActualMoney and shopAmount carries dShopMoney. The names
                // differ from the parameter names, so take care to keep the mapping when adding
                // fields.
                pc.Add("totalAmount", dActualMoney.ToString());
                pc.Add("shopAmount", dShopMoney.ToString());
                pc.Add("discount", dDiscount.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("card", sCard);
                // Per-method amounts follow: card, WeChat, Alipay, cash (rmb), bank and unit.
                // Order_Upload always passes 0 for bank.
                pc.Add("cardPrice", dCardPrice.ToString());
                pc.Add("wxPrice", dWxPrice.ToString());
                pc.Add("alipayPrice", dAlipayPrice.ToString());
                pc.Add("rmbPrice", dRmbPrice.ToString());
                pc.Add("bankPrice", dBankPrice.ToString());
                pc.Add("unitPrice", dUnitPrice.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("payCompany", sCompany);
                // shiftLogId ties the order to the shift log id currently held in
                // Main.CASHIER_LOG_ID.
                pc.Add("shiftLogId", Main.CASHIER_LOG_ID.ToString());
                pc.Add("integral", dIntegral.ToString());
                // sPayCode always goes in authCode. It is copied into payCode only when iPayMethod
                // is 8; otherwise payCode is sent empty. For example, method 8 with code "X1"
                // sends authCode=X1 and payCode=X1, while method 2 sends authCode=X1 and an empty
                // payCode.
                if (iPayMethod == 8)
                {
                    pc.Add("payCode", sPayCode);
                }
                else
                {
                    pc.Add("payCode", "");
                }

                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                AddOrder addRes = js.Deserialize<AddOrder>(returnData);
                srReturn.Code = addRes.Code;
                if (addRes.Code == 0)
                {
                    // On success, both the numeric server order id and the order serial number are
                    // returned.
                    iOrderId = addRes.Data.OrderId;
                    sOrderSn = addRes.Data.OrderSn;
                }
                else
                {
                    // A server refusal is logged locally as well as returned, so queued uploads
                    // leave a trace even without a dialog.
                    Log.Write("上传订单失败", addRes.Message);
                    srReturn.Message = addRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
                // This method logs locally, and it reports order failures at level "2", whereas
                // the other write methods here pass "1".
                Log.Write(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "上传订单失败："
                    + err.Message, "2");      
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 订单上传 食品
        /// </summary>
        /// <param name="iPayMethod"></param>
        /// <param name="sPayCode"></param>
        /// <param name="dActualMoney"></param>
        /// <param name="dShopMoney"></param>
        /// <param name="dDiscount"></param>
        /// <param name="sCard"></param>
        /// <param name="dCardPrice"></param>
        /// <param name="dWxPrice"></param>
        /// <param name="dAlipayPrice"></param>
        /// <param name="dRmbPrice"></param>
        /// <param name="dBankPrice"></param>
        /// <param name="dUnitPrice"></param>
        /// <param name="sCompany"></param>
        /// <param name="iOrderId"></param>
        /// <returns></returns>
        public SimpleReturn OrderAddFood(List<OrderItem> lstProducts, int iPayMethod, string sPayCode,
            double dActualMoney, double dShopMoney, double dDiscount, string sCard, double dCardPrice,
            double dWxPrice, double dAlipayPrice, double dRmbPrice, double dBankPrice, double dUnitPrice,
            string sCompany, double dIntegral, out int iOrderId, out string sOrderSn)
        {
            SimpleReturn srReturn = new SimpleReturn();
            iOrderId = 0;
            sOrderSn = "";
            // Sends the same fields and follows the same rules as OrderAdd, including the payCode
            // rule for method 8, but to the food order endpoint. Order_Upload picks between the
            // two by column 24 of the order row.
            string httpUrl = S_URL + "/pay/createFoodOrder";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("payMethod", iPayMethod.ToString());
                pc.Add("items", js.Serialize(lstProducts));
                pc.Add("authCode", sPayCode);
                pc.Add("totalAmount", dActualMoney.ToString());
                pc.Add("shopAmount", dShopMoney.ToString());
                pc.Add("discount", dDiscount.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("card", sCard);
                pc.Add("cardPrice", dCardPrice.ToString());
                pc.Add("wxPrice", dWxPrice.ToString());
                pc.Add("alipayPrice", dAlipayPrice.ToString());
                pc.Add("rmbPrice", dRmbPrice.ToString());
                pc.Add("bankPrice", dBankPrice.ToString());
                pc.Add("unitPrice", dUnitPrice.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("payCompany", sCompany);
                pc.Add("shiftLogId", Main.CASHIER_LOG_ID.ToString());
                pc.Add("integral", dIntegral.ToString());
                // Same rule as in OrderAdd: payCode is filled only for pay method 8.
                if (iPayMethod == 8)
                {
                    pc.Add("payCode", sPayCode);
                }
                else
                {
                    pc.Add("payCode", "");
                }

                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                AddOrder addRes = js.Deserialize<AddOrder>(returnData);
                srReturn.Code = addRes.Code;
                if (addRes.Code == 0)
                {
                    iOrderId = addRes.Data.OrderId;
                    sOrderSn = addRes.Data.OrderSn;
                }
                else
                {
                    Log.Write("上传订单失败", addRes.Message);
                    srReturn.Message = addRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
                Log.Write(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "上传订单失败："
                    + err.Message, "2");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 订单列表
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="goData"></param>
        /// <returns></returns>
        public bool OrderGet(int iSize, int iOffset, out GetOrder goData)
        {
            // goData stays null unless the server returns Code 0.
            goData = null;

            string httpUrl = S_URL + "/cashierOrder/getOrder";
            WebClient MyWebClient = new WebClient();
            try
            {
                // size and offset page the order list. All three values are integers and go into
                // the body unescaped, e.g. "providerId=3&size=20&offset=0".
                string sData = "providerId=" + Main.PROVIDER_ID + "&size=" + iSize + "&offset=" + iOffset;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetOrder orderRes = objson.Deserialize<GetOrder>(returnData);
                // A non-zero code returns false with no dialog and no log; only an exception shows
                // a message.
                if (orderRes.Code == 0)
                {
                    // The whole reply object is handed back, and callers read the orders from its
                    // Data.
                    goData = orderRes;
                    return true;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 订单搜索
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="keyword"></param>
        /// <param name="goData"></param>
        /// <returns></returns>
        public SimpleReturn OrderSearch(int iSize, int iOffset, string keyword, out GetOrder goData)
        {
            // Returns the server's code and message instead of a bool. goData is set only when the
            // code is 0, and -1 marks an exception. No dialog is shown.
            SimpleReturn srReturn = new SimpleReturn();

            goData = null;

            string httpUrl = S_URL + "/cashierOrder/getOrder";
            WebClient MyWebClient = new WebClient();
            try
            {
                // The keyword is the one value here that can contain arbitrary text, so it alone
                // goes through FormValue.
                string sData = "providerId=" + Main.PROVIDER_ID + "&size=" + iSize + "&offset=" + iOffset + "&keyword=" + FormValue(keyword);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetOrder orderRes = objson.Deserialize<GetOrder>(returnData);
                // The code is copied before it is checked, so callers can tell a server refusal
                // from an exception (-1).
                srReturn.Code = orderRes.Code;
                if (orderRes.Code == 0)
                {
                    goData = orderRes;
                }
                else
                {
                    srReturn.Message = orderRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 订单导入
        /// </summary>
        /// <param name="lstItem"></param>
        /// <returns></returns>
        public bool OrderImport(List<OrderImportInfo> lstItem)
        {
            //订单导入
            string httpUrl = S_URL + "/cashierOrder/importOrder";
            // Posts imported orders as one JSON array for Main's warehouse. Failures are shown and
            // reported at level "1".
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                // The items are serialized after the three id fields. Field order in a form body
                // doesn't change how the server reads the values.
                pc.Add("items", js.Serialize(lstItem));
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn insertRes = js.Deserialize<SimpleReturn>(returnData);
                if (insertRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(insertRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "导入订单失败："
                  + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 根据二维码获取订单
        /// </summary>
        /// <param name="sQRCode"></param>
        /// <param name="goData"></param>
        /// <returns></returns>
        public bool GetOrderByQRCode(string sQRCode, out GetOrder goData, out string sMsg)
        {
            // sMsg is "" on success. Otherwise it holds the server or exception message, and no
            // dialog is shown, so the caller decides how to present it.
            goData = null;
            sMsg = "";

            string httpUrl = S_URL + "/cashierOrder/getOrderByQRCode";
            WebClient MyWebClient = new WebClient();
            try
            {
                // The scanned text is escaped because a QR payload can contain characters such as
                // '&' or '='.
                string sData = "providerId=" + Main.PROVIDER_ID + "&qrCode=" + FormValue(sQRCode);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                // The reply is first read as SimpleReturn, so an error reply only has to match
                // code and message. The full GetOrder shape is parsed only after the code is 0.
                SimpleReturn simRes = objson.Deserialize<SimpleReturn>(returnData);
                if (simRes.Code != 0)
                {
                    sMsg = simRes.Message;
                    return false;
                }
                // The same JSON is parsed a second time into GetOrder. Its code check repeats the
                // first one, and sMsg is set if it somehow differs.
                GetOrder orderRes = objson.Deserialize<GetOrder>(returnData);
                if (orderRes.Code == 0)
                {
                    goData = orderRes;
                    return true;
                }
                sMsg = orderRes.Message;
            }
            catch (Exception err)
            {
                sMsg = err.Message;
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 订单撤销
        /// </summary>
        /// <param name="iOrderIds"></param>
        /// <returns></returns>
        public bool CloseOrder(List<int> iOrderIds)
        {
            //向服务器更新订单状态为已关闭
            string httpUrl = S_URL + "/businessOrder/updateOrderStatus";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();

                // The ids are joined into one string by Tools.ListToString and then escaped as a
                // single field value, cashierOrderIds, alongside the provider id.
                string sData = "providerId=" + Main.PROVIDER_ID + "&cashierOrderIds=" + FormValue(Tools.ListToString(iOrderIds));
                byte[] senddata = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                //发送请求
                byte[] returnData = MyWebClient.UploadData(httpUrl, "post", senddata);
                //返回内容
                string returnItem = Encoding.UTF8.GetString(returnData);
                // One reply covers all the listed orders. Code 0 returns true; anything else is
                // shown in a dialog.
                SimpleReturn updateRes = js.Deserialize<SimpleReturn>(returnItem);
                if (updateRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(updateRes.Message);
                }
            }
            catch (Exception err)
            {
                // Exceptions are shown but not reported through UploadErr.
                MessageBox.Show(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="sPayMethod"></param>
        /// <param name="sAmount"></param>
        /// <param name="sCard"></param>
        /// <param name="sAuthCode"></param>
        /// <returns></returns>
        public bool MemberDeposit(string sPayMethod, string sAmount, string sCard, string sAuthCode, string sTitle, string sContent, string sCompany)
        {
            // Records a member top-up. The money and pay method arrive as strings and are sent
            // unchanged, and the deposit is linked to Main's current shift log.
            string httpUrl = S_URL + "/member/deposit";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("payMethod", sPayMethod);
                pc.Add("amount", sAmount);
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("card", sCard);
                // The authCode field carries the scanned payment code; with cash it may simply be
                // empty.
                pc.Add("authCode", sAuthCode);
                pc.Add("title", sTitle);
                pc.Add("content", sContent);
                pc.Add("payCompany", sCompany);
                pc.Add("shiftLogId", Main.CASHIER_LOG_ID.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn depositRes = js.Deserialize<SimpleReturn>(returnData);
                if (depositRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(depositRes.Message);
                }
            }
            catch (Exception err)
            {
                // On an exception this method only logs and reports; the user sees no dialog, and
                // false is returned.
                Log.Write(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "会员充值失败："
                 + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 会员列表
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="getMember"></param>
        /// <returns></returns>
        public bool MemberGet(int iSize, int iOffset, out GetMember getMember)
        {
            // Same result pattern as the other list reads: bRet becomes true only for Code 0, and
            // getMember stays null otherwise.
            string httpUrl = S_URL + "/member/list";
            WebClient MyWebClient = new WebClient();
            getMember = null;
            bool bRet = false;
            try
            {
                // Paged member list for Main's current warehouse. Every value is an integer, so
                // nothing needs escaping.
                string sData = "providerId=" + Main.PROVIDER_ID + "&size=" + iSize + "&offset=" + iOffset + "&warehouseId=" + Main.WAREHOUSE_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetMember getRes = objson.Deserialize<GetMember>(returnData);
                if (getRes.Code == 0)
                {
                    getMember = getRes;

                    bRet = true;                    
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                // Exceptions go only to the console output, so a failed fetch returns false with
                // no dialog and no log file entry.
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 会员搜索
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="keyword"></param>
        /// <param name="getMember"></param>
        /// <returns></returns>
        public SimpleReturn MemberSearch(int iSize, int iOffset, string keyword, out GetMember getMember)
        {
            SimpleReturn srReturn = new SimpleReturn();

            string httpUrl = S_URL + "/member/list";
            WebClient MyWebClient = new WebClient();
            getMember = null;
            try
            {
                // This is the only member read that adds admin=admin. The keyword is escaped and
                // the integers are not.
                string sData = "providerId=" + Main.PROVIDER_ID + "&size=" + iSize + "&offset=" + iOffset
                    + "&keyword=" + FormValue(keyword) + "&warehouseId=" + Main.WAREHOUSE_ID + "&admin=admin";
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetMember getRes = objson.Deserialize<GetMember>(returnData);
                // The server's code is returned as is; getMember is filled only when it is 0.
                srReturn.Code = getRes.Code;
                if (getRes.Code == 0)
                {
                    getMember = getRes;
                }
                else
                {
                    srReturn.Message = getRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 会员全部列表
        /// </summary>
        /// <param name="getMember"></param>
        /// <returns></returns>
        public bool MemberGetAll(out GetMember getMember)
        {
            // Uses /member/getMember, a different path from the list and search methods, which
            // both use /member/list.
            string httpUrl = S_URL + "/member/getMember";
            WebClient MyWebClient = new WebClient();
            getMember = null;
            bool bRet = false;
            try
            {
                // No paging fields are sent; the request carries only provider and warehouse.
                string sData = "providerId=" + Main.PROVIDER_ID + "&warehouseId=" + Main.WAREHOUSE_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetMember getRes = objson.Deserialize<GetMember>(returnData);
                if (getRes.Code == 0)
                {
                    getMember = getRes;

                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 会员搜索
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="getMember"></param>
        /// <returns></returns>
        public SimpleReturn MemberSearchAll(string keyword, out GetMember getMember)
        {
            SimpleReturn srReturn = new SimpleReturn();

            string httpUrl = S_URL + "/member/list";
            WebClient MyWebClient = new WebClient();
            getMember = null;
            try
            {
                // No size or offset is sent, so this keyword search asks for matches without
                // paging.
                string sData = "providerId=" + Main.PROVIDER_ID  + "&keyword=" + FormValue(keyword) + "&warehouseId=" + Main.WAREHOUSE_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetMember getRes = objson.Deserialize<GetMember>(returnData);
                srReturn.Code = getRes.Code;
                if (getRes.Code == 0)
                {
                    getMember = getRes;
                }
                else
                {
                    srReturn.Message = getRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 分类添加
        /// </summary>
        /// <param name="sTypeName"></param>
        /// <param name="iPid"></param>
        /// <returns></returns>
        public bool TypeAdd(string sTypeName, int iPid, out int iId)
        {
            // iId stays 0 unless the category is created.
            iId = 0;

            //分类添加
            string httpUrl = S_URL + "/productType/add";
            WebClient MyWebClient = new WebClient();
            try
            {
                // typeName is escaped, while pid and the Main ids are integers inserted directly.
                // For example, name "A&B" under pid 3 posts typeName=A%26B&pid=3.
                string sData = "providerId=" + Main.PROVIDER_ID + "&userId=" + Main.USER_ID + "&typeName=" + FormValue(sTypeName)
                    + "&pid=" + iPid;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                AddType addRes = objson.Deserialize<AddType>(returnData);
                if (addRes.Code == 0)
                {
                    // The new category id is read from Data.id in the AddType reply.
                    iId = addRes.Data.id;

                    return true;
                }
                else
                {
                    MessageBox.Show(addRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "添加分类失败："
                + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 分类编辑
        /// </summary>
        /// <param name="sTypeName"></param>
        /// <param name="sPid"></param>
        /// <param name="sId"></param>
        /// <returns></returns>
        public bool TypeEdit(string sTypeName, string sPid, string sId)
        {
            //分类编辑
            string httpUrl = S_URL + "/productType/edit";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                // The parent and own ids arrive as strings and go through UploadValues, so no
                // manual escaping is needed.
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("typeName", sTypeName);
                pc.Add("pid", sPid);
                pc.Add("id", sId);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn addRes = js.Deserialize<SimpleReturn>(returnData);
                if (addRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(addRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "编辑分类失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 分类删除
        /// </summary>
        /// <param name="sId"></param>
        /// <returns></returns>
        public bool TypeDelete(string sId)
        {
            //分类删除
            string httpUrl = S_URL + "/productType/delete";
            WebClient MyWebClient = new WebClient();
            try
            {
                // Deletion is keyed only by id; no provider or user is sent.
                string sData = "id=" + FormValue(sId);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                SimpleReturn delRes = objson.Deserialize<SimpleReturn>(returnData);
                if (delRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(delRes.Message);
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "删除分类失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }
                

        /// <summary>
        /// 分类列表
        /// </summary>
        /// <param name="dtType"></param>
        /// <returns></returns>
        public bool TypeGet(out DataTable dtType)
        {
            // Fills a five-column category table from /productType/get. The table always has its
            // columns, and it has rows only on Code 0.
            string httpUrl = S_URL + "/productType/get";
            WebClient MyWebClient = new WebClient();
            //create datatable
            dtType = new DataTable();
            // Column order matches the row writes below: id, providerId, typeName, pid, full_name.
            dtType.Columns.Add("id");
            dtType.Columns.Add("providerId");
            dtType.Columns.Add("typeName");
            dtType.Columns.Add("pid");
            dtType.Columns.Add("full_name");
            try
            {
                DataRow drNew;
                string sData = "providerId=" + Main.PROVIDER_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                // GetType here names the reply class used for category lists, not Object.GetType.
                GetType getRes = objson.Deserialize<GetType>(returnData);
                if (getRes.Code == 0)
                {
                    // Each TypeData becomes one row, with FullName written into full_name.
                    foreach (TypeData typeData in getRes.Data.List)
                    {
                        drNew = dtType.NewRow();
                        drNew[0] = typeData.ID;
                        drNew[1] = typeData.ProviderId;
                        drNew[2] = typeData.TypeName;
                        drNew[3] = typeData.Pid;
                        drNew[4] = typeData.FullName;
                        dtType.Rows.Add(drNew);
                    }
                    return true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 分类搜索
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="dtType"></param>
        /// <returns></returns>
        public bool TypeSearch(string keyword, out DataTable dtType)
        {
            string httpUrl = S_URL + "/productType/get";
            WebClient MyWebClient = new WebClient();
            //create datatable
            dtType = new DataTable();
            dtType.Columns.Add("id");
            dtType.Columns.Add("providerId");
            dtType.Columns.Add("typeName");
            dtType.Columns.Add("pid");
            dtType.Columns.Add("full_name");
            try
            {
                DataRow drNew;
                // Same request as TypeGet with an escaped keyword added.
                string sData = "providerId=" + Main.PROVIDER_ID + "&keyword=" + FormValue(keyword);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetType getRes = objson.Deserialize<GetType>(returnData);
                if (getRes.Code == 0)
                {
                    foreach (TypeData typeData in getRes.Data.List)
                    {
                        drNew = dtType.NewRow();
                        drNew[0] = typeData.ID;
                        drNew[1] = typeData.ProviderId;
                        drNew[2] = typeData.TypeName;
                        drNew[3] = typeData.Pid;
                        drNew[4] = typeData.FullName;
                        dtType.Rows.Add(drNew);
                    }
                    return true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 分类导入
        /// </summary>
        /// <param name="lstItem"></param>
        /// <returns></returns>
        public bool TypeImport(List<TypeImportInfo> lstItem)
        {
            //分类导入
            string httpUrl = S_URL + "/productType/importType";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                // One JSON array carries every category row; the reply's single code covers them
                // all.
                pc.Add("items", js.Serialize(lstItem));
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn insertRes = js.Deserialize<SimpleReturn>(returnData);
                if (insertRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(insertRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "导入分类失败："
                   + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 添加拆分关系
        /// </summary>
        /// <param name="lstSplit"></param>
        /// <param name="iOASplitId"></param>
        /// <returns></returns>
        public bool SplitAdd(List<string> lstSplit, out int iOASplitId)
        {
            iOASplitId = 0; //拆分ID

            //拆分添加URL
            string httpUrl = S_URL + "/productSplit/add";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                // Posts a split relation between a larger and a smaller spec, and returns the new
                // relation id through iOASplitId.
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                // lstSplit is positional: 0 bigProductId, 1 bigProductPriceId, 2 bigProductName, 3
                // bigSpecReal, 4 smallProductId, 5 smallProductPriceId, 6 smallProductName, 7
                // smallSpecReal, 8 times. All nine must be present.
                pc.Add("bigProductId", lstSplit[0]);
                pc.Add("bigProductPriceId", lstSplit[1]);
                pc.Add("bigProductName", lstSplit[2]);
                pc.Add("bigSpecReal", lstSplit[3]);
                pc.Add("smallProductId", lstSplit[4]);
                pc.Add("smallProductPriceId", lstSplit[5]);
                pc.Add("smallProductName", lstSplit[6]);
                pc.Add("smallSpecReal", lstSplit[7]);
                pc.Add("times", lstSplit[8]);
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                AddSplit addRes = js.Deserialize<AddSplit>(returnData);
                if (addRes.Code == 0)
                {
                    // The relation id stays 0 unless the server returns Code 0.
                    iOASplitId = addRes.Data.id;
                    return true;
                }
                else
                {
                    MessageBox.Show(addRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "添加拆分失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 拆分规格对已绑定规格检查
        /// </summary>
        /// <param name="sBigProductPriceId"></param>
        /// <param name="sSmallProductPriceId"></param>
        /// <param name="bIsBigBind"></param>
        /// <param name="bIsSmallBind"></param>
        /// <returns></returns>
        public bool SplitCheckExist(string sBigProductPriceId, string sSmallProductPriceId,
            out bool bIsBigBind, out bool bIsSmallBind)
        {
            // Both flags start true, so any failure reports both specs as already bound. A caller
            // that refuses bound specs therefore refuses the split when the check itself fails.
            bIsBigBind = true;
            bIsSmallBind = true;

            string httpUrl = S_URL + "/productSplit/checkExist";
            WebClient MyWebClient = new WebClient();
            try
            {
                // Both spec ids are escaped separately, and neither provider nor user is sent.
                string sData = "bigProductPriceId=" + FormValue(sBigProductPriceId) + "&smallProductPriceId=" + FormValue(sSmallProductPriceId);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                SplitExist existRes = objson.Deserialize<SplitExist>(returnData);
                if (existRes.Code == 0)
                {
                    // The flags are overwritten only on Code 0, and then the method returns true.
                    bIsBigBind = existRes.Data.isBigBind;
                    bIsSmallBind = existRes.Data.isSmallBind;
                    return true;
                }
                else
                {
                    MessageBox.Show(existRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 拆分规格删除
        /// </summary>
        /// <param name="sId"></param>
        /// <returns></returns>
        public bool SplitDelete(string sId)
        {
            //拆分删除
            string httpUrl = S_URL + "/productSplit/delete";
            WebClient MyWebClient = new WebClient();
            try
            {
                // The body field is productSplitId, not id as in the other delete methods.
                string sData = "productSplitId=" + FormValue(sId);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                SimpleReturn delRes = objson.Deserialize<SimpleReturn>(returnData);
                if (delRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(delRes.Message);
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "删除拆分失败："
                      + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 产品添加
        /// </summary>
        /// <param name="sInData"></param>
        /// <param name="lstInPriceData"></param>
        /// <param name="iId"></param>
        /// <param name="lstProductPrice"></param>
        /// <returns></returns>
        public bool ProductAdd(List<string> sInData, List<ProductPriceItem> lstInPriceData,
            out int iId, out List<ProductPriceResultItem> lstProductPrice)
        {
            // iId stays 0, and lstProductPrice starts as an empty list, so callers never receive a
            // null list.
            iId = 0;
            lstProductPrice = new List<ProductPriceResultItem>();

            string httpUrl = S_URL + "/storeHouseProduct/addProduct";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                // sInData[0] supplies the warehouse id, so products can be added to a warehouse
                // other than Main.WAREHOUSE_ID.
                pc.Add("warehouseId", sInData[0]);
                pc.Add("product", sInData[1]);
                pc.Add("pinyinName", sInData[2]);
                pc.Add("productBh", sInData[3]);
                pc.Add("productTypeId", sInData[4]);
                pc.Add("productTypeName", sInData[5]);
                // Index 7 is skipped here and sent last as classEndId. The full layout is 0
                // warehouseId, 1 product, 2 pinyinName, 3 productBh, 4 productTypeId, 5
                // productTypeName, 6 classB, 7 classEndId, 8 brand, 9 basicUnit, 10 plu, 11
                // isBulk, 12 supplierId, 13 supplierName.
                pc.Add("classB", sInData[6]);
                pc.Add("brand", sInData[8]);
                pc.Add("basicUnit", sInData[9]);
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("plu", sInData[10]);
                pc.Add("isBulk", sInData[11]);
                // All spec rows go as one JSON array in items, so the product and its specs are
                // created by a single request.
                pc.Add("items", js.Serialize(lstInPriceData));
                pc.Add("supplierId", sInData[12]);
                pc.Add("supplierName", sInData[13]);
                pc.Add("classEndId", sInData[7]);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                AddProduct addRes = js.Deserialize<AddProduct>(returnData);
                if (addRes.Code == 0)
                {
                    // The server returns the new product id and a per-spec result list, which
                    // callers can use to map their local spec rows to server ids.
                    iId = addRes.Data.productId;
                    lstProductPrice = addRes.Data.priceResult;
                    return true;
                }
                else
                {
                    MessageBox.Show(addRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "添加产品失败："
                + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 产品编辑
        /// </summary>
        /// <param name="lstInData"></param>
        /// <param name="lstInPriceData"></param>
        /// <returns></returns>
        public bool ProductEdit(List<string> lstInData, List<ProductPriceItemEdit> lstInPriceData,
            out List<ProductPriceResultItem> lstProductPrice)
        {
            string httpUrl = S_URL + "/storeHouseProduct/editProduct";
            WebClient MyWebClient = new WebClient();
            // lstProductPrice starts empty and is replaced only on Code 0.
            lstProductPrice = new List<ProductPriceResultItem>();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                // Uses the same positional layout as ProductAdd, with index 7 again sent as
                // classEndId.
                pc.Add("warehouseId", lstInData[0]);
                pc.Add("product", lstInData[1]);
                pc.Add("pinyinName", lstInData[2]);
                pc.Add("productBh", lstInData[3]);
                pc.Add("productTypeId", lstInData[4]);
                pc.Add("productTypeName", lstInData[5]);
                pc.Add("classB", lstInData[6]);
                pc.Add("brand", lstInData[8]);
                pc.Add("basicUnit", lstInData[9]);
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("plu", lstInData[10]);
                pc.Add("isBulk", lstInData[11]);
                pc.Add("items", js.Serialize(lstInPriceData));
                pc.Add("supplierId", lstInData[12]);
                pc.Add("supplierName", lstInData[13]);
                pc.Add("classEndId", lstInData[7]);
                // Index 14 holds the product id; the list therefore needs 15 items.
                pc.Add("id", lstInData[14]);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                // The reply is parsed as AddProduct because an edit also returns priceResult for
                // the submitted specs.
                AddProduct editRes = js.Deserialize<AddProduct>(returnData);
                if (editRes.Code == 0)
                {
                    lstProductPrice = editRes.Data.priceResult;
                    return true;
                }
                else
                {
                    MessageBox.Show(editRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "编辑产品失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 产品删除
        /// </summary>
        /// <param name="sId"></param>
        /// <returns></returns>
        public bool ProductDelete(string sId)
        {
            //产品删除
            string httpUrl = S_URL + "/storeHouseProduct/deleteProduct";
            WebClient MyWebClient = new WebClient();
            try
            {
                // Deletes by product id alone; the id is escaped like every other caller-supplied
                // value in hand-built bodies.
                string sData = "id=" + FormValue(sId);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                SimpleReturn delRes = objson.Deserialize<SimpleReturn>(returnData);
                if (delRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(delRes.Message);
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "删除产品失败："
              + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 获取产品列表
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="gpProduct"></param>
        /// <returns></returns>
        public bool ProductGet(int iSize, int iOffset, out GetProduct gpProduct)
        {
            // Paged product list with no warehouse field, unlike ProductGetAll and ProductGetBulk,
            // which send Main's warehouse.
            string httpUrl = S_URL + "/storeHouseProduct/getProduct";
            WebClient MyWebClient = new WebClient();
            gpProduct = null;
            bool bRet = false;
            try
            {
                // Every value is an integer, so the body needs no escaping.
                string sData = "providerId=" + Main.PROVIDER_ID + "&size=" + iSize + "&offset=" + iOffset;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetProduct getRes = objson.Deserialize<GetProduct>(returnData);
                if (getRes.Code == 0)
                {
                    gpProduct = getRes;
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 获取所有产品列表
        /// </summary>
        /// <param name="gpProduct"></param>
        /// <returns></returns>
        public bool ProductGetAll(out GetProduct gpProduct)
        {
            string httpUrl = S_URL + "/storeHouseProduct/getProduct";
            WebClient MyWebClient = new WebClient();
            gpProduct = null;
            bool bRet = false;
            try
            {
                // Sends provider and warehouse without paging fields.
                string sData = "providerId=" + Main.PROVIDER_ID + "&warehouseId=" + Main.WAREHOUSE_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetProduct getRes = objson.Deserialize<GetProduct>(returnData);
                if (getRes.Code == 0)
                {
                    gpProduct = getRes;
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 获取称重商品列表
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="gppProduct"></param>
        /// <returns></returns>
        public bool ProductGetBulk(string keyword, int iSize, int iOffset, out GetProductPrice gppProduct)
        {
            // Lists weighed products: same endpoint as ProductGet, with isWeight=1 and a keyword.
            // The reply is parsed as spec rows (GetProductPrice), not as products.
            string httpUrl = S_URL + "/storeHouseProduct/getProduct";
            WebClient MyWebClient = new WebClient();
            gppProduct = null;
            bool bRet = false;
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("size", iSize.ToString());
                pc.Add("offset", iOffset.ToString());
                pc.Add("keyword", keyword);
                // isWeight=1 is the only difference from an ordinary paged keyword request.
                pc.Add("isWeight", "1");
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                GetProductPrice getRes = js.Deserialize<GetProductPrice>(returnData);
                if (getRes.Code == 0)
                {
                    gppProduct = getRes;
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 获取特价商品
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="iPageSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="gpbData"></param>
        /// <returns></returns>
        public bool GetProductBargain(string sKey, int iPageSize, int iOffset, out GetProductBargain gpbData)
        {
            gpbData = null;

            // Reads products on special offer for Main's warehouse, paged by iPageSize and
            // iOffset. Note that the endpoint path is spelled productBargin.
            string httpUrl = S_URL + "/storeHouseProduct/productBargin";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("size", iPageSize.ToString());
                pc.Add("offset", iOffset.ToString());
                // sKey goes through UploadValues, which escapes it.
                pc.Add("keyword", sKey);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                GetProductBargain grRes = js.Deserialize<GetProductBargain>(returnData);
                if (grRes.Code == 0)
                {
                    // The whole reply is returned, and callers read the rows from its Data.
                    gpbData = grRes;

                    return true;
                }
                else
                {
                    MessageBox.Show(grRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "编辑产品特价失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 编辑产品特价
        /// </summary>
        /// <param name="lstInData"></param>
        /// <returns></returns>
        public bool ProductBargainEdit(List<ProductPriceBargainItem> lstInData)
        {
            //修改产品特价URL
            string httpUrl = S_URL + "/storeHouseProduct/editProductBargin";
            // Saves special prices for a batch of spec rows in one request. The reply's code
            // covers the whole batch.
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                // Each ProductPriceBargainItem is one entry in the JSON array.
                pc.Add("items", js.Serialize(lstInData));
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn srReturn = js.Deserialize<SimpleReturn>(returnData);
                if (srReturn.Code == 0)
                {

                    return true;
                }
                else
                {
                    MessageBox.Show(srReturn.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "编辑产品特价失败："
                     + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 获取产品列表
        /// </summary>
        /// <param name="sWarehouseId"></param>
        /// <param name="gpProduct"></param>
        /// <returns></returns>
        public bool WarehouseProductGetAll(string sWarehouseId, out GetProduct gpProduct)
        {
            // Same product request as ProductGetAll, but for a caller-chosen warehouse. The
            // caller's warehouse id is escaped, while ProductGetAll uses Main's id unescaped.
            string httpUrl = S_URL + "/storeHouseProduct/getProduct";
            WebClient MyWebClient = new WebClient();
            gpProduct = null;
            bool bRet = false;
            try
            {
                string sData = "providerId=" + Main.PROVIDER_ID + "&warehouseId=" + FormValue(sWarehouseId);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetProduct getRes = objson.Deserialize<GetProduct>(returnData);
                if (getRes.Code == 0)
                {
                    gpProduct = getRes;
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 产品获取一条数据
        /// </summary>
        /// <param name="sProductId"></param>
        /// <param name="gpProductDetail"></param>
        /// <returns></returns>
        public bool ProductGetOne(string sProductId, out GetProductDetail gpProductDetail)
        {
            string httpUrl = S_URL + "/storeHouseProduct/productDetail";
            WebClient MyWebClient = new WebClient();
            gpProductDetail = null;
            bool bRet = false;
            try
            {
                // Fetches one product's detail by id. The reply is returned whole when the code is
                // 0.
                string sData = "providerId=" + Main.PROVIDER_ID + "&productId=" + FormValue(sProductId);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetProductDetail getRes = objson.Deserialize<GetProductDetail>(returnData);
                if (getRes.Code == 0)
                {
                    gpProductDetail = getRes;
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 菜品获取一条数据
        /// </summary>
        /// <param name="sFoodId"></param>
        /// <param name="gpFoodDetail"></param>
        /// <returns></returns>
        public bool FoodGetOne(string sFoodId, out GetFoodDetail gpFoodDetail)
        {
            string httpUrl = S_URL + "/food/foodDetail";
            WebClient MyWebClient = new WebClient();
            gpFoodDetail = null;
            bool bRet = false;
            try
            {
                // Fetches one dish's detail from the food endpoint, following the same pattern as
                // ProductGetOne.
                string sData = "providerId=" + Main.PROVIDER_ID + "&foodId=" + FormValue(sFoodId);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetFoodDetail getRes = objson.Deserialize<GetFoodDetail>(returnData);
                if (getRes.Code == 0)
                {
                    gpFoodDetail = getRes;
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 按分类获取产品列表
        /// </summary>
        /// <param name="sProductTypeId"></param>
        /// <param name="gpProduct"></param>
        /// <returns></returns>
        public bool TypeProductGet(string sProductTypeId, out GetProduct gpProduct)
        {
            string httpUrl = S_URL + "/storeHouseProduct/getProduct";
            WebClient MyWebClient = new WebClient();
            gpProduct = null;
            bool bRet = false;
            try
            {
                // Sends isAll=all together with the type id, asking for every product of that type
                // in Main's warehouse without paging.
                string sData = "providerId=" + Main.PROVIDER_ID + "&warehouseId=" + Main.WAREHOUSE_ID
                    + "&productTypeId=" + FormValue(sProductTypeId) + "&isAll=all";
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetProduct getRes = objson.Deserialize<GetProduct>(returnData);
                if (getRes.Code == 0)
                {
                    gpProduct = getRes;
                    bRet = true;
                }
                else if (getRes.Message != null)
                {
                    // Server refusals are logged rather than shown, and only when a message is
                    // present; a refusal without one leaves no trace.
                    Log.Write(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 获取产品规格列表
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="gpProductPrice"></param>
        /// <returns></returns>
        public bool ProductPriceGet(int iSize, int iOffset, out GetProductPrice gpProductPrice)
        {
            string httpUrl = S_URL + "/storeHouseProduct/getProductPrice";
            WebClient MyWebClient = new WebClient();
            gpProductPrice = null;
            bool bRet = false;
            try
            {
                // Paged spec list for Main's warehouse; every value is an integer.
                string sData = "providerId=" + Main.PROVIDER_ID + "&size=" + iSize + "&offset=" + iOffset + "&warehouseId=" + Main.WAREHOUSE_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetProductPrice getRes = objson.Deserialize<GetProductPrice>(returnData);
                if (getRes.Code == 0)
                {
                    gpProductPrice = getRes;
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 搜索产品规格
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="keyword"></param>
        /// <param name="gpProductPrice"></param>
        /// <returns></returns>
        public SimpleReturn ProductPriceSearch(int iSize, int iOffset, string keyword, out GetProductPrice gpProductPrice)
        {
            SimpleReturn srReturn = new SimpleReturn();

            string httpUrl = S_URL + "/storeHouseProduct/getProductPrice";
            WebClient MyWebClient = new WebClient();
            gpProductPrice = null;
            try
            {
                // The keyword is the only escaped value; paging and ids are integers.
                string sData = "providerId=" + Main.PROVIDER_ID + "&size=" + iSize + "&offset=" + iOffset + "&keyword=" + FormValue(keyword)
                    + "&warehouseId=" + Main.WAREHOUSE_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetProductPrice getRes = objson.Deserialize<GetProductPrice>(returnData);
                // The server's code is returned; gpProductPrice is set only when it is 0.
                srReturn.Code = getRes.Code;
                if (getRes.Code == 0)
                {
                    gpProductPrice = getRes;
                }
                else
                {
                    srReturn.Message = getRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 搜索产品规格
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="gpProductPrice"></param>
        /// <returns></returns>
        public SimpleReturn ProductPriceSearch(string keyword, out GetProductPrice gpProductPrice)
        {
            SimpleReturn srReturn = new SimpleReturn();

            string httpUrl = S_URL + "/storeHouseProduct/getProductPrice";
            WebClient MyWebClient = new WebClient();
            gpProductPrice = null;
            try
            {
                // This overload drops paging and sends only provider, keyword and warehouse.
                string sData = "providerId=" + Main.PROVIDER_ID + "&keyword=" + FormValue(keyword)
                    + "&warehouseId=" + Main.WAREHOUSE_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetProductPrice getRes = objson.Deserialize<GetProductPrice>(returnData);
                srReturn.Code = getRes.Code;
                if (getRes.Code == 0)
                {
                    gpProductPrice = getRes;
                }
                else
                {
                    srReturn.Message = getRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
                // Exceptions here go to the log file, where the paged overload writes to the
                // console.
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 搜索菜品规格
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="gpFoodPrice"></param>
        /// <returns></returns>
        public SimpleReturn FoodPriceSearch(string keyword, out GetFoodPrice gpFoodPrice)
        {
            SimpleReturn srReturn = new SimpleReturn();

            // Same keyword search as ProductPriceSearch, against the food spec endpoint and parsed
            // as GetFoodPrice.
            string httpUrl = S_URL + "/food/getFoodPrice";
            WebClient MyWebClient = new WebClient();
            gpFoodPrice = null;
            try
            {
                string sData = "providerId=" + Main.PROVIDER_ID + "&keyword=" + FormValue(keyword)
                    + "&warehouseId=" + Main.WAREHOUSE_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetFoodPrice getRes = objson.Deserialize<GetFoodPrice>(returnData);
                srReturn.Code = getRes.Code;
                if (getRes.Code == 0)
                {
                    gpFoodPrice = getRes;
                }
                else
                {
                    srReturn.Message = getRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 获取产品规格列表
        /// </summary>
        /// <param name="gpProductPrice"></param>
        /// <returns></returns>
        public bool ProductPriceGetAll(out GetProductPrice gpProductPrice)
        {
            string httpUrl = S_URL + "/storeHouseProduct/getProductPrice";
            WebClient MyWebClient = new WebClient();
            gpProductPrice = null;
            bool bRet = false;
            try
            {            
                JavaScriptSerializer js = new JavaScriptSerializer();
                // Raises JavaScriptSerializer's default MaxJsonLength so that a full export larger
                // than the default still deserializes. The other list methods keep the default.
                js.MaxJsonLength = Int32.MaxValue;
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                // export=true, together with provider and warehouse, requests every spec row in
                // one reply.
                pc.Add("export", "true");
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                GetProductPrice getRes = js.Deserialize<GetProductPrice>(returnData);
                if (getRes.Code == 0)
                {
                    gpProductPrice = getRes;
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 获取产品规格列表
        /// </summary>
        /// <param name="sWarehouseId"></param>
        /// <param name="gpProductPrice"></param>
        /// <returns></returns>
        public bool ProductPriceGetAll(string sWarehouseId, out GetProductPrice gpProductPrice)
        {
            string httpUrl = S_URL + "/storeHouseProduct/getProductPrice";
            WebClient MyWebClient = new WebClient();
            gpProductPrice = null;
            bool bRet = false;
            try
            {
                // Export request for a caller-chosen warehouse. The serializer built below keeps
                // the default MaxJsonLength.
                string sData = "providerId=" + Main.PROVIDER_ID + "&export=true&warehouseId=" + FormValue(sWarehouseId);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetProductPrice getRes = objson.Deserialize<GetProductPrice>(returnData);
                if (getRes.Code == 0)
                {
                    gpProductPrice = getRes;
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 产品规格删除
        /// </summary>
        /// <param name="sId"></param>
        /// <returns></returns>
        public bool ProductPriceDelete(string sId)
        {
            //产品规格删除
            string httpUrl = S_URL + "/storeHouseProduct/deleteProductPrice";
            WebClient MyWebClient = new WebClient();
            try
            {
                // The spec id is escaped, while provider and user are integers from Main.
                string sData = "productPriceId=" + FormValue(sId) + "&providerId=" + Main.PROVIDER_ID
                    + "&userId=" + Main.USER_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                SimpleReturn delRes = objson.Deserialize<SimpleReturn>(returnData);
                if (delRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(delRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "删除产品规格记录失败："
                 + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 产品规格导入
        /// </summary>
        /// <param name="lstItem"></param>
        /// <returns></returns>
        public bool ProductPriceImport(string sIsCategory, string sIsSupplier, 
            List<ProductPriceImportInfo> lstItem)
        {
            //产品规格导入
            string httpUrl = S_URL + "/storeHouseProduct/importProductPrice";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                // The items JSON is converted to UTF-8 bytes and then to Base64, so the server
                // receives only Base64 characters. For example, an empty list "[]" becomes "W10=".
                byte[] bytesToEncode = Encoding.GetEncoding("UTF-8").GetBytes(
                    js.Serialize(lstItem));
                pc.Add("items", Convert.ToBase64String(bytesToEncode));
                // isCategory and isSupplier arrive as strings from the caller and are sent as
                // given.
                pc.Add("isCategory", sIsCategory);
                pc.Add("isSupplier", sIsSupplier);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn insertRes = js.Deserialize<SimpleReturn>(returnData);
                if (insertRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(insertRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "导入产品规格记录失败："
                 + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 调整产品数量
        /// </summary>
        /// <param name="lstItem"></param>
        /// <returns></returns>
        public SimpleReturn ModifyProductNum(List<ProductNum> lstItem)
        {
            // Preset return value that is used only if an exception happens before the reply is
            // parsed.
            SimpleReturn srReturn = new SimpleReturn();
            
            string httpUrl = S_URL + "/allocate/operateProductPrice";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();

                // The list goes in a field named item, singular, as escaped JSON inside a
                // hand-built body.
                string sData = "providerId=" + Main.PROVIDER_ID + "&userId="
                    + Main.USER_ID + "&item=" + FormValue(js.Serialize(lstItem));
                byte[] senddata = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                //发送请求
                byte[] returnData = MyWebClient.UploadData(httpUrl, "post", senddata);
                //返回内容
                string returnItem = Encoding.UTF8.GetString(returnData);
                SimpleReturn insertRes = js.Deserialize<SimpleReturn>(returnItem);
                // The parsed reply becomes the return value as it is, so the server's code and
                // message pass straight through, including refusals.
                srReturn = insertRes;
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
                Log.Write(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "修改产品数量失败："
                            + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 商品盘点
        /// </summary>
        /// <param name="lstItem"></param>
        /// <returns></returns>
        public bool ProductPriceCheck(string sRemark, List<ProductPriceCheckInfo> lstItem)
        {
            //商品盘点
            string httpUrl = S_URL + "/storeHouseProduct/checkProduct";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                // The remark goes with the counted rows in one request for Main's warehouse.
                pc.Add("remark", sRemark);
                pc.Add("items", js.Serialize(lstItem));
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn insertRes = js.Deserialize<SimpleReturn>(returnData);
                if (insertRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(insertRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "导入产品规格记录失败："
                 + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 分店列表查询
        /// </summary>
        /// <param name="dtWarehouse"></param>
        /// <returns></returns>
        public bool WarehouseGet(out DataTable dtWarehouse)
        {
            // Fills a three-column warehouse table; the table keeps its columns even when the
            // request fails.
            string httpUrl = S_URL + "/business/getWareHouse";
            WebClient MyWebClient = new WebClient();
            dtWarehouse = new DataTable();
            // Column order matches the writes below: id, warehouse_name, is_default.
            dtWarehouse.Columns.Add("id");
            dtWarehouse.Columns.Add("warehouse_name");
            dtWarehouse.Columns.Add("is_default");
            DataRow drNew;

            bool bRet = false;
            try
            {
                string sData = "providerId=" + Main.PROVIDER_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetWarehouse getRes = objson.Deserialize<GetWarehouse>(returnData);
                if (getRes.Code == 0)
                {
                    // The rows come from Data.Warehouse rather than Data.List.
                    foreach (WarehouseData wData in getRes.Data.Warehouse)
                    {
                        drNew = dtWarehouse.NewRow();
                        drNew[0] = wData.ID;
                        drNew[1] = wData.WarehouseName;
                        drNew[2] = wData.IsDefault;
                        dtWarehouse.Rows.Add(drNew);
                    }
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 调货
        /// </summary>
        /// <param name="lstData"></param>
        /// <returns></returns>
        public bool Cargo(List<string> lstData, List<TransferProductItem> items)
        {
            //转仓
            string httpUrl = S_URL + "/allocate/cargo";
            WebClient MyWebClient = new WebClient();
            bool bRet = false;
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                // lstData is positional: 0 fromWarehouseId, 1 fromWarehouseName, 2 toWarehouseId,
                // 3 toWarehouseName. The goods moved go separately as the items JSON.
                pc.Add("fromWarehouseId", lstData[0]);
                pc.Add("fromWarehouseName", lstData[1]);
                pc.Add("toWarehouseId", lstData[2]);
                pc.Add("toWarehouseName", lstData[3]);
                pc.Add("items", js.Serialize(items));
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn srReturn = js.Deserialize<SimpleReturn>(returnData);
                if (srReturn.Code == 0)
                {
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(srReturn.Message);
                }
            }
            catch (Exception err)
            {
                // Exceptions are logged and reported but not shown; false is returned through
                // bRet.
                Log.Write(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "调货失败："
                + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="sOrderId"></param>
        /// <param name="sPayStatus"></param>
        /// <returns></returns>
        public bool RefundOrder(string sOrderId, string sPayStatus, string sReturnPrice, List<RefundOrder> lstSubOrders)
        {
            //退货
            string httpUrl = S_URL + "/cashierOrder/refundOrder";
            WebClient MyWebClient = new WebClient();
            bool bRet = false;
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                // The order id, pay status and refund amount are caller strings. The refunded
                // lines go as the items JSON.
                pc.Add("orderId", sOrderId);
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("payStatus", sPayStatus);
                pc.Add("returnPrice", sReturnPrice);
                pc.Add("items", js.Serialize(lstSubOrders));
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn srReturn = js.Deserialize<SimpleReturn>(returnData);
                if (srReturn.Code == 0)
                {
                    bRet = true;
                }
                else
                {
                    MessageBox.Show(srReturn.Message);
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "退货失败："
                            + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 添加交接班日志
        /// </summary>
        /// <returns></returns>
        public SimpleReturn ShiftLogAdd(string sProviderId, string sUserId, string sWarehouseId, 
            string sStandbyAmount, string sMac, out int iId)
        {
            // Starts a shift log. Unlike the other writers, provider, user and warehouse come from
            // the arguments rather than from Main.
            SimpleReturn srReturn = new SimpleReturn();
            iId = 0;

            string httpUrl = S_URL + "/shiftLog/add";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", sProviderId);
                pc.Add("userId", sUserId);
                pc.Add("warehouseId", sWarehouseId);
                pc.Add("standbyAmount", sStandbyAmount);
                // The machine address is sent with the opening standby amount.
                pc.Add("macAddress", sMac);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                AddShiftLog addRes = js.Deserialize<AddShiftLog>(returnData);
                srReturn.Code = addRes.Code;
                if (addRes.Code == 0)
                {
                    // iId is the new shift log's id and stays 0 when no log is created.
                    iId = addRes.Data.ID;
                }
                else
                {
                    srReturn.Message = addRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;

                // The failure report still uses Main's provider, shop name and machine code, not
                // the arguments.
                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "添加交接班日志失败："
                            + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 交接班日志更新
        /// </summary>
        /// <param name="sInData"></param>
        /// <returns></returns>
        public SimpleReturn ShiftLogUpdate(List<string> sInData)
        {
            SimpleReturn srReturn = new SimpleReturn();

            string httpUrl = S_URL + "/shiftLog/quit";
            WebClient MyWebClient = new WebClient();
            try
            {
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                // sInData is positional: 0 standbyAmount, 1 cardAmount, 2 wxAmount, 3
                // alipayAmount, 4 rmbAmount, 5 totalAmount, 6 returnAmount, 7 the shift log id to
                // close.
                pc.Add("standbyAmount", sInData[0]);
                pc.Add("cardAmount", sInData[1]);
                pc.Add("wxAmount", sInData[2]);
                pc.Add("alipayAmount", sInData[3]);
                pc.Add("rmbAmount", sInData[4]);
                pc.Add("totalAmount", sInData[5]);
                pc.Add("returnAmount", sInData[6]);
                pc.Add("id", sInData[7]);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                SimpleReturn updateRes = objson.Deserialize<SimpleReturn>(returnData);
                // The server's reply is returned directly, with its code and message.
                srReturn = updateRes;
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "更新交接班日志失败："
                             + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 获取支付公司
        /// </summary>
        /// <param name="sCompany"></param>
        /// <returns></returns>
        public SimpleReturn GetPayMethod(int iCode, out string sCompany)
        {
            SimpleReturn srReturn = new SimpleReturn();
            sCompany = "";

            string httpUrl = S_URL + "/login/payMethod";
            WebClient MyWebClient = new WebClient();
            try
            {
                // Empty body: the endpoint returns every pay method, and the match is done on this
                // side.
                string sData = "";
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetPayMethod getRes = objson.Deserialize<GetPayMethod>(returnData);
                srReturn.Code = getRes.Code;
                if (getRes.Code == 0)
                {
                    // Takes the company of the first entry whose Code equals iCode. For example,
                    // with entries (1,"A") and (3,"B"), iCode 3 yields "B". With no match, the
                    // result is still Code 0 and sCompany is "".
                    foreach (PayMethodInfo payInfo in getRes.Data.List)
                    {
                        if (iCode == payInfo.Code)
                        {
                            sCompany = payInfo.Company;
                            break;
                        }
                    }
                }
                else
                {
                    srReturn.Message = getRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "获取支付公司失败："
                     + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 称重商品批量编辑
        /// </summary>
        /// <param name="lstInData"></param>
        /// <returns></returns>
        public bool GoodsBulkEdit(List<ProductPriceBulkItem> lstInData)
        {
            string httpUrl = S_URL + "/storeHouseProduct/editWeight";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                // The weighed-goods rows are sent as one JSON array for Main's warehouse.
                pc.Add("items", js.Serialize(lstInData));
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn editRes = js.Deserialize<SimpleReturn>(returnData);
                if (editRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(editRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "编辑称重商品失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 错误上传
        /// </summary>
        /// <param name="sError"></param>
        public void UploadErr(string sProviderId, string sProviderName,
            string sMachineCode, string sError, string sLevel)
        {
            // Posts an error report with provider, shop, machine, text and level. It never throws:
            // every failure is only logged locally, which lets the other methods call it from
            // inside their own catch blocks.
            string httpUrl = S_URL + "/machineError/error";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", sProviderId);
                pc.Add("providerName", sProviderName);
                pc.Add("machineCode", sMachineCode);
                pc.Add("error", sError);
                pc.Add("level", sLevel);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn deleteRes = js.Deserialize<SimpleReturn>(returnData);
                // The server's message is logged even when the report succeeded.
                Log.Write("上传错误信息", deleteRes.Message);
            }
            catch (Exception err)
            {
                // If the report itself fails, only the local log keeps the original error text,
                // which is embedded in sError.
                Log.Write("上传错误信息", err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
        }

        /// <summary>
        /// 更新获取
        /// </summary>
        /// <param name="sVersionNumber"></param>
        /// <param name="iType"></param>
        /// <param name="guVersionInfo"></param>
        /// <returns></returns>
        public bool UpdateGet(string sVersionNumber, int iType, out VersionInfo guVersionInfo)
        {
            string httpUrl = S_URL + "/login/checkUpdate";
            WebClient MyWebClient = new WebClient();
            bool bRet = false;
            guVersionInfo = null;
            try
            {
                // style=1 and bits=32 are fixed, and only the version string and type vary.
                // Version "1.2.3" with type 2 posts "versionNumber=1.2.3&style=1&type=2&bits=32".
                string sData = "versionNumber=" + FormValue(sVersionNumber) + "&style=1&type=" + iType + "&bits=32";
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetUpdate getRes = objson.Deserialize<GetUpdate>(returnData);
                if (getRes.Code == 0)
                {
                    // A Code 0 reply with no Data returns false and shows nothing; guVersionInfo
                    // stays null.
                    if (getRes.Data != null)
                    {
                        guVersionInfo = getRes.Data.Version;
                        bRet = true;
                    }
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 类别积分获取
        /// </summary>
        /// <param name="iSize"></param>
        /// <param name="iOffset"></param>
        /// <param name="keyword"></param>
        /// <param name="getTypeScore"></param>
        /// <returns></returns>
        public bool TypeScoreGet(int iSize, int iOffset, string keyword, out GetTypeScore getTypeScore)
        {
            string httpUrl = S_URL + "/memberScore/typeScore";
            WebClient MyWebClient = new WebClient();
            getTypeScore = null;
            bool bRet = false;
            try
            {
                // Paged category-points rules for Main's warehouse, with an escaped keyword.
                string sData = "providerId=" + Main.PROVIDER_ID + "&size=" + iSize + "&offset=" + iOffset
                    + "&warehouseId=" + Main.WAREHOUSE_ID + "&keyword=" + FormValue(keyword);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetTypeScore getRes = objson.Deserialize<GetTypeScore>(returnData);
                if (getRes.Code == 0)
                {
                    getTypeScore = getRes;

                    bRet = true;
                }
                else
                {
                    MessageBox.Show(getRes.Message);
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }

        /// <summary>
        /// 类别积分录入
        /// </summary>
        /// <param name="lstInData"></param>
        /// <returns></returns>
        public bool TypeScoreAdd(List<TypeScoreGetData> lstInData)
        {
            string httpUrl = S_URL + "/memberScore/addTypeScore";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                // The rules are sent as one JSON array; one code covers all of them.
                pc.Add("items", js.Serialize(lstInData));
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                SimpleReturn addRes = js.Deserialize<SimpleReturn>(returnData);
                if (addRes.Code == 0)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show(addRes.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                UploadErr(Main.PROVIDER_ID.ToString(), Main.SHOP_NAME, Main.MACHINE_CODE, "添加类别积分规则失败："
                    + err.Message, "1");
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 单个类别积分获取
        /// </summary>
        /// <param name="sProductTypeId"></param>
        /// <returns></returns>
        public SimpleReturn TypeScoreGetOne(string sProductTypeId, out GetTypeScoreSingle getTypeScore)
        {
            SimpleReturn srReturn = new SimpleReturn();

            string httpUrl = S_URL + "/memberScore/findScore";
            WebClient MyWebClient = new WebClient();
            getTypeScore = null;
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                // Looks up the points rule of one product type, and returns the server code with
                // the rule on success.
                pc.Add("productTypeId", sProductTypeId);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                GetTypeScoreSingle getRes = js.Deserialize<GetTypeScoreSingle>(returnData);
                srReturn.Code = getRes.Code;
                if (getRes.Code == 0)
                {
                    getTypeScore = getRes;
                }
                else
                {
                    srReturn.Message = getRes.Message;
                    // A refusal is both returned in the message and logged.
                    Log.Write(getRes.Message);
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
                Console.WriteLine(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }
        #region 数据下载
        /// <summary>
        /// 类别下载处理
        /// </summary>
        /// <param name="gcRes"></param>
        /// <returns></returns>
        bool ProcessClassDownload(ref GetClass gcRes)
        {
            try
            {
                // Each Process method opens its own local database object and writes rows one at a
                // time; the caller passes the parsed server reply by ref.
                Mysql.MysqlDatabase pxDB = new Mysql.MysqlDatabase(null);
                foreach (ProductType ptData in gcRes.Data.List)
                {
                    string sTypeName = ptData.Name;
                    // Types are matched by name, not by server id. A name already present locally
                    // is left unchanged, so renames on the server appear locally as new types.
                    string sTypeId = pxDB.GetOneDataNoDel("product_type", "type_name", sTypeName, "id");
                    if (sTypeId == "")
                    {
                        // InsertOneType takes a positional list: provider id, name, "0", three
                        // empty strings, "2", "50" and the server's code. The meaning of each slot
                        // is defined by InsertOneType.
                        List<string> lstType = new List<string>();
                        lstType.Add(Main.PROVIDER_ID.ToString());
                        lstType.Add(sTypeName);
                        lstType.Add("0");
                        lstType.Add("");
                        lstType.Add("");
                        lstType.Add("");
                        lstType.Add("2");
                        lstType.Add("50");
                        lstType.Add(ptData.Code.ToString());
                        bool bIns = pxDB.InsertOneType(lstType);
                        if (!bIns)
                        {
                            Log.Write("插入商品种类" + sTypeName + "失败！");
                            // Stops at the first failed insert. Types inserted earlier in the loop
                            // stay in the local store.
                            return false;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 商品规格下载
        /// </summary>
        /// <param name="gpRes"></param>
        /// <returns></returns>
        bool ProcessProductDownload(ref GetProduct gpRes)
        {
            try
            {
                Mysql.MysqlDatabase pxDB = new Mysql.MysqlDatabase(null);
                foreach (ProductData pData in gpRes.Data.List)
                {
                    // Local products are matched on product_id equal to the server id. An empty
                    // lookup result chooses the insert branch.
                    int iRealId = pData.ID;
                    string sReadId = pxDB.GetOneDataNoDelLocal("product", "product_id", iRealId.ToString(), "id");
                    if (sReadId == "")
                    {
                        // Logs each server id that is about to be inserted.
                        Log.Write("商品ID" + iRealId.ToString());
                        List<string> lstProduct = new List<string>();
                        lstProduct.Add(pData.ProviderId.ToString());
                        lstProduct.Add(pData.WarehouseId.ToString());
                        lstProduct.Add(pData.ID.ToString());
                        string sProductName = pData.Product;
                        // Single quotes and backslashes are removed from the name before it is
                        // stored, e.g. "Tom's\\Shop" becomes "TomsShop". The same cleaned name is
                        // stored on each spec row.
                        int iPos = sProductName.IndexOf("'");
                        if (iPos > -1)
                        {
                            sProductName = sProductName.Replace("'", "");
                        }
                        iPos = sProductName.IndexOf("\\");
                        if (iPos > -1)
                        {
                            sProductName = sProductName.Replace("\\", "");
                        }
                        lstProduct.Add(sProductName);
                        // Product number and units are trimmed; the other fields in this list are
                        // fixed placeholders or timestamps.
                        lstProduct.Add(pData.ProductBh.Trim());
                        lstProduct.Add("");
                        lstProduct.Add("0");
                        lstProduct.Add("");
                        lstProduct.Add("");
                        lstProduct.Add("");
                        lstProduct.Add(pData.BasicUnit.Trim());
                        lstProduct.Add(pData.BasicUnit.Trim());
                        lstProduct.Add("0.00");
                        // Both timestamps are the local time of this sync, in yyyy-MM-dd HH:mm:ss
                        // format.
                        lstProduct.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        lstProduct.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        lstProduct.Add("0");
                        lstProduct.Add("0000");
                        lstProduct.Add("");
                        lstProduct.Add("");
                        lstProduct.Add("0");
                        lstProduct.Add("");
                        long lProductId = 0;
                        // Inserts the product row; the spec rows below carry the server product id
                        // as their link.
                        bool bInsert = pxDB.InsertOneGoods(lstProduct, null, out lProductId, false);
                        if (!bInsert)
                        {
                            Log.Write("插入商品" + sProductName + "失败！");
                            return false;
                        }
                        // Every spec of a newly inserted product is inserted without a lookup
                        // first.
                        foreach (ProductSubData psInfo in pData.ProductPriceOneVoList)
                        {
                            List<string> lstPriceData = new List<string>();
                            lstPriceData.Add(psInfo.ProviderId.ToString());
                            lstPriceData.Add(psInfo.WarehouseId.ToString());
                            lstPriceData.Add(psInfo.ProductId.ToString());
                            lstPriceData.Add(sProductName);
                            // Spec titles are cleaned the same way as product names, by removing '
                            // and \.
                            string sPriceTitle = psInfo.SpecReal;
                            int iPricePos = sPriceTitle.IndexOf("'");
                            if (iPricePos > -1)
                            {
                                sPriceTitle = sPriceTitle.Replace("'", "");
                            }
                            iPricePos = sPriceTitle.IndexOf("\\");
                            if (iPricePos > -1)
                            {
                                sPriceTitle = sPriceTitle.Replace("\\", "");
                            }
                            lstPriceData.Add(sPriceTitle);
                            lstPriceData.Add(psInfo.RetailPrice.ToString());
                            lstPriceData.Add(psInfo.WholesalePrice.ToString());
                            lstPriceData.Add(psInfo.SpecialPrice.ToString());
                            lstPriceData.Add(psInfo.PurchasingPrice.ToString());
                            lstPriceData.Add(psInfo.Unit.ToString());
                            // This slot is "0" for specs of new products, where the insert in the
                            // update branch sends psInfo.Num.
                            lstPriceData.Add("0");
                            lstPriceData.Add(psInfo.BarCode.ToString());
                            lstPriceData.Add("2");
                            lstPriceData.Add(pData.ID.ToString());
                            lstPriceData.Add(psInfo.ID.ToString());
                            lstPriceData.Add(sPriceTitle);
                            // One failed spec insert ends the whole sync with false. Rows written
                            // before it are kept.
                            bool bPriceIns = pxDB.InsertOneGoodsPrice(lstPriceData);
                            if (!bPriceIns)
                            {
                                Log.Write("插入商品规格" + sPriceTitle + "失败！");
                                return false;
                            }
                        }
                    }
                    else 
                    {
                        // Update list for an existing product. It starts with the server id and
                        // carries the full set of fields from the server.
                        List<string> lstProduct = new List<string>();
                        lstProduct.Add(pData.ID.ToString());
                        string sName = pData.Product;
                        int iPos = sName.IndexOf("'");
                        if (iPos > -1)
                        {
                            sName = sName.Replace("'", "");
                        }
                        iPos = sName.IndexOf("\\");
                        if (iPos > -1)
                        {
                            sName = sName.Replace("\\", "");
                        }
                        lstProduct.Add(sName);
                        lstProduct.Add(pData.ProductBh);
                        lstProduct.Add(pData.Plu);
                        lstProduct.Add(pData.ClassEndId.ToString());
                        lstProduct.Add("");
                        lstProduct.Add(pData.Brand);
                        lstProduct.Add("");
                        lstProduct.Add(pData.BasicUnit);
                        lstProduct.Add("0.00");
                        lstProduct.Add(pData.IsBulk.ToString());
                        lstProduct.Add("");
                        lstProduct.Add(pData.PinyinName);
                        lstProduct.Add(pData.BasicUnit);
                        lstProduct.Add("");
                        lstProduct.Add(pData.SupplierId.ToString());
                        lstProduct.Add(pData.SupplierName);
                        // The product row is updated before its specs; a failure here ends the
                        // sync before any spec is touched.
                        bool bProduct = pxDB.UpdateOneGoods(lstProduct);
                        if (!bProduct)
                        {
                            Log.Write("更新商品" + sName + "失败！");
                            return false;
                        }
                        foreach (ProductSubData psInfo in pData.ProductPriceOneVoList)
                        {
                            // Spec rows are looked up by OA_product_price_id. An empty result is
                            // turned into "0", and both mean not found, which selects an insert.
                            string sReadPriceId = pxDB.GetOneDataNoDelLocal("product_price", "OA_product_price_id", psInfo.ID.ToString(), "OA_product_price_id");
                            if (sReadPriceId == "")
                            {
                                sReadPriceId = "0";
                            }
                            if (sReadPriceId == "0")
                            {
                                List<string> lstPriceData = new List<string>();
                                // This insert takes the provider from Main, where the new-product
                                // branch uses psInfo.ProviderId.
                                lstPriceData.Add(Main.PROVIDER_ID.ToString());
                                lstPriceData.Add(psInfo.WarehouseId.ToString());
                                lstPriceData.Add(psInfo.ProductId.ToString());
                                lstPriceData.Add(sName);
                                string sPriceTitle = psInfo.SpecReal;
                                int iPricePos = sPriceTitle.IndexOf("'");
                                if (iPricePos > -1)
                                {
                                    sPriceTitle = sPriceTitle.Replace("'", "");
                                }
                                iPricePos = sPriceTitle.IndexOf("\\");
                                if (iPricePos > -1)
                                {
                                    sPriceTitle = sPriceTitle.Replace("\\", "");
                                }
                                lstPriceData.Add(sPriceTitle);
                                lstPriceData.Add(psInfo.RetailPrice.ToString());
                                lstPriceData.Add(psInfo.WholesalePrice.ToString());
                                lstPriceData.Add(psInfo.SpecialPrice.ToString());
                                lstPriceData.Add(psInfo.PurchasingPrice.ToString());
                                lstPriceData.Add(psInfo.Unit);
                                lstPriceData.Add(psInfo.Num.ToString());
                                lstPriceData.Add(psInfo.BarCode.ToString());
                                lstPriceData.Add("2");
                                lstPriceData.Add(psInfo.ProductId.ToString());
                                lstPriceData.Add(psInfo.ID.ToString());
                                lstPriceData.Add(sPriceTitle);
                                bool bPriceIns = pxDB.InsertOneGoodsPrice(lstPriceData);
                                if (!bPriceIns)
                                {
                                    Log.Write("插入商品规格" + sPriceTitle + "失败！");
                                    return false;
                                }
                            }
                            else
                            {
                                //更新
                                List<string> lstPriceData = new List<string>();
                                // The update list starts with the found OA_product_price_id and
                                // has no provider or warehouse fields.
                                lstPriceData.Add(sReadPriceId);
                                lstPriceData.Add(psInfo.ProductId.ToString());
                                lstPriceData.Add(sName);
                                string sPriceTitle = psInfo.SpecReal;
                                int iPricePos = sPriceTitle.IndexOf("'");
                                if (iPricePos > -1)
                                {
                                    sPriceTitle = sPriceTitle.Replace("'", "");
                                }
                                iPricePos = sPriceTitle.IndexOf("\\");
                                if (iPricePos > -1)
                                {
                                    sPriceTitle = sPriceTitle.Replace("\\", "");
                                }
                                lstPriceData.Add(sPriceTitle);
                                lstPriceData.Add(psInfo.RetailPrice.ToString());
                                lstPriceData.Add(psInfo.WholesalePrice.ToString());
                                lstPriceData.Add(psInfo.SpecialPrice.ToString());
                                lstPriceData.Add(psInfo.PurchasingPrice.ToString());
                                lstPriceData.Add(psInfo.Unit);
                                lstPriceData.Add(psInfo.Num.ToString());
                                lstPriceData.Add(psInfo.BarCode);
                                lstPriceData.Add(sPriceTitle);
                                // Spec updates follow the same stop-on-first-failure rule as
                                // inserts.
                                bool bPriceIns = pxDB.UpdateOneGoodsPrice(lstPriceData);
                                if (!bPriceIns)
                                {
                                    Log.Write("更新商品规格" + sPriceTitle + "失败！");
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Any exception during the sync is logged under its own heading, and false is
                // returned.
                Log.Write("同步产品错误", err.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 仓库下载处理
        /// </summary>
        /// <param name="gwRes"></param>
        /// <returns></returns>
        bool ProcessWarehouseDownload(ref GetWarehouse gwRes)
        {
            try
            {
                Mysql.MysqlDatabase pxDB = new Mysql.MysqlDatabase(null);
                foreach (WarehouseData gwData in gwRes.Data.Warehouse)
                {
                    int iRealId = gwData.ID;
                    // Warehouses are matched on warehouse_id equal to the server id. Existing rows
                    // are never updated, only missing ones inserted.
                    string sReadId = pxDB.GetOneDataNoDel("warehouse", "warehouse_id", iRealId.ToString(), "id");
                    if (sReadId == "")
                    {
                        // Insert list: provider, server id, name, an empty string and the default
                        // flag.
                        List<string> lstWarehouse = new List<string>();
                        lstWarehouse.Add(Main.PROVIDER_ID.ToString());
                        lstWarehouse.Add(gwData.ID.ToString());
                        lstWarehouse.Add(gwData.WarehouseName.ToString());
                        lstWarehouse.Add("");
                        lstWarehouse.Add(gwData.IsDefault.ToString());
                        bool bIns = pxDB.InsertOneWarehouse(lstWarehouse);
                        if (!bIns)
                        {
                            Log.Write("插入仓库" + gwData.WarehouseName + "失败！");
                            return false;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 商铺信息下载处理
        /// </summary>
        /// <param name="gpRes"></param>
        /// <returns></returns>
        bool ProcessProviderDownload(ref GetProvider gpRes)
        {
            try
            {
                Mysql.MysqlDatabase pxDB = new Mysql.MysqlDatabase(null);
                // Only the Business block of the reply is used. Its factory name and short name
                // are saved to the local shop setup.
                ProviderData pData = gpRes.Data.Business;
                bool bIns = pxDB.SaveShopSetup(Main.PROVIDER_ID.ToString(), pData.FactoryName.ToString(),
                    pData.ShortName.ToString());
                if (!bIns)
                {
                    Log.Write("保存工厂" + pData.FactoryName + "失败！");
                    return false;
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 收银员下载处理
        /// </summary>
        /// <param name="guRes"></param>
        /// <returns></returns>
        bool ProcessCashierDownload(ref GetUser guRes)
        {
            try
            {
                Mysql.MysqlDatabase pxDB = new Mysql.MysqlDatabase(null);
                foreach (User uData in guRes.Data.List)
                {
                    string sEmpNo = uData.EmpNo;
                    // Cashiers are matched by employee number. Existing ones are never updated, so
                    // later password changes on the server don't reach the local row.
                    string sReadId = pxDB.GetOneDataNoDel("cashier", "emp_no", sEmpNo, "id");
                    if (sReadId == "")
                    {
                        List<string> lstCashier = new List<string>();
                        lstCashier.Add(uData.Name);
                        lstCashier.Add(uData.EmpNo);
                        // The password is stored as received from the server.
                        lstCashier.Add(uData.Password);
                        lstCashier.Add("");
                        lstCashier.Add("1");//管理员
                        lstCashier.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        lstCashier.Add("");
                        lstCashier.Add("");
                        lstCashier.Add("");
                        lstCashier.Add("");
                        // The last two slots hold the server's Uid and ID, in that order.
                        lstCashier.Add(uData.Uid.ToString());
                        lstCashier.Add(uData.ID.ToString());
                        bool bIns = pxDB.AddOneUser(lstCashier);
                        if (!bIns)
                        {
                            Log.Write("插入收银员" + uData.Name + "失败！");
                            return false;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 会员下载处理
        /// </summary>
        /// <param name="gmRes"></param>
        /// <returns></returns>
        bool ProcessMemberDownload(ref GetMember gmRes, out string sMemIds)
        {
            // sMemIds collects the ids of members written locally, as a comma list. For members 5,
            // 7 and 9 with 7 failing, it ends as "5,9".
            sMemIds = "";
            try
            {
                Mysql.MysqlDatabase pxDB = new Mysql.MysqlDatabase(null);
                foreach (MemberGetData mData in gmRes.Data.List)
                {
                    string sReadId = mData.id.ToString();
                    string sCardId = "";
                    // A member counts as already present when GetOneMemberByMemId yields a
                    // non-empty card number.
                    pxDB.GetOneMemberByMemId(sReadId, out sCardId);
                    if (sCardId == "")
                    {
                        // The insert list has 17 slots: server id, card, name, password, ID
                        // number, gender, phone, email, WeChat name, address, balance, score, pay
                        // code, unit balance, status, Main's provider id and the member's own
                        // provider id.
                        List<string> lstMember = new List<string>();
                        lstMember.Add(mData.id.ToString());
                        lstMember.Add(mData.card);
                        lstMember.Add(mData.name);
                        lstMember.Add(mData.pwd);
                        lstMember.Add(mData.sfz);
                        lstMember.Add(mData.gender.ToString());
                        lstMember.Add(mData.phone);
                        lstMember.Add(mData.email);
                        lstMember.Add(mData.weixinName);
                        lstMember.Add(mData.address);
                        lstMember.Add(mData.balance.ToString());
                        lstMember.Add(mData.score.ToString());
                        lstMember.Add(mData.payCode.ToString());
                        lstMember.Add(mData.unitBalance.ToString());
                        lstMember.Add(mData.status.ToString());
                        lstMember.Add(Main.PROVIDER_ID.ToString());
                        lstMember.Add(mData.providerId.ToString());

                        bool bIns = pxDB.InsertOneMember(lstMember);
                        if (bIns)
                        {
                            // A comma is added only between ids, so the list never starts or ends
                            // with one.
                            if (sMemIds != "")
                            {
                                sMemIds += ",";
                            }
                            sMemIds += mData.id.ToString();
                        }
                        else
                        {
                            // A failed member is logged and skipped, and the loop continues.
                            // Unlike the other Process methods, this one still returns true.
                            Log.Write("插入会员" + mData.card + "失败！");
                        }
                    }
                    else 
                    {
                        // The update list has 12 slots and leaves out card, password, pay code and
                        // provider. Note that score comes before balance here, the reverse of the
                        // insert order.
                        List<string> lstMember = new List<string>();
                        lstMember.Add(mData.id.ToString());
                        lstMember.Add(mData.name);
                        lstMember.Add(mData.sfz);
                        lstMember.Add(mData.gender.ToString());
                        lstMember.Add(mData.phone);
                        lstMember.Add(mData.email);
                        lstMember.Add(mData.weixinName);
                        lstMember.Add(mData.address);
                        lstMember.Add(mData.score.ToString());
                        lstMember.Add(mData.balance.ToString());
                        lstMember.Add(mData.unitBalance.ToString());
                        lstMember.Add(mData.status.ToString());
                        bool bIns = pxDB.UpdateOneMember(lstMember);
                        if (bIns)
                        {
                            if (sMemIds != "")
                            {
                                sMemIds += ",";
                            }
                            sMemIds += mData.id.ToString();
                        }
                        else
                        {
                            Log.Write("更新会员" + mData.card + "失败！");
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
                // Only an exception returns false; sMemIds then holds the ids written before it.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 会员下载完成设置状态
        /// </summary>
        /// <param name="sMemIds"></param>
        /// <returns></returns>
        bool SetMemberDownloaded(string sMemIds)
        {
            string httpUrl = S_URL + "/member/setMemberDownload";
            WebClient MyWebClient = new WebClient();
            try
            {
                // The comma list is escaped, so "5,9" is posted as "5%2C9". An empty list posts
                // memIds with no value.
                string sData = "providerId=" + Main.PROVIDER_ID + "&warehouseId="
                    + Main.WAREHOUSE_ID + "&memIds=" + FormValue(sMemIds);
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                SimpleReturn setRes = objson.Deserialize<SimpleReturn>(returnData);
                if (setRes.Code == 0)
                {
                    return true;
                }
                // A refusal is logged and false is returned.
                Log.Write(setRes.Message);
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }

        /// <summary>
        /// 供应商下载处理
        /// </summary>
        /// <param name="gsRes"></param>
        /// <returns></returns>
        bool ProcessSupplierDownload(ref GetSupplier gsRes)
        {
            try
            {
                Mysql.MysqlDatabase pxDB = new Mysql.MysqlDatabase(null);
                foreach (SupplierData sData in gsRes.Data.List)
                {
                    // Suppliers are matched by name; an existing name is updated in place.
                    string sSupId = pxDB.GetOneDataNoDel("supplier", "name", sData.Name, "id");
                    if (sSupId == "")
                    {
                        List<string> lstSupplier = new List<string>();
                        // The insert list starts with Main's provider id. The server id goes near
                        // the end, followed by a fixed "0" and the other-provider mobile.
                        lstSupplier.Add(Main.PROVIDER_ID.ToString());
                        lstSupplier.Add(sData.Name);
                        lstSupplier.Add(sData.Letter);
                        lstSupplier.Add("");
                        lstSupplier.Add("");
                        lstSupplier.Add("");
                        lstSupplier.Add(sData.Contact);
                        lstSupplier.Add(sData.OfficeTel);
                        lstSupplier.Add(sData.MobileTel);
                        lstSupplier.Add(sData.Email);
                        lstSupplier.Add("");
                        lstSupplier.Add("");
                        lstSupplier.Add(sData.Address);
                        lstSupplier.Add(sData.ID.ToString());
                        lstSupplier.Add("0");
                        lstSupplier.Add(sData.OtherProviderMobile);
                        bool bIns = pxDB.InsertOneSupplier(lstSupplier);
                        if (!bIns)
                        {
                            Log.Write("插入供应商" + sData.Name + "失败！");
                            return false;
                        }
                    }
                    else
                    {
                        List<string> lstSupplier = new List<string>();
                        // The update list starts with the server id, where the insert list starts
                        // with the provider.
                        lstSupplier.Add(sData.ID.ToString());
                        lstSupplier.Add(sData.Name);
                        lstSupplier.Add(sData.Letter);
                        lstSupplier.Add("");
                        lstSupplier.Add("");
                        lstSupplier.Add("");
                        lstSupplier.Add(sData.Contact);
                        lstSupplier.Add(sData.OfficeTel);
                        lstSupplier.Add(sData.MobileTel);
                        lstSupplier.Add(sData.Email);
                        lstSupplier.Add("");
                        lstSupplier.Add("");
                        lstSupplier.Add(sData.Address);

                        // sIsCentre becomes "1" when OtherProviderMobile is non-empty. The insert
                        // branch always stores "0".
                        string sIsCentre = "0";
                        if (sData.OtherProviderMobile != "")
                        {
                            sIsCentre = "1";
                        }
                        lstSupplier.Add(sIsCentre);
                        lstSupplier.Add(sData.OtherProviderMobile);
                        bool bIns = pxDB.UpdateOneSupplier(lstSupplier);
                        if (!bIns)
                        {
                            Log.Write("更新供应商" + sData.Name + "失败！");
                            return false;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 商品类别分类
        /// </summary>
        public void Class_Download()
        {
            string httpUrl = S_URL + "/storeHouseProduct/getLabel";
            WebClient MyWebClient = new WebClient();
            try
            {
                // The label request has an empty body and sends no provider.
                string sData = "";
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetClass getRes = objson.Deserialize<GetClass>(returnData);
                if (getRes.Code == 0)
                {
                    // The processing result is discarded; failures appear only in the log.
                    ProcessClassDownload(ref getRes);
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
        }
        /// <summary>
        /// 产品下载一次
        /// </summary>
        /// <param name="iOffset"></param>
        /// <param name="gpRes"></param>
        /// <returns></returns>
        bool Product_download_once(int iOffset, out GetProduct gpRes)
        {
            bool bRet = false;
            gpRes = null;
            string httpUrl = S_URL + "/storeHouseProduct/getProduct";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                // The page size is fixed at 1000, and Product_Download advances the offset by the
                // same amount. The two numbers must stay equal, or rows would be skipped or
                // fetched twice.
                pc.Add("size", "1000");
                pc.Add("offset", iOffset.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                // gpRes is assigned before its code is checked, so a refusal still reaches the
                // caller through the out value.
                gpRes = js.Deserialize<GetProduct>(returnData);
                if (gpRes.Code == 0)
                {
                    // An empty page returns false, which is how the paging loop in
                    // Product_Download ends.
                    if (gpRes.Data.List.Count > 0)
                    {
                        bRet = true;
                    }
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }
        /// <summary>
        /// 产品下载
        /// </summary>
        /// <param name="iOffset"></param> 
        public bool Product_Download(int iOffset = 0)
        {
            bool bRet = false;
            int iTotal = 0;
            bool bGet = false;
            GetProduct gpRes;
            try
            {
                // Fetches and writes pages until one is empty, a request fails or a write fails.
                // Product counts of 2500 give pages at offsets 0, 1000 and 2000, and then an empty
                // page at 3000 stops the loop.
                bGet = Product_download_once(iOffset, out gpRes);
                while (bGet)
                {
                    bGet = ProcessProductDownload(ref gpRes);
                    if (bGet)
                    {
                        // iTotal counts the pages written, which is 3 in the 2500-product example.
                        iTotal += 1;
                        iOffset += 1000;
                        bGet = Product_download_once(iOffset, out gpRes);
                    }
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            // Returns true if at least one page was fully written, even when a later page failed.
            if (iTotal > 0)
            {
                bRet = true;
            }
            return bRet;
        }
        /// <summary>
        /// 指定范围的商品下载
        /// </summary>
        /// <param name="iSize"></param> 
        public bool Product_download_scope(int iSize, int iOffset)
        {
            // Fetches and writes one page of caller-chosen size. Returns false for an empty page,
            // a refusal or a failed write.
            bool bRet = false;
            string httpUrl = S_URL + "/storeHouseProduct/getProduct";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("size", iSize.ToString());
                pc.Add("offset", iOffset.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                GetProduct gpRes = js.Deserialize<GetProduct>(returnData);
                if (gpRes.Code == 0)
                {
                    if (gpRes.Data.List.Count > 0)
                    {
                        bRet = ProcessProductDownload(ref gpRes);
                    }
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }
        /// <summary>
        /// 仓库下载
        /// </summary>
        public void Warehouse_Download()
        {
            string httpUrl = S_URL + "/business/getWareHouse";
            WebClient MyWebClient = new WebClient();
            try
            {
                string sData = "providerId=" + Main.PROVIDER_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetWarehouse getRes = objson.Deserialize<GetWarehouse>(returnData);
                if (getRes.Code == 0)
                {
                    // The result of the local write is discarded, so callers can't tell whether it
                    // succeeded.
                    bool bRet = ProcessWarehouseDownload(ref getRes);
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
        }

        /// <summary>
        /// 工厂信息下载
        /// </summary>
        public void Provider_Download()
        {
            string httpUrl = S_URL + "/business/getBusinessInfor";
            WebClient MyWebClient = new WebClient();
            try
            {
                string sData = "providerId=" + Main.PROVIDER_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetProvider getRes = objson.Deserialize<GetProvider>(returnData);
                if (getRes.Code == 0)
                {
                    // As with warehouses, the shop setup result is only visible in the log.
                    bool bRet = ProcessProviderDownload(ref getRes);
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
        }
        /// <summary>
        /// 收银员下载
        /// </summary>
        public void Cashier_Download()
        {
            //获取所有用户
            string httpUrl = S_URL + "/login/user";
            WebClient MyWebClient = new WebClient();
            try
            {
                // Downloads every user of the provider and inserts the cashiers that are missing
                // locally.
                string sData = "providerId=" + Main.PROVIDER_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetUser getRes = objson.Deserialize<GetUser>(returnData);
                if (getRes.Code == 0)
                {
                    // The insert result is ignored here, too.
                    bool bRet = ProcessCashierDownload(ref getRes);
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
        }
        /// <summary>
        /// 会员下载
        /// </summary>
        public bool Member_Download()
        {
            bool bRet = false;

            string httpUrl = S_URL + "/member/getMemberDownload";
            WebClient MyWebClient = new WebClient();
            try
            {
                // Asks for the members of Main's warehouse that the server offers for download.
                string sData = "providerId=" + Main.PROVIDER_ID + "&warehouseId=" + Main.WAREHOUSE_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetMember getRes = objson.Deserialize<GetMember>(returnData);
                if (getRes.Code == 0)
                {
                    string sMemIds = "";
                    // bRet reflects only the local writes, not the follow-up post.
                    bRet = ProcessMemberDownload(ref getRes, out sMemIds);
                    // Runs even when processing returned false or the id list is empty. The server
                    // then marks whichever ids were written, or none.
                    SetMemberDownloaded(sMemIds);
                }
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return bRet;
        }
        /// <summary>
        /// 供应商下载
        /// </summary>
        public bool Supplier_Download()
        {
            string httpUrl = S_URL + "/supplier/getSupplier";
            WebClient MyWebClient = new WebClient();
            try
            {
                string sData = "providerId=" + Main.PROVIDER_ID;
                byte[] postData = Encoding.UTF8.GetBytes(sData);
                MyWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                MyWebClient.Headers.Add("ContentLength", sData.Length.ToString());
                byte[] responseData = MyWebClient.UploadData(httpUrl, "post", postData);
                string returnData = Encoding.UTF8.GetString(responseData);
                JavaScriptSerializer objson = new JavaScriptSerializer();
                GetSupplier getRes = objson.Deserialize<GetSupplier>(returnData);
                if (getRes.Code == 0)
                {
                   // Returns the local processing result directly, so true means every supplier
                   // was written.
                   return ProcessSupplierDownload(ref getRes);
                }
                // A refusal is logged and false is returned.
                Log.Write(getRes.Message);
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }
        #endregion

        #region 数据上传
        /// <summary>
        /// 上传订单
        /// </summary>
        public bool Order_Upload(string sLocalOrderId = "0")
        {
            // Creates a second instance, which rereads Configure.txt; the order posts go through
            // that instance's S_URL.
            BackInterface biClient = new BackInterface();
            Mysql.MysqlDatabase pxDB = new Mysql.MysqlDatabase(null);
            DataTable dtOrders = new DataTable();
            bool bGet = false;
            bool bRet = true;
            // The default "0" uploads every pending order of the provider; any other value uploads
            // only that local order.
            if (sLocalOrderId == "0")
            {
                bGet = pxDB.GetUploadOrder(Main.PROVIDER_ID.ToString(), out dtOrders);
            }
            else
            {
                bGet = pxDB.GetUploadOrderById(Main.PROVIDER_ID.ToString(), sLocalOrderId, out dtOrders);
            }
            if (bGet)
            {
                for (int i = 0; i < dtOrders.Rows.Count; i++)
                {
                    DataTable dtSubProducts = new DataTable();
                    List<OrderItem> lstProducts = new List<OrderItem>();
                    // Column 0 of an order row is its local id, and it keys the detail lookup, the
                    // log lines and the upload marking.
                    bool bGetSub = pxDB.GetSubOrders(dtOrders.Rows[i][0].ToString(), out dtSubProducts);
                    if (bGetSub)
                    {
                        for (int j = 0; j < dtSubProducts.Rows.Count; j++)
                        {
                            OrderItem item = new OrderItem();
                            // Detail columns used: 7 barcode, 17 spec id, 11 quantity, 9 unit
                            // price, 10 discount percent, 12 line total, 16 weight and 8 unit.
                            item.barCode = dtSubProducts.Rows[j][7].ToString();
                            item.productPriceId = int.Parse(dtSubProducts.Rows[j][17].ToString());
                            item.number = double.Parse(dtSubProducts.Rows[j][11].ToString());
                            item.shopPrice = double.Parse(dtSubProducts.Rows[j][9].ToString());
                            // The discount is stored as a percent and sent as a fraction. A stored
                            // 90 becomes 0.9, so a 10.00 unit price gives a payPrice of 9.
                            item.discount = double.Parse(dtSubProducts.Rows[j][10].ToString()) / 100;
                            item.payPrice = item.shopPrice * item.discount;
                            item.totalPayPrice = double.Parse(dtSubProducts.Rows[j][12].ToString());
                            int iIsBulk = 0;
                            // A line counts as bulk when its weight text is anything but "0.00".
                            // For such lines the weight replaces the quantity, so weight "0.35"
                            // sends number 0.35.
                            if (dtSubProducts.Rows[j][16].ToString() != "0.00")
                            {
                                iIsBulk = 1;
                            }
                            item.isBulk = iIsBulk;
                            item.weight = double.Parse(dtSubProducts.Rows[j][16].ToString());
                            if (iIsBulk == 1)
                            {
                                item.number = item.weight;
                            }
                            item.unit = dtSubProducts.Rows[j][8].ToString();
                            lstProducts.Add(item);
                        }
                    }
                    else
                    {
                        // A failed detail read skips this order and marks the run as failed, but
                        // later orders are still sent.
                        Log.Write("读取订单" + dtOrders.Rows[i][0].ToString() + "明细失败");
                        bRet = false;
                        continue;
                    }
                    // Order columns used: 16 card, 8 actual amount, 7 shop amount, 11 pay method
                    // and 23 pay code.
                    string sCard = dtOrders.Rows[i][16].ToString();
                    double dPrice = double.Parse(dtOrders.Rows[i][8].ToString());
                    int iOrderId = 0;
                    string sOrderSn = "";
                    SimpleReturn srAdd;
                    // Column 24 equal to "1" routes the order to the food endpoint; every other
                    // value uses the normal one.
                    if (dtOrders.Rows[i][24].ToString() == "1")
                    {
                        // The arguments, in order: pay method col 11, pay code col 23, actual col
                        // 8, shop col 7, discount col 14 / 100, card col 16, card amount col 17,
                        // WeChat col 18, Alipay col 19, cash col 20, bank 0, unit amount col 22,
                        // company "", points col 21.
                        srAdd = biClient.OrderAddFood(lstProducts,
                         int.Parse(dtOrders.Rows[i][11].ToString()), dtOrders.Rows[i][23].ToString(),
                         dPrice, double.Parse(dtOrders.Rows[i][7].ToString()),
                         double.Parse(dtOrders.Rows[i][14].ToString()) / 100, sCard,
                         double.Parse(dtOrders.Rows[i][17].ToString()),
                         double.Parse(dtOrders.Rows[i][18].ToString()),
                         double.Parse(dtOrders.Rows[i][19].ToString()),
                         double.Parse(dtOrders.Rows[i][20].ToString()), 0,
                         double.Parse(dtOrders.Rows[i][22].ToString()), "",
                         double.Parse(dtOrders.Rows[i][21].ToString()), out iOrderId, out sOrderSn);
                    }
                    else
                    {
                        // Same column mapping as the food call above.
                        srAdd = biClient.OrderAdd(lstProducts,
                         int.Parse(dtOrders.Rows[i][11].ToString()), dtOrders.Rows[i][23].ToString(),
                         dPrice, double.Parse(dtOrders.Rows[i][7].ToString()),
                         double.Parse(dtOrders.Rows[i][14].ToString()) / 100, sCard,
                         double.Parse(dtOrders.Rows[i][17].ToString()),
                         double.Parse(dtOrders.Rows[i][18].ToString()),
                         double.Parse(dtOrders.Rows[i][19].ToString()),
                         double.Parse(dtOrders.Rows[i][20].ToString()), 0,
                         double.Parse(dtOrders.Rows[i][22].ToString()), "",
                         double.Parse(dtOrders.Rows[i][21].ToString()), out iOrderId, out sOrderSn);
                    }
                    if (srAdd.Code == 0)
                    {
                        //更新订单
                        bool bUpdate = pxDB.UpdateOneOrderUploaded(dtOrders.Rows[i][0].ToString(), iOrderId.ToString(), sOrderSn);
                        if (!bUpdate)
                        {
                            Log.Write("更新订单" + dtOrders.Rows[i][0].ToString() + "失败");
                        }
                        // The consumption log is marked with the server order id too; its result
                        // is not checked.
                        pxDB.UpdateOneConsumerLogUploaded(dtOrders.Rows[i][0].ToString(), iOrderId.ToString());
                    }
                    else
                    {                        
                        Log.Write("上传订单" + dtOrders.Rows[i][0].ToString() + "失败");                        
                        // A refused order keeps its local state, so a later run sends it again;
                        // the run's result becomes false.
                        bRet = false;
                    }
                }
            }
            return bRet;
        }
        /// <summary>
        /// 会员上传
        /// </summary>
        public bool Member_Upload()
        {
            // Pushes locally changed members through MemberEdit. Unlike Order_Upload, it stops and
            // returns false at the first member that fails.
            BackInterface biClient = new BackInterface();
            Mysql.MysqlDatabase pxDB = new Mysql.MysqlDatabase(null);
            DataTable dtMembers = new DataTable();
            bool bGet = pxDB.GetUploadMember(out dtMembers);
            if (bGet)
            {
                for (int i = 0; i < dtMembers.Rows.Count; i++)
                {
                    List<string> lstMember = new List<string>();                    
                    // Local columns become MemberEdit's layout: col 3 name, 4 pwd, 2 card, 7
                    // phone, 1 id, 5 sfz, 6 gender, 8 email, 9 weixinName, 10 address, 11 score,
                    // 13 balance.
                    lstMember.Add(dtMembers.Rows[i][3].ToString());
                    lstMember.Add(dtMembers.Rows[i][4].ToString());
                    lstMember.Add(dtMembers.Rows[i][2].ToString());
                    lstMember.Add(dtMembers.Rows[i][7].ToString());
                    lstMember.Add(dtMembers.Rows[i][1].ToString());
                    lstMember.Add(dtMembers.Rows[i][5].ToString());
                    lstMember.Add(dtMembers.Rows[i][6].ToString());
                    lstMember.Add(dtMembers.Rows[i][8].ToString());
                    lstMember.Add(dtMembers.Rows[i][9].ToString());
                    lstMember.Add(dtMembers.Rows[i][10].ToString());
                    lstMember.Add(dtMembers.Rows[i][11].ToString());
                    lstMember.Add(dtMembers.Rows[i][13].ToString());
                    bool bEdit = biClient.MemberEdit(lstMember);
                    if (bEdit)
                    {
                        //更新会员
                        bool bUpdate = pxDB.UpdateOneMember(dtMembers.Rows[i][2].ToString());
                        if (!bUpdate)
                        {
                            Log.Write("更新会员" + dtMembers.Rows[i][3].ToString() + "失败");
                            return false;
                        }
                    }
                    else
                    {
                        Log.Write("上传会员" + dtMembers.Rows[i][3].ToString() + "失败");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs one download-then-upload pass, and only while B_RUN is true.
        /// </summary>
        public void Thread_Download_Upload()
        {
            if (B_RUN)
            {
                // Members are fetched before orders are pushed. Each step's result is ignored, so
                // a failed download doesn't stop the upload.
                Member_Download();
                Order_Upload("0");
            }
        }
        #endregion

        #region 在线二维码相关
        /// <summary>
        /// 扫码消费-记录消费日志
        /// </summary>
        /// <param name="sDeviceID">设备ID</param>
        /// <param name="sIccid">Iccid</param>
        /// <param name="host">webApi接口地址</param>
        /// <param name="addr">设备接口地址</param>
        /// <param name="amount">金额</param>
        /// <param name="payCode">支付码</param>
        /// <param name="consumeTime">计费时间</param>
        /// <param name="sOrderId">挂单ID</param>
        /// <param name="sOrderSeq">java订单号</param>
        /// <returns></returns>
        public SimpleReturn AddLog(string sDeviceID, string sIccid, string host, string addr,
            double amount, string payCode, string consumeTime, string sOrderId, string sOrderSeq, string sCard)
        {
            // Records one scan-to-pay consumption for a device. The server's reply is returned as
            // it is, and -1 marks an exception.
            SimpleReturn srReturn = new SimpleReturn();

            string httpUrl = S_URL + "/consumer/createLog";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("deviceId", sDeviceID);
                pc.Add("iccid", sIccid);
                pc.Add("host", host);
                pc.Add("addr", addr);
                // content and retContent are always sent empty from here.
                pc.Add("content", "");
                pc.Add("retContent", "");
                // logTime is this machine's local time in yyyy-MM-dd HH:mm:ss format.
                pc.Add("logTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                pc.Add("amount", amount.ToString());
                pc.Add("card", sCard);
                pc.Add("payCode", payCode);
                pc.Add("orderId", sOrderId);
                pc.Add("orderSeq", sOrderSeq);
                pc.Add("consumeTime", consumeTime);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                // The parsed reply replaces srReturn, so the server's code and message are what
                // the caller receives.
                srReturn = js.Deserialize<SimpleReturn>(returnData);
                if (srReturn.Code != 0)
                {
                    Log.Write(srReturn.Message);
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;

                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }

        /// <summary>
        /// 获取今日消费
        /// </summary>
        /// <param name="sDeviceID">设备ID</param>
        /// <returns></returns>
        public SimpleReturn GetTodayConsume(string sDeviceID, out double dMoney, out double dCount)
        {
            SimpleReturn srReturn = new SimpleReturn();
            // Both totals stay 0.0 unless the server returns Code 0.
            dMoney = 0.0;
            dCount = 0.0;

            string httpUrl = S_URL + "/consumer/getTodayConsume";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("deviceId", sDeviceID);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                CosumerRes consumerSg = js.Deserialize<CosumerRes>(returnData);
                if (consumerSg.Code == 0)
                {
                    // On success the code is set to 0, the server's message is kept, and the day's
                    // money and count are copied out.
                    srReturn.Code = 0;
                    srReturn.Message = consumerSg.Message;
                    dMoney = consumerSg.Data.Money;
                    dCount = consumerSg.Data.Count;
                }
                else
                {
                    srReturn.Code = consumerSg.Code;
                    srReturn.Message = consumerSg.Message;

                    Log.Write(srReturn.Message);
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;

                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }
        /// <summary>
        /// Fetches transactions for a device, with a number value sent as given. It returns the
        /// parsed reply object; when an exception happens first, a fresh object with Code -1 and
        /// the exception text is returned.
        /// </summary>
        public CosumerTransactionRes GetTransaction(string sDeviceID, string sNumber)
        {
            CosumerTransactionRes cTransRes = new CosumerTransactionRes();

            string httpUrl = S_URL + "/consumer/getTransactions";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("deviceId", sDeviceID);
                pc.Add("number", sNumber);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                // The reply replaces the preset object before its code is checked; non-zero codes
                // are only logged.
                cTransRes = js.Deserialize<CosumerTransactionRes>(returnData);
                if (cTransRes.Code != 0)
                {
                    Log.Write(cTransRes.Message);
                }
            }
            catch (Exception err)
            {
                cTransRes.Code = -1;
                cTransRes.Message = err.Message;

                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return cTransRes;
        }

        /// <summary>
        /// Queries one QR order by its id, which is sent as the QROrder field. Returns the parsed
        /// reply, or a fresh object with Code -1 after an exception.
        /// </summary>
        public TransactionInquiryRes TransactionInquiry(string sOrderID)
        {
            TransactionInquiryRes tiRes = new TransactionInquiryRes();

            string httpUrl = S_URL + "/consumer/transactionInquiry";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("QROrder", sOrderID);
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                // As in GetTransaction, the reply object is returned whole and refusals are only
                // logged.
                tiRes = js.Deserialize<TransactionInquiryRes>(returnData);
                if (tiRes.Code != 0)
                {
                    Log.Write(tiRes.Message);
                }
            }
            catch (Exception err)
            {
                tiRes.Code = -1;
                tiRes.Message = err.Message;

                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return tiRes;
        }
        #endregion

        #region 食品超市相关
        /// <summary>
        /// 订单上传 食品
        /// </summary>
        /// <param name="iPayMethod"></param>
        /// <param name="sPayCode"></param>
        /// <param name="dActualMoney"></param>
        /// <param name="dShopMoney"></param>
        /// <param name="dDiscount"></param>
        /// <param name="sCard"></param>
        /// <param name="dCardPrice"></param>
        /// <param name="dWxPrice"></param>
        /// <param name="dAlipayPrice"></param>
        /// <param name="dRmbPrice"></param>
        /// <param name="dBankPrice"></param>
        /// <param name="dUnitPrice"></param>
        /// <param name="sCompany"></param>
        /// <param name="iOrderId"></param>
        /// <returns></returns>
        public SimpleReturn OrderAddFoodNoProduct(List<OrderItem> lstProducts, int iPayMethod, string sPayCode,
            double dActualMoney, double dShopMoney, double dDiscount, string sCard, double dCardPrice,
            double dWxPrice, double dAlipayPrice, double dRmbPrice, double dBankPrice, double dUnitPrice,
            string sCompany, double dIntegral, out int iOrderId, out double dBalance, out double dUnitBalance, out string sName, out string sOrderSn)
        {
            // Every out value is defaulted, so a failed order returns 0s and empty strings. The
            // extra outputs are the member's balance, unit balance and name after the order.
            SimpleReturn srReturn = new SimpleReturn();
            iOrderId = 0;
            sOrderSn = "";
            dBalance = 0;
            dUnitBalance = 0;
            sName = "";
            string httpUrl = S_URL + "/consumer/createFoodOrder";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("payMethod", iPayMethod.ToString());
                pc.Add("items", js.Serialize(lstProducts));
                pc.Add("authCode", sPayCode);
                pc.Add("totalAmount", dActualMoney.ToString());
                pc.Add("shopAmount", dShopMoney.ToString());
                pc.Add("discount", dDiscount.ToString());
                pc.Add("userId", Main.USER_ID.ToString());
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                pc.Add("card", sCard);
                pc.Add("cardPrice", dCardPrice.ToString());
                pc.Add("wxPrice", dWxPrice.ToString());
                pc.Add("alipayPrice", dAlipayPrice.ToString());
                pc.Add("rmbPrice", dRmbPrice.ToString());
                pc.Add("bankPrice", dBankPrice.ToString());
                pc.Add("unitPrice", dUnitPrice.ToString());
                pc.Add("warehouseId", Main.WAREHOUSE_ID.ToString());
                pc.Add("payCompany", sCompany);
                pc.Add("shiftLogId", Main.CASHIER_LOG_ID.ToString());
                pc.Add("integral", dIntegral.ToString());
                // Unlike OrderAdd and OrderAddFood, payCode is always sent equal to sPayCode,
                // whatever the pay method.
                pc.Add("payCode", sPayCode);
               
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                AddOrderNoProduct addRes = js.Deserialize<AddOrderNoProduct>(returnData);
                srReturn.Code = addRes.Code;
                if (addRes.Code == 0)
                {
                    // Order id, serial number, balances and name all come from the reply's Data on
                    // success.
                    iOrderId = addRes.Data.OrderId;
                    sOrderSn = addRes.Data.OrderSn;
                    dBalance = addRes.Data.Balance;
                    dUnitBalance = addRes.Data.UnitBalance;
                    sName = addRes.Data.Name;
                }
                else
                {
                    Log.Write("上传订单失败", addRes.Message);
                    srReturn.Message = addRes.Message;
                }
            }
            catch (Exception err)
            {
                srReturn.Code = -1;
                srReturn.Message = err.Message;
                // Exceptions are logged only; this order path sends no UploadErr.
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return srReturn;
        }
        #endregion

        #region 远程互通
        /// <summary>
        /// 获取工厂列表
        /// </summary>
        /// <param name="sProviders"></param>
        /// <returns></returns>
        public bool GetProviders(out string sProviders)
        {
            // sProviders stays "" unless the server returns the list.
            sProviders = "";

            string httpUrl = S_URL + "/zxData/getProviderList";
            WebClient MyWebClient = new WebClient();
            try
            {
                JavaScriptSerializer js = new JavaScriptSerializer();
                NameValueCollection pc = new NameValueCollection();
                pc.Add("providerId", Main.PROVIDER_ID.ToString());
                byte[] responseArray = MyWebClient.UploadValues(httpUrl, "POST", pc);
                string returnData = Encoding.UTF8.GetString(responseArray);
                GetProviders defaultRes = js.Deserialize<GetProviders>(returnData);
                if (defaultRes.Code == 0)
                {
                    List<string> lstProviders = defaultRes.Data.list;
                    // Joins the entries with commas: ["a","b","c"] gives "a,b,c". An empty list
                    // gives "" and still returns true.
                    for (int i = 0; i < lstProviders.Count; i++)
                    {
                        if (sProviders != "")
                        {
                            sProviders += ",";
                        }
                        sProviders += lstProviders[i];
                    }                    

                    return true;
                }
                // A refusal is logged and false is returned.
                Log.Write(defaultRes.Message);
            }
            catch (Exception err)
            {
                Log.Write(err.Message);
            }
            finally
            {
                MyWebClient.Dispose();
            }
            return false;
        }
        #endregion
    }    
}
