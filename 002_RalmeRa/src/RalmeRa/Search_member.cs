/*
 * Runs a member lookup when Return is pressed, using the web back end, or the local MySQL database
 * when the constructor's connection test failed. Matches become string rows in SEARCHED_MEM_DATA
 * and are shown in a result dialog owned by this form. After that dialog returns OK, the row in
 * SELECTED_MEM_DATA supplies the card, name, score and balance written onto the owning Main form.
 * No match resets those fields and shows a message. The dialog needs a Main owner, since every
 * search casts Owner to Main.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mysql;
namespace RalmeRa
{
    public partial class Search_member : Form
    {
        /// <summary>
        /// Set once, in the constructor, so a connection lost after the dialog opens still takes
        /// the web path.
        /// </summary>
        private bool IS_NET_CONNECTED = true;

        /// <summary>
        /// On the web path each row is card, name, sfz, phone, score, balance and createAt, in that
        /// order; only indices 0, 1, 4 and 5 are read back after a selection.
        /// </summary>
        public  List<List<string>> SEARCHED_MEM_DATA = new List<List<string>>();

        /// <summary>
        /// Stays empty unless a selection fills it, so an empty list after the search is how the
        /// key handler spots a cancelled result list.
        /// </summary>
        public List<string> SELECTED_MEM_DATA = new List<string>();
        public Search_member()
        {
            InitializeComponent();
            BackInterface backinterface = new BackInterface();
            IS_NET_CONNECTED = backinterface.TestWebConnection();
        }

        private void Search_member_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();                    
            }
            else if (e.KeyCode == Keys.Return)
            {
                // Empty text does nothing and keeps the dialog open. Whitespace-only text passes
                // this check but trims to empty, so SearchMember takes the not-found path.
                if (textBox_card.Text != "")
                {
                    Main form = (Main)Owner;
                    string sCard = form.S_CARD;
                    // This is provisional. A selection overwrites it, the not-found path clears
                    // it, and cancelling the result list puts the previous card back.
                    form.S_CARD = textBox_card.Text.Trim();
                    SearchMember();

                    // 会员列表被取消（未选会员，卡号也未被清空）：会员不变，对话框以取消关闭
                    if (SELECTED_MEM_DATA.Count == 0 && form.S_CARD != "")
                    {
                        form.S_CARD = sCard;
                        this.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    // Reached after a selection or after the not-found reset, so a failed search
                    // also ends with OK, with S_CARD left empty.
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        

        private void SearchMember()
        {
            if(IS_NET_CONNECTED == false)
            {
                SearchMemberLocal();
                return;
            }
            Main form = (Main)Owner;
            string card = textBox_card.Text.Trim();
            if (card != "")
            {
                GetMember members = null;                
                BackInterface backinterface = new BackInterface();
                SimpleReturn ret =  backinterface.MemberSearchAll(card, out members);

                if (ret.Code == 0)
                {
                    // A zero code with an empty list falls through to the not-found reset below.
                    if (members.Data.List.Count >= 1)
                    {
                        // Replaced rather than appended to, so rows from an earlier search never
                        // mix with this one.
                        SEARCHED_MEM_DATA = new List<List<string>>();

                        for (int i = 0; i < members.Data.List.Count; i++)
                        {
                            List<string> list = new List<string>();
                            list.Add(members.Data.List[i].card);
                            list.Add(members.Data.List[i].name);
                            list.Add(members.Data.List[i].sfz);
                            list.Add(members.Data.List[i].phone);
                            list.Add(members.Data.List[i].score.ToString());
                            list.Add(members.Data.List[i].balance.ToString());
                            list.Add(members.Data.List[i].createAt.ToString());
                            SEARCHED_MEM_DATA.Add(list);
                        }

                        Search_member_res form1 = new Search_member_res();
                        form1.Owner = this;
                        if (form1.ShowDialog() == DialogResult.OK)
                        {
                            List<string> data = SELECTED_MEM_DATA;
                            form.S_CARD = data[0];
                            form.S_NAME = data[1];
                            form.S_SCORE = data[4];
                            form.S_BALANCE = data[5];                            
                        }
                        // Returning here skips the not-found reset even if the cashier cancels the
                        // result list; the key handler then puts the previous card back.
                        return;
                    }
                }
            }



            // Reached when the code is nonzero, the list is empty or the trimmed text is empty.
            // Score and balance are reset to the strings "0" and "0.00", not left blank.
            form.S_CARD = "";
            form.S_NAME = "";
            form.S_SCORE = "0";
            form.S_BALANCE = "0.00";

            MessageBoxEx messageBox = new MessageBoxEx("会员不存在！", "提示");
            messageBox.Owner = this;
            messageBox.ShowDialog();
        }

        private void SearchMemberLocal()
        {
            Main form = (Main)Owner;
            string card = textBox_card.Text.Trim();
            if (card != "")
            {
                List<List<string>> list = null;
                MysqlDatabase mysqlDatabase = new MysqlDatabase(this);
                // The same trimmed text fills both search arguments, together with the provider id
                // from Main.
                bool result = mysqlDatabase.SearchMember(Main.PROVIDER_ID.ToString(),card, card, out list);

                // A false result or an empty list both end in the same not-found reset as the web
                // path.
                if (result)
                {
                    if (list.Count >= 1)
                    {
                        SEARCHED_MEM_DATA = list;
                        Search_member_res form1 = new Search_member_res();
                        form1.Owner = this;
                        if (form1.ShowDialog() == DialogResult.OK)
                        {
                            List<string> data = SELECTED_MEM_DATA;
                            form.S_CARD = data[0];
                            form.S_NAME = data[1];
                            form.S_SCORE = data[4];
                            form.S_BALANCE = data[5];


                        }
                        return;
                    }
                }
            }



            form.S_CARD = "";
            form.S_NAME = "";
            form.S_SCORE = "0";
            form.S_BALANCE = "0.00";

            MessageBoxEx messageBox = new MessageBoxEx("会员不存在！", "提示");
            messageBox.Owner = this;
            messageBox.ShowDialog();
        }
    }
}
