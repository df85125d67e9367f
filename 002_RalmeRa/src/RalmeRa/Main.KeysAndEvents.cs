/*
 * Handles the keyboard, mouse and window events of the Main checkout form. Main_KeyDown is the
 * hub. It runs fixed keys such as Return, the arrows and Delete, then compares the key's name with
 * the configurable Main.S_SHORTCUTS list, then tries two-key sequences buffered in sKeyCodeChars.
 * Scanned digits reach it through sKeyChars, which Main_KeyPress fills and Return consumes. Row
 * values go to the edit dialogs through CUR_* fields and are read back after OK. Minimizing swaps
 * the window for a tray icon, and closing is blocked while the grid holds items or until
 * Succession is confirmed.
 */
using MySql.Data.MySqlClient;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace RalmeRa
{
    public partial class Main : Form
    {
        /// <summary>
        /// Handles every key in three passes that all run for the same event, so one key can act
        /// more than once. Space, for example, pays in the first switch and is then also compared
        /// with the shortcuts as "Space". While bIsTakeYourOwn is set, most actions that change the
        /// order are skipped. Paying or closing, clearing, arrow selection, the print toggle and
        /// the mode switch still work.
        /// </summary>
        private void Main_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Escape only asks to close; Main_FormClosing decides whether the form really
                // closes.
                case Keys.Escape:
                    this.Close();
                    break;
                case Keys.Return:
                    // Return ends a scan. By the time Return's KeyDown arrives, the digits typed
                    // before it are already in sKeyChars through Main_KeyPress.
                    if (!bIsTakeYourOwn)
                    {
                        // A code of exactly 20 digits on an empty grid is first tried as a whole
                        // order through Get_goods. Only when that returns true is the buffer
                        // cleared and the key finished. Otherwise the same digits fall through to
                        // the single-item path below. For example, 20 digits with two rows already
                        // listed skip Get_goods and go straight to Add_goods or Add_food.
                        if (!sKeyChars.Equals("") && sKeyChars.Length == 20)
                        {
                            if (dataGridView_goods.RowCount <= 0)
                            {
                                Log.Write("扫二维码", sKeyChars);
                                SKey = sKeyChars;
                                SMoney = "";
                                bool result = Get_goods();
                                if (result)
                                {
                                    sKeyChars = "";
                                    break;
                                }
                            }            
                        }                   

                        // Any buffer longer than two digits is treated as an item code. It is
                        // copied to SKey, SMoney is emptied, and Add_food or Add_goods is chosen
                        // by IS_RESTAURANT. A buffer of one or two digits is not cleared here and
                        // keeps growing with later digits.
                        if (!sKeyChars.Equals("") && sKeyChars.Length > 2)
                        {
                            Log.Write("扫码", sKeyChars);
                            SKey = sKeyChars;
                            SMoney = "";
                            if (!SKey.Equals(""))
                            {
                                if (IS_RESTAURANT)
                                {
                                    Add_food();
                                }
                                else
                                {
                                    Add_goods();
                                }
                                // Clearing after the add makes the next scan start from an empty
                                // buffer.
                                sKeyChars = "";
                            }
                        }
                    }
                    break;
                case Keys.Back:
                    // Backspace edits the scan buffer, not a textbox; an empty buffer is left as
                    // it is.
                    if (sKeyChars.Length > 0)
                    {
                        sKeyChars = sKeyChars.Substring(0, sKeyChars.Length - 1);
                    }
                    break;
                case Keys.Space:
                    // Space is the fixed pay key: Close_order when bIsTakeYourOwn is set, PayOrder
                    // otherwise.
                    if (bIsTakeYourOwn)
                    {
                        Close_order();
                    }
                    else
                    {
                        PayOrder();
                    }
                    break;
                case Keys.Up:
                    // Select one line up
                    if (dataGridView_goods.RowCount > 0)
                    {
                        // Setting CurrentCell to column 3 of the row above moves the grid's
                        // current row. The info box then shows columns 1 and 3 of that row, and
                        // the amount box shows column 11. On the first row, Up does nothing.
                        int rowIndex = dataGridView_goods.CurrentRow.Index;
                        if (rowIndex > 0)
                        {
                            dataGridView_goods.CurrentCell = dataGridView_goods.Rows[rowIndex - 1].Cells[3];
                            richTextBox_info.ResetText();
                            richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex - 1].Cells[1].Value.ToString());
                            richTextBox_info.AppendText("\n");
                            richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex - 1].Cells[3].Value.ToString());

                            richTextBox_amount.Text = dataGridView_goods.Rows[rowIndex - 1].Cells[11].Value.ToString();
                        }
                    }
                    break;
                case Keys.Down:
                    // Select one line down
                    if (dataGridView_goods.RowCount > 0)
                    {
                        int rowIndex = dataGridView_goods.CurrentRow.Index;
                        // Down stops at the last row: with 5 rows and row 4 current, the check 4 <
                        // 4 fails and the selection stays.
                        if (rowIndex < dataGridView_goods.RowCount - 1)
                        {
                            dataGridView_goods.CurrentCell = dataGridView_goods.Rows[rowIndex + 1].Cells[3];
                            richTextBox_info.ResetText();
                            richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex + 1].Cells[1].Value.ToString());
                            richTextBox_info.AppendText("\n");
                            richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex + 1].Cells[3].Value.ToString());

                            richTextBox_amount.Text = dataGridView_goods.Rows[rowIndex + 1].Cells[11].Value.ToString();
                        }
                    }
                    break;
                case Keys.Delete:
                    // Delete removes the current row with no dialog. It then refreshes the info
                    // and amount boxes from whichever row the grid makes current after the
                    // removal, or clears both when the grid is empty.
                    if (!bIsTakeYourOwn)
                    {
                        if (dataGridView_goods.RowCount > 0)
                        {
                            int rowIndex = dataGridView_goods.CurrentRow.Index;
                            if (rowIndex > -1)
                            {
                                dataGridView_goods.Rows.RemoveAt(rowIndex);
                                if (dataGridView_goods.RowCount > 0)
                                {
                                    rowIndex = dataGridView_goods.CurrentRow.Index;
                                    if (rowIndex > -1)
                                    {
                                        richTextBox_info.ResetText();
                                        richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex].Cells[1].Value.ToString());
                                        richTextBox_info.AppendText("\n");
                                        richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex].Cells[3].Value.ToString());

                                        richTextBox_amount.Text = dataGridView_goods.Rows[rowIndex].Cells[11].Value.ToString();
                                    }
                                }
                                else
                                {
                                    richTextBox_info.ResetText();
                                    richTextBox_amount.Text = "";
                                }

                                // Marking the event handled stops the key from getting further
                                // default processing after this handler.
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            // With no rows, Delete only clears the info box.
                            richTextBox_info.ResetText();
                        }
                    }                   
                    break;
                case Keys.Left:
                    // Left lowers the quantity in column 8 of the current row by one.
                    if (!bIsTakeYourOwn)
                    {
                        if (dataGridView_goods.RowCount > 0)
                        {
                            int rowIndex = dataGridView_goods.CurrentRow.Index;
                            if (rowIndex > -1)
                            {
                                // A row whose column 14 holds 是 can't have its quantity changed
                                // with the arrows. The return leaves Main_KeyDown entirely, so the
                                // shortcut passes and the final reset of sKeyCodeChars don't run
                                // for this key.
                                if (dataGridView_goods.Rows[rowIndex].Cells[14].Value.ToString() == "是")
                                {
                                    return;
                                }
                                string numSave = dataGridView_goods.Rows[rowIndex].Cells[8].Value.ToString();
                                if (!numSave.Equals(""))
                                {
                                    double tmpNum = 0.0;
                                    double.TryParse(numSave, out tmpNum);
                                    // The decrease only happens above 1: 3 becomes 2, 1 stays 1,
                                    // and 1.5 becomes 0.5. A value that doesn't parse leaves
                                    // tmpNum at 0, so nothing changes. Calculate(rowIndex, true)
                                    // runs only after a change.
                                    if (tmpNum > 1.0)
                                    {
                                        dataGridView_goods.Rows[rowIndex].Cells[8].Value = (tmpNum - 1.0).ToString();
                                        Calculate(rowIndex, true);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Keys.Right:
                    if (!bIsTakeYourOwn)
                    {
                        if (dataGridView_goods.RowCount > 0)
                        {
                            int rowIndex = dataGridView_goods.CurrentRow.Index;
                            if (rowIndex > -1)
                            {
                                // The same 是 check as for Left; here too the return skips
                                // everything after the first switch.
                                if (dataGridView_goods.Rows[rowIndex].Cells[14].Value.ToString() == "是")
                                {
                                    return;
                                }
                                string numSave = dataGridView_goods.Rows[rowIndex].Cells[8].Value.ToString();
                                if (!numSave.Equals(""))
                                {
                                    double tmpNum = 0.0;
                                    double.TryParse(numSave, out tmpNum);
                                    // Right has no upper bound. An unparsable quantity counts as 0
                                    // and becomes "1".
                                    dataGridView_goods.Rows[rowIndex].Cells[8].Value = (tmpNum + 1.0).ToString();
                                    Calculate(rowIndex, true);
                                }
                            }
                        }
                    }
                    break;
                case Keys.Next:
                    if (!bIsTakeYourOwn)
                    {
                        // PageDown passes an empty argument to DelayOrder. The second switch below
                        // also renames this key "PageDown" for shortcut matching.
                        DelayOrder("");
                    }
                    break;
                case Keys.Prior:
                    if (!bIsTakeYourOwn)
                    {
                        // The dialog class and the method share the name GetDelayedOrder: new
                        // names the form and this. names the method. The method is called with
                        // Main.DELAY_NUM only when the dialog closes with OK.
                        Form form = new GetDelayedOrder();
                        form.Owner = this;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            this.GetDelayedOrder(Main.DELAY_NUM);
                        }
                    }
                    break;
                case Keys.F11:
                    if (!bIsTakeYourOwn)
                    {
                        //挂账
                        CreditOrder();
                    }
                    break;
                case Keys.F12:
                    if (!bIsTakeYourOwn)
                    {
                        //冲账
                        Form form = new GetCreditedOrder();
                        form.Owner = this;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            // Mirrors PageUp: the method runs with Main.CREDIT_NUM only after the
                            // dialog returns OK.
                            this.GetCreditedOrder(Main.CREDIT_NUM);
                        }
                    }
                    break;
            }
           
            // Second pass. sKey starts as the key's enum name, for example "F5" or "Space", and is
            // shortened for digits and keypad operators. A shortcut can then be written as "1" or
            // "+" and work from both the main row and the keypad. KeyCode is used, so modifiers
            // held with the key don't change the name.
            bool bHandled = false;
            string sKey = e.KeyCode.ToString();
            switch (e.KeyCode)
            {
                case Keys.D1:
                case Keys.NumPad1:
                    sKey = "1";
                    break;
                case Keys.D2:
                case Keys.NumPad2:
                    sKey = "2";
                    break;
                case Keys.D3:
                case Keys.NumPad3:
                    sKey = "3";
                    break;
                case Keys.D4:
                case Keys.NumPad4:
                    sKey = "4";
                    break;
                case Keys.D5:
                case Keys.NumPad5:
                    sKey = "5";
                    break;
                case Keys.D6:
                case Keys.NumPad6:
                    sKey = "6";
                    break;
                case Keys.D7:
                case Keys.NumPad7:
                    sKey = "7";
                    break;
                case Keys.D8:
                case Keys.NumPad8:
                    sKey = "8";
                    break;
                case Keys.D9:
                case Keys.NumPad9:
                    sKey = "9";
                    break;
                case Keys.D0:
                case Keys.NumPad0:
                    sKey = "0";
                    break;
                case Keys.Next:
                    // Assigned explicitly so the name compared for this key is always "PageDown".
                    sKey = "PageDown";
                    break;
                case Keys.Subtract:
                    sKey = "-";
                    break;
                case Keys.Multiply:
                    sKey = "*";
                    break;
                case Keys.Divide:
                    sKey = "/";
                    break;
                case Keys.Add:
                    sKey = "+";
                    break;
                    
            }
            // In this else-if chain only the first matching index acts. Comparisons ignore case,
            // so "f2" and "F2" in S_SHORTCUTS behave alike. Each matching branch sets bHandled,
            // which keeps the key out of the two-key buffer below. Index 0 does what Space does.
            if (sKey.ToLower() == Main.S_SHORTCUTS[0].ToLower())
            {
                if (bIsTakeYourOwn)
                {
                    Close_order();
                }
                else
                {
                    PayOrder();
                }
                bHandled = true;
            }
            else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[1].ToLower())
            {
                // The cash drawer shortcut needs bHasOpenbox and a printer.open() that returns
                // true. In either case it returns from the handler at once, so bHandled stays
                // false and sKeyCodeChars isn't reset for this key. ClickMouse runs both after the
                // drawer command and when the printer fails to open. The printer is closed right
                // after OpenCashBox.
                if (!bHasOpenbox)
                {
                    return;
                }
                if (!printer.open())
                {
                    this.ClickMouse();
                    return;
                }
                printer.OpenCashBox();
                printer.close();
                bHandled = true;
                this.ClickMouse();
            }
            else if (sKey.ToLower() == Main.S_SHORTCUTS[2].ToLower())
            {
                // This shortcut also empties the scan buffer, so leftover digits aren't joined to
                // the next scan.
                sKeyChars = "";
                ClearData();
                bHandled = true;
            }
            else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[3].ToLower())
            {
                // The same removal and display refresh as the Delete key, only reached through a
                // shortcut.
                if (dataGridView_goods.RowCount > 0)
                {
                    int rowIndex = dataGridView_goods.CurrentRow.Index;
                    if (rowIndex > -1)
                    {
                        dataGridView_goods.Rows.RemoveAt(rowIndex);
                        if (dataGridView_goods.RowCount > 0)
                        {
                            rowIndex = dataGridView_goods.CurrentRow.Index;
                            if (rowIndex > -1)
                            {
                                richTextBox_info.ResetText();
                                richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex].Cells[1].Value.ToString());
                                richTextBox_info.AppendText("\n");
                                richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex].Cells[3].Value.ToString());

                                richTextBox_amount.Text = dataGridView_goods.Rows[rowIndex].Cells[11].Value.ToString();
                            }
                        }
                        else
                        {
                            richTextBox_info.ResetText();
                            richTextBox_amount.Text = "";
                        }

                        e.Handled = true;
                    }
                }
                bHandled = true;
            }
            else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[4].ToLower())
            {
                // When HAS_COMBINED is set, SendStopHook(true) goes out before the modal dialog
                // opens and SendStopHook(false) after it closes, covering the whole time it is
                // shown. The same pairing surrounds the member and goods searches below.
                if (HAS_COMBINED)
                {
                    SendStopHook(true);
                }

                Form form = new HistoryOrder();
                form.Owner = this;
                form.ShowDialog();
                bHandled = true;

                if (HAS_COMBINED)
                {
                    SendStopHook(false);
                }
            }
            else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[5].ToLower())
            {
                // The buffered digits go to DelayOrGetOrder only when fewer than 10 have been
                // typed, for example "3" or an empty buffer, but not a 20-digit code. With 10 or
                // more, the buffer is kept and the key still counts as handled.
                if (sKeyChars.Length < 10)
                {
                    DelayOrGetOrder(sKeyChars);
                    sKeyChars = "";
                }
                bHandled = true;
            }
            else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[7].ToLower())
            {
                if (dataGridView_goods.RowCount > 0)
                {
                    int rowIndex = dataGridView_goods.CurrentRow.Index;
                    if (rowIndex > -1)
                    {
                        // The row's name, spec, price, quantity and discount are copied into CUR_*
                        // fields before Modify_price opens. CUR_PRICE, CUR_NUM and CUR_DISCOUNT
                        // are read back only after OK. Column 7 takes over from column 6 as the
                        // price when it holds text.
                        CUR_GOODS_NAME = dataGridView_goods.Rows[rowIndex].Cells[3].Value.ToString();
                        CUR_SPEC_REAL = dataGridView_goods.Rows[rowIndex].Cells[4].Value.ToString();
                        CUR_PRICE = dataGridView_goods.Rows[rowIndex].Cells[6].Value.ToString();
                        if (dataGridView_goods.Rows[rowIndex].Cells[7].Value.ToString() != "")
                        {
                            CUR_PRICE = dataGridView_goods.Rows[rowIndex].Cells[7].Value.ToString();
                        }
                        CUR_NUM = dataGridView_goods.Rows[rowIndex].Cells[8].Value.ToString();
                        CUR_DISCOUNT = dataGridView_goods.Rows[rowIndex].Cells[10].Value.ToString();
                        
                        Form form = new Modify_price();
                        form.Owner = this;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            // As on double-click, the price goes back to column 7 if it holds text,
                            // otherwise to column 6.
                            dataGridView_goods.Rows[rowIndex].Cells[dataGridView_goods.Rows[rowIndex].Cells[7].Value.ToString() != "" ? 7 : 6].Value = CUR_PRICE;
                            dataGridView_goods.Rows[rowIndex].Cells[8].Value = CUR_NUM;
                            dataGridView_goods.Rows[rowIndex].Cells[10].Value = CUR_DISCOUNT;
                            // Calculate runs only after OK; a cancelled dialog leaves the row
                            // untouched.
                            Calculate(rowIndex, true);
                        }
                    }
                }
                bHandled = true;
            }
            else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[8].ToLower())
            {
                // The bank payment shortcut acts only outside restaurant mode, but it is marked
                // handled in both modes.
                if (!IS_RESTAURANT)
                {
                    PayOrderBank();
                }               
                bHandled = true;
            }
            else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[9].ToLower())
            {
                Form form = new Search();
                form.Owner = this;
                // Add_food or Add_goods is called with no arguments once Search returns OK;
                // nothing is added on cancel.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (IS_RESTAURANT)
                    {
                        Add_food();
                    }
                    else
                    {
                        Add_goods();
                    }

                }
                bHandled = true;
            }
            else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[10].ToLower())
            {
                if (HAS_COMBINED)
                {
                    SendStopHook(true);
                }

                Form form = new Search_member();
                form.Owner = this;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // After a member is chosen, S_NAME, S_SCORE and S_BALANCE fill the three
                    // member boxes before DealWithMember runs.
                    textBoxEx_mem_name.Text = S_NAME;
                    textBoxEx_score.Text = S_SCORE;
                    textBoxEx_balance.Text = S_BALANCE;
                    DealWithMember();
                }
                bHandled = true;

                if (HAS_COMBINED)
                {
                    SendStopHook(false);
                }
            }
            else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[15].ToLower())
            {
                if (dataGridView_goods.RowCount > 0)
                {
                    int rowIndex = dataGridView_goods.CurrentRow.Index;
                    if (rowIndex > -1)
                    {
                        CUR_GOODS_NAME = dataGridView_goods.Rows[rowIndex].Cells[3].Value.ToString();
                        CUR_SPEC_REAL = dataGridView_goods.Rows[rowIndex].Cells[4].Value.ToString();
                        // Only the amount in column 11 is edited here. After OK, CalculateTotal is
                        // called, but Calculate is not called for the row, and the amount box
                        // shows the new value.
                        CUR_AMOUNT = dataGridView_goods.Rows[rowIndex].Cells[11].Value.ToString();
                      
                        Form form = new Modify_amount();
                        form.Owner = this;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            dataGridView_goods.Rows[rowIndex].Cells[11].Value = CUR_AMOUNT;

                            CalculateTotal();
                            richTextBox_amount.Text = CUR_AMOUNT.ToString();
                        }
                    }
                }
                bHandled = true;
            }
            else if (sKey.ToLower() == Main.S_SHORTCUTS[16].ToLower())
            {
                // Flips AUTO_PRINT on each match, whatever bIsTakeYourOwn holds.
                AUTO_PRINT = !AUTO_PRINT;
                bHandled = true;
            }
            else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[17].ToLower())
            {
                if (HAS_COMBINED)
                {
                    SendStopHook(true);
                }

                Form form;
                if (IS_RESTAURANT)
                {
                    form = new Search_food_goods();
                }
                else
                {
                    form = new Search_goods();
                }

                form.Owner = this;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    bool result = false;
                    // As with Return, a 20-character SKey on an empty grid is first tried as a
                    // whole order. When that check doesn't apply, or Get_goods returns false, the
                    // item is added on its own.
                    if (!SKey.Equals("") && SKey.Length == 20)
                    {
                        if (dataGridView_goods.RowCount <= 0)
                        {
                            result = Get_goods();
                        }    
                    }
                    if (!result)
                    {
                        if (IS_RESTAURANT)
                        {
                            Add_food();
                        }
                        else
                        {
                            Add_goods();
                        }
                    }
                }
                bHandled = true;

                if (HAS_COMBINED)
                {
                    SendStopHook(false);
                }
            }
            else if (sKey.ToLower() == Main.S_SHORTCUTS[18].ToLower())
            {
                // Switch Fast_food & Restaurant.
                if (dataGridView_goods.RowCount <= 0)
                {
                    // The mode flips only while the grid is empty. Otherwise a message box is
                    // shown and IS_RESTAURANT stays as it was.
                    IS_RESTAURANT = !IS_RESTAURANT;
                }
                else
                {
                    MessageBoxEx messageBox = new MessageBoxEx("请先完成当前订单！", "提示");
                    messageBox.Owner = this;
                    messageBox.ShowDialog();
                }
                bHandled = true;
            }
            if (!bHandled)
            {
                // Third pass: keys that matched no shortcut collect in sKeyCodeChars, so two
                // presses can form one. KeyData is used here, so a key held with a modifier has a
                // name such as "A, Shift", and the digit and operator cases apply only to bare
                // keys. Example: "1" then "2" gives "12", which is compared with the shortcuts.
                string ke = e.KeyData.ToString();
                switch (e.KeyData)
                {
                    case Keys.D1:
                    case Keys.NumPad1:
                        ke = "1";
                        break;
                    case Keys.D2:
                    case Keys.NumPad2:
                        ke = "2";
                        break;
                    case Keys.D3:
                    case Keys.NumPad3:
                        ke = "3";
                        break;
                    case Keys.D4:
                    case Keys.NumPad4:
                        ke = "4";
                        break;
                    case Keys.D5:
                    case Keys.NumPad5:
                        ke = "5";
                        break;
                    case Keys.D6:
                    case Keys.NumPad6:
                        ke = "6";
                        break;
                    case Keys.D7:
                    case Keys.NumPad7:
                        ke = "7";
                        break;
                    case Keys.D8:
                    case Keys.NumPad8:
                        ke = "8";
                        break;
                    case Keys.D9:
                    case Keys.NumPad9:
                        ke = "9";
                        break;
                    case Keys.D0:
                    case Keys.NumPad0:
                        ke = "0";
                        break;
                    case Keys.Subtract:
                        ke = "-";
                        break;
                    case Keys.Multiply:
                        ke = "*";
                        break;
                    case Keys.Divide:
                        ke = "/";
                        break;
                    case Keys.Add:
                        ke = "+";
                        break;
                }
                sKeyCodeChars += ke;
                // Only an exact length of two is compared. A longer buffer such as "1Escape" is
                // never tested and is cleared at the end.
                if (sKeyCodeChars.Length == 2)
                {
                    sKey = sKeyCodeChars;

                    // Runs the same actions as the first pass, except that nothing sets bHandled.
                    if (sKey.ToLower() == Main.S_SHORTCUTS[0].ToLower())
                    {
                        if (bIsTakeYourOwn)
                        {
                            Close_order();
                        }
                        else
                        {
                            PayOrder();
                        }
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[1].ToLower())
                    {
                        if (!bHasOpenbox)
                        {
                            return;
                        }
                        if (!printer.open())
                        {
                            this.ClickMouse();
                            return;
                        }
                        printer.OpenCashBox();
                        printer.close();
                        this.ClickMouse();
                    }
                    else if (sKey.ToLower() == Main.S_SHORTCUTS[2].ToLower())
                    {
                        ClearData();
                        sKeyChars = "";
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[3].ToLower())
                    {
                        if (dataGridView_goods.RowCount > 0)
                        {
                            int rowIndex = dataGridView_goods.CurrentRow.Index;
                            if (rowIndex > -1)
                            {
                                dataGridView_goods.Rows.RemoveAt(rowIndex);
                                if (dataGridView_goods.RowCount > 0)
                                {
                                    rowIndex = dataGridView_goods.CurrentRow.Index;
                                    if (rowIndex > -1)
                                    {
                                        richTextBox_info.ResetText();
                                        richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex].Cells[1].Value.ToString());
                                        richTextBox_info.AppendText("\n");
                                        richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex].Cells[3].Value.ToString());

                                        richTextBox_amount.Text = dataGridView_goods.Rows[rowIndex].Cells[11].Value.ToString();
                                    } 
                                }
                                else
                                {
                                    richTextBox_info.ResetText();
                                    richTextBox_amount.Text = "";
                                }                               
                                e.Handled = true;
                            }
                        }
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[4].ToLower())
                    {
                        if (HAS_COMBINED)
                        {
                            SendStopHook(true);
                        }

                        Form form = new HistoryOrder();
                        form.Owner = this;
                        form.ShowDialog();
                        if (HAS_COMBINED)
                        {
                            SendStopHook(false);
                        }
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[5].ToLower())
                    {
                        if (sKeyChars.Length < 10)
                        {
                            DelayOrGetOrder(sKeyChars);
                            sKeyChars = "";
                        }
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[7].ToLower())
                    {
                        if (dataGridView_goods.RowCount > 0)
                        {
                            int rowIndex = dataGridView_goods.CurrentRow.Index;
                            if (rowIndex > -1)
                            {
                                CUR_GOODS_NAME = dataGridView_goods.Rows[rowIndex].Cells[3].Value.ToString();
                                CUR_SPEC_REAL = dataGridView_goods.Rows[rowIndex].Cells[4].Value.ToString();
                                CUR_PRICE = dataGridView_goods.Rows[rowIndex].Cells[6].Value.ToString();
                                if (dataGridView_goods.Rows[rowIndex].Cells[7].Value.ToString() != "")
                                {
                                    CUR_PRICE = dataGridView_goods.Rows[rowIndex].Cells[7].Value.ToString();
                                }
                                CUR_NUM = dataGridView_goods.Rows[rowIndex].Cells[8].Value.ToString();
                                CUR_DISCOUNT = dataGridView_goods.Rows[rowIndex].Cells[10].Value.ToString();
                               
                                Form form = new Modify_price();
                                form.Owner = this;
                                if (form.ShowDialog() == DialogResult.OK)
                                {
                                    dataGridView_goods.Rows[rowIndex].Cells[dataGridView_goods.Rows[rowIndex].Cells[7].Value.ToString() != "" ? 7 : 6].Value = CUR_PRICE;
                                    dataGridView_goods.Rows[rowIndex].Cells[8].Value = CUR_NUM;
                                    dataGridView_goods.Rows[rowIndex].Cells[10].Value = CUR_DISCOUNT;
                                    Calculate(rowIndex, true);
                                }
                            }
                        }
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[8].ToLower())
                    {
                        if (!IS_RESTAURANT)
                        {
                            PayOrderBank();
                        }
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[9].ToLower())
                    {
                        Form form = new Search();
                        form.Owner = this;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            if (IS_RESTAURANT)
                            {
                                Add_food();
                            }
                            else
                            {
                                Add_goods();
                            }

                        }
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[10].ToLower())
                    {
                        if (HAS_COMBINED)
                        {
                            SendStopHook(true);
                        }

                        Form form = new Search_member();
                        form.Owner = this;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            textBoxEx_mem_name.Text = S_NAME;
                            textBoxEx_score.Text = S_SCORE;
                            textBoxEx_balance.Text = S_BALANCE;
                            DealWithMember();
                        }

                        if (HAS_COMBINED)
                        {
                            SendStopHook(false);
                        }
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[15].ToLower())
                    {
                        if (dataGridView_goods.RowCount > 0)
                        {
                            int rowIndex = dataGridView_goods.CurrentRow.Index;
                            if (rowIndex > -1)
                            {
                                CUR_GOODS_NAME = dataGridView_goods.Rows[rowIndex].Cells[3].Value.ToString();
                                CUR_SPEC_REAL = dataGridView_goods.Rows[rowIndex].Cells[4].Value.ToString();
                                CUR_AMOUNT = dataGridView_goods.Rows[rowIndex].Cells[11].Value.ToString();
                                

                                Form form = new Modify_amount();
                                form.Owner = this;
                                if (form.ShowDialog() == DialogResult.OK)
                                {
                                    dataGridView_goods.Rows[rowIndex].Cells[11].Value = CUR_AMOUNT;

                                    CalculateTotal();
                                    richTextBox_amount.Text = CUR_AMOUNT.ToString();
                                }
                            }
                        }
                    }
                    else if (sKey.ToLower() == Main.S_SHORTCUTS[16].ToLower())
                    {
                        AUTO_PRINT = !AUTO_PRINT;
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[17].ToLower())
                    {
                        if (HAS_COMBINED)
                        {
                            SendStopHook(true);
                        }

                        Form form;
                        if (IS_RESTAURANT)
                        {
                            form = new Search_food_goods();
                        }
                        else
                        {
                            form = new Search_goods();
                        }

                        form.Owner = this;
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            bool result = false;
                            if (!SKey.Equals("") && SKey.Length == 20)
                            {
                                if (dataGridView_goods.RowCount <= 0)
                                {
                                    result = Get_goods();
                                }                               
                            }
                            if (!result)
                            {
                                if (IS_RESTAURANT)
                                {
                                    Add_food();
                                }
                                else
                                {
                                    Add_goods();
                                }
                            }
                        }

                        if (HAS_COMBINED)
                        {
                            SendStopHook(false);
                        }
                    }
                    else if (!bIsTakeYourOwn && sKey.ToLower() == Main.S_SHORTCUTS[18].ToLower())
                    {
                        // Switch Fast_food & Restaurant.
                        if (dataGridView_goods.RowCount <= 0)
                        {
                            IS_RESTAURANT = !IS_RESTAURANT;
                        }
                        else
                        {
                            MessageBoxEx messageBox = new MessageBoxEx("请先完成当前订单！", "提示");
                            messageBox.Owner = this;
                            messageBox.ShowDialog();
                        }
                    }
                }
            }
            // Between events the buffer never holds more than one pending key. Reaching two or
            // more characters clears it whether or not anything matched, while a single character
            // waits for the next key.
            if (sKeyCodeChars.Length >= 2)
            {
                sKeyCodeChars = "";
            }
        }

        // Restore the form after minimized.
        private void NotifyIcon_logo_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Show is needed because Main_Resize hid the form when it was minimized. The window
            // comes back maximized, not at its earlier size.
            if (WindowState == FormWindowState.Minimized)
            {
                base.Show();
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                // Minimize the form to the referred area.
                WindowState = FormWindowState.Minimized;
            }
        }

        // Enable the context menu strip.
        private void NotifyIcon_logo_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a right click enables contextMenuStrip_main; this handler never disables it
            // again.
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip_main.Enabled = true;
            }
        }

        // Avoid the arrow key to complete a rapid selection.
        private void DataGridView_goods_KeyDown(object sender, KeyEventArgs e)
        {
            // Main_KeyDown moves the current row itself on Up and Down and uses Return to end a
            // scan. Marking these keys handled here keeps the grid's own navigation from acting on
            // them as well.
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Return)
            {
                e.Handled = true;
            }
        }

        private void Main_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits enter the scan buffer; letters and symbols are dropped, and Backspace is
            // trimmed in Main_KeyDown.
            if (Char.IsDigit(e.KeyChar))
            {
                sKeyChars += e.KeyChar.ToString();
            }
        }

        // Avoiding info pollution caused by scanning code.
        private void TextBox_card_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Any key typed in the card box empties the scan buffer that Main_KeyPress fills, so
            // digits typed there aren't later read as a product code on Return.
            sKeyChars = "";
        }

        // Modify the goods with double click.
        private void DataGridView_goods_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header cell reports -1 and is ignored. Otherwise this makes the same CUR_* round
            // trip through Modify_price as the price shortcut.
            if (e.RowIndex > -1)
            {
                CUR_GOODS_NAME = dataGridView_goods.Rows[e.RowIndex].Cells[3].Value.ToString();
                CUR_SPEC_REAL = dataGridView_goods.Rows[e.RowIndex].Cells[4].Value.ToString();
                CUR_PRICE = dataGridView_goods.Rows[e.RowIndex].Cells[6].Value.ToString();
                if (dataGridView_goods.Rows[e.RowIndex].Cells[7].Value.ToString() != "")
                {
                    CUR_PRICE = dataGridView_goods.Rows[e.RowIndex].Cells[7].Value.ToString();
                }
                CUR_NUM = dataGridView_goods.Rows[e.RowIndex].Cells[8].Value.ToString();
                CUR_DISCOUNT = dataGridView_goods.Rows[e.RowIndex].Cells[10].Value.ToString();               
                Form form = new Modify_price();
                form.Owner = this;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The price is written back to the column it was read from: column 7 when that
                    // holds text, otherwise column 6.
                    if (dataGridView_goods.Rows[e.RowIndex].Cells[7].Value.ToString() != "")
                    {
                        dataGridView_goods.Rows[e.RowIndex].Cells[7].Value = CUR_PRICE;
                    }
                    else
                    {
                        dataGridView_goods.Rows[e.RowIndex].Cells[6].Value = CUR_PRICE;
                    }
                    dataGridView_goods.Rows[e.RowIndex].Cells[8].Value = CUR_NUM;
                    dataGridView_goods.Rows[e.RowIndex].Cells[10].Value = CUR_DISCOUNT;
                    Calculate(e.RowIndex, true);
                }

                // Focus goes back to the grid whether the dialog was confirmed or cancelled.
                dataGridView_goods.Focus();
            }
        }

        private void Button_print_Click(object sender, EventArgs e)
        {
            // PrintBill runs only while the grid has at least one row.
            if (dataGridView_goods.RowCount > 0)
            {
                PrintBill();
            }
        }


        // Give some notices before closing this system.
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while any item is in the grid. With an empty grid, Succession
            // must return OK, and any other result cancels the close and refocuses the grid.
            // Escape and the tray menu's exit item both arrive here through Close.
            if (dataGridView_goods.Rows.Count > 0)
            {
                MessageBoxEx messageBox = new MessageBoxEx("请先完成当前订单！", "提示");
                messageBox.Owner = this;
                messageBox.ShowDialog();
                e.Cancel = true;
                return;
            }
            else
            {
                Form form = new Succession();
                if (form.ShowDialog() != DialogResult.OK)
                {
                    e.Cancel = true;
                    dataGridView_goods.Focus();
                    return;
                }
            }
        }

        private void ToolStripMenuItem_background_Click(object sender, EventArgs e)
        {
            // The tray menu's background item only calls EnterBackground.
            EnterBackground();
        }

        private void ToolStripMenuItem_exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void DataGridView_goods_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clicking any cell of a row shows its columns 1 and 3 in the info box and column 11
            // in the amount box, as the arrow keys do. A header click gives -1 and is ignored.
            if (dataGridView_goods.RowCount > 0)
            {
                int rowIndex = e.RowIndex;
                if (rowIndex > -1)
                {
                    richTextBox_info.ResetText();
                    richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex].Cells[1].Value.ToString());
                    richTextBox_info.AppendText("\n");
                    richTextBox_info.AppendText(dataGridView_goods.Rows[rowIndex].Cells[3].Value.ToString());

                    richTextBox_amount.Text = dataGridView_goods.Rows[rowIndex].Cells[11].Value.ToString();
                }
            }
        }

        private void Main_Resize(object sender, EventArgs e)
        {
            // Minimizing hides the form and shows the tray icon, from which
            // NotifyIcon_logo_MouseDoubleClick brings it back. Any other state hides the icon.
            if (WindowState == FormWindowState.Minimized)
            {
                notifyIcon_logo.Visible = true;
                this.Hide();
            }
            else
            {
                notifyIcon_logo.Visible = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer disposal pattern: components is released only when disposing is true, then
            // the base form disposes itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
