/*
 * Rings up sales in the background, works out member points, and sets up and tears down the main
 * cashier form. PayThreadBank builds order lines from the goods grid and uploads them when online.
 * It then saves the order locally in one MySQL transaction and hands card, points and stock
 * updates to ProcessOtherThread through the fields ending in "In", which it fills just before
 * starting that thread. The sale worker reports back only through B_RUN, B_SUCCESS and S_MSG.
 * Main_Load restores or caches ids in local files, reads shop and base setup, and starts the clock
 * timer and the optional socket, consumer and download threads, which Main_FormClosed stops before
 * showing the owning Login form again. Grid layout, member price swapping and dispatch of barcodes
 * from a combined device handle the rest of the form's behaviour.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Forms;

namespace RalmeRa
{
    /// <summary>
    /// The main form.
    /// </summary>
    public partial class Main : Form
    {
        /// <summary>
        /// Runs in its own transaction after PayThreadBank has committed the order, so a failure
        /// here cannot undo the sale itself. It reads only the fields PayThreadBank fills right
        /// before starting this thread. Steps run in order: product counts, card balance plus
        /// balance log, points plus points log, pay-code unit balance plus its log. The first
        /// failing step rolls back every earlier step, writes a log line and returns, so either all
        /// follow-ups are saved or none are. Nothing is reported to the UI.
        /// </summary>
        private void ProcessOtherThread()
        {
            Mysql.MysqlDatabase db = new Mysql.MysqlDatabase(this);
            db.BeginTrans();
            // Restaurant mode adds to the food counts of the sub-order rows, while retail mode
            // reduces the product counts, both from the same dtSubOrderIn table.
            if (IS_RESTAURANT)
            {
                if (!db.AddOneOrderProductsFood(dtSubOrderIn))
                {
                    db.RollbackTrans();
                    Log.Write("更新订单商品数量失败！");
                    return;
                }
            }
            else
            {
                if (!db.ReduceOneOrderProducts(dtSubOrderIn))
                {
                    db.RollbackTrans();
                    Log.Write("更新订单商品数量失败！");
                    return;
                }
            }
            // An empty card number means the sale had no member, so both the balance and the
            // points steps are skipped.
            if (sCardIn != "")
            {
                if (dCardPriceIn > 0)
                {
                    if (!db.ReduceMemberBalance(sCardIn, dCardPriceIn.ToString()))
                    {
                        db.RollbackTrans();
                        Log.Write("更新会员卡余额失败！");
                        return;
                    }
                    else
                    {
                        // AddOneBalanceLog takes a positional list: type code, card, title,
                        // description, amount, balance before, balance after, a "0" field and the
                        // cashier id. For example, dBalanceIn 100 and dCardPriceIn 25.5 give
                        // before "100.00" and after "74.50".
                        List<string> lsBalanceIn = new List<string>();
                        lsBalanceIn.Add("2");
                        lsBalanceIn.Add(sCardIn);
                        lsBalanceIn.Add("消费会员卡余额");
                        lsBalanceIn.Add("会员" + sCardIn + "消费会员卡余额" + dCardPriceIn.ToString("#0.00") + "元");
                        lsBalanceIn.Add(dCardPriceIn.ToString("#0.00"));
                        lsBalanceIn.Add(dBalanceIn.ToString("#0.00"));
                        lsBalanceIn.Add((dBalanceIn - dCardPriceIn).ToString("#0.00"));
                        lsBalanceIn.Add("0");
                        lsBalanceIn.Add(CASHIER_ID.ToString());
                        if (!db.AddOneBalanceLog(lsBalanceIn))
                        {
                            db.RollbackTrans();
                            Log.Write("增加会员余额日志失败！");
                            return;
                        }
                    }
                }

                if (dScoreIn > 0)
                {
                    // The score is read before the update so the log row can hold both before and
                    // after values. For example, 120 before plus dScoreIn 3.5 logs 123.5 after,
                    // using default number formatting rather than two decimals.
                    double dBeforeScore = db.GetOneMemberScore(sCardIn);
                    if (!db.UpdateMemberScore(sCardIn, dScoreIn.ToString()))
                    {
                        db.RollbackTrans();
                        Log.Write("更新会员积分失败！");
                        return;
                    }
                    else
                    {
                        List<string> lsScoreIn = new List<string>();
                        lsScoreIn.Add("1");
                        lsScoreIn.Add(sCardIn);
                        lsScoreIn.Add("积分增加");
                        lsScoreIn.Add("会员" + sCardIn + "消费积分增加" + dScoreIn.ToString() + "分");
                        lsScoreIn.Add(dScoreIn.ToString());
                        lsScoreIn.Add(dBeforeScore.ToString());
                        lsScoreIn.Add((dBeforeScore + dScoreIn).ToString());
                        if (!db.AddOneScoreLog(lsScoreIn))
                        {
                            db.RollbackTrans();
                            Log.Write("增加会员积分日志失败！");
                            return;
                        }
                    }
                }
            }

            // Runs whether or not a card is set. The log row still records sCardIn as the member,
            // which is empty when no card was given.
            if (sPayCodeIn != "")
            {
                if (dUnitPriceIn > 0)
                {
                    if (!db.ReduceMemberUnitBalance(sPayCodeIn, dUnitPriceIn.ToString()))
                    {
                        db.RollbackTrans();
                        Log.Write("更新会员卡单位余额失败！");
                        return;
                    }
                    else
                    {
                        List<string> lsUnitBalanceIn = new List<string>();
                        // Type code "6" marks unit-balance rows in the same log that uses "2" for
                        // card balance rows.
                        lsUnitBalanceIn.Add("6");
                        lsUnitBalanceIn.Add(sCardIn);
                        lsUnitBalanceIn.Add("消费会员卡单位余额");
                        lsUnitBalanceIn.Add("会员" + sCardIn + "消费支付码" + sPayCodeIn + "单位余额" + dUnitPriceIn.ToString("#0.00") + "元");
                        lsUnitBalanceIn.Add(dUnitPriceIn.ToString("#0.00"));
                        lsUnitBalanceIn.Add(dUnitBalanceIn.ToString("#0.00"));
                        lsUnitBalanceIn.Add((dUnitBalanceIn - dUnitPriceIn).ToString("#0.00"));
                        lsUnitBalanceIn.Add("0");
                        lsUnitBalanceIn.Add(CASHIER_ID.ToString());
                        if (!db.AddOneBalanceLog(lsUnitBalanceIn))
                        {
                            db.RollbackTrans();
                            Log.Write("增加会员余额日志失败！");
                            return;
                        }
                    }
                }
            }
            // Commit only after every step has succeeded.
            db.CommitTrans();
        }

        /// <summary>
        /// Sale worker for payment type 7. Every exit path sets B_RUN to false; B_SUCCESS becomes
        /// true only after the local order is committed, and S_MSG carries the failure text for an
        /// upload or held-order failure. The transaction opened here covers the local order and the
        /// deletion of a held order, while stock and member updates run later in
        /// ProcessOtherThread.
        /// </summary>
        private void PayThreadBank()
        {
            BackInterface back = new BackInterface();
            Mysql.MysqlDatabase db = new Mysql.MysqlDatabase(this);
            db.BeginTrans();
            List<OrderItem> lsGoods = new List<OrderItem>();
            // One OrderItem per grid row. Column 1 holds the barcode (null becomes ""), 16 the
            // price id, 8 the quantity, 7 or 6 the price, 10 the discount percent, 11 the line
            // total, 14 the bulk flag, 9 the weight and 5 the unit (null becomes "").
            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {
                OrderItem item = new OrderItem();
                if (dataGridView_goods.Rows[i].Cells[1].Value == null)
                {
                    item.barCode = "";
                }
                else
                {
                    item.barCode = dataGridView_goods.Rows[i].Cells[1].Value.ToString();
                }
                item.productPriceId = int.Parse(dataGridView_goods.Rows[i].Cells[16].Value.ToString());//“销售价1”对应 产品表的主键id字段 channelProductId 销售渠道商品Id
                item.number = double.Parse(dataGridView_goods.Rows[i].Cells[8].Value.ToString());
                // An empty column 7 means no changed price, so the price in column 6 is used.
                if (dataGridView_goods.Rows[i].Cells[7].Value.ToString() == "")
                {
                    item.shopPrice = double.Parse(dataGridView_goods.Rows[i].Cells[6].Value.ToString());
                }
                else
                {
                    item.shopPrice = double.Parse(dataGridView_goods.Rows[i].Cells[7].Value.ToString());
                }
                // The grid holds the discount as a percent. For example, 85 becomes 0.85, so a
                // shop price of 20 gives a payPrice of 17.
                item.discount = double.Parse(dataGridView_goods.Rows[i].Cells[10].Value.ToString()) / 100.0;
                item.payPrice = item.shopPrice * item.discount;
                item.totalPayPrice = double.Parse(dataGridView_goods.Rows[i].Cells[11].Value.ToString());
                int iIsBulk = 0;
                if (dataGridView_goods.Rows[i].Cells[14].Value.ToString() == "是")
                    iIsBulk = 1;
                item.isBulk = iIsBulk;
                item.weight = double.Parse(dataGridView_goods.Rows[i].Cells[9].Value.ToString());
                if (dataGridView_goods.Rows[i].Cells[5].Value == null)
                {
                    item.unit = "";
                }
                else
                {
                    item.unit = dataGridView_goods.Rows[i].Cells[5].Value.ToString();
                }
                lsGoods.Add(item);
            }
            // With this payment type, the balance, cash, WeChat and Alipay parts all stay 0, and
            // the whole ACTUAL_MONEY is sent as the actual money.
            double dBalancePayOrder = 0;
            double dCashPayOrder = 0;
            double dWxPayOrder = 0;
            double dAlipayOrder = 0;
            double dActualMoney = ACTUAL_MONEY;
            int iPayType = 7;
            //计算积分
            double dScoreOrder = 0;
            // Points are only worked out for a member card. CalculateScore scales every row by the
            // card amount passed in, which here is dBalancePayOrder.
            if (S_CARD != "")
                dScoreOrder = CalculateScore(dBalancePayOrder);
            int iCloudFlag = 0;
            int iIsSyncFlag = 0;
            // When online, the order is uploaded first and the server returns iCloudFlag and
            // sOrderSn. Success sets iIsSyncFlag to 1 for the local record. When offline, both
            // flags stay 0.
            if (IS_NET_CONNECTED)
            {
                string sOrderBarCode = "";
                // DISCOUNT is kept as a percent and sent as a fraction, so 95 is sent as 0.95.
                SimpleReturn sr = back.OrderAdd(lsGoods, iPayType, PAY_CODE, ACTUAL_MONEY, MONEY, DISCOUNT / 100, S_CARD, dBalancePayOrder, dCashPayOrder, dWxPayOrder, dAlipayOrder, dActualMoney, 0,
                    sOrderBarCode, dScoreOrder, out iCloudFlag, out sOrderSn);
                if (sr.Code == 0)
                    iIsSyncFlag = 1;

                else
                {
                    // An upload failure aborts before anything local is written, and the rollback
                    // ends the transaction opened at the start.
                    db.RollbackTrans();
                    S_MSG = "订单上传失败！" + sr.Message;
                    B_RUN = false;
                    return;
                }
            }

            // AddOrder writes the order through the same db transaction and returns the saved
            // sub-order rows used later by ProcessOtherThread.
            if (AddOrder(lsGoods, PAY_CODE, dBalancePayOrder, dCashPayOrder, dWxPayOrder, dAlipayOrder,
                dActualMoney, 0, iCloudFlag, iIsSyncFlag, dScoreOrder, db, out DataTable dtSubOrder))
            {
                // DELAY_NUM "0" means the sale did not come from a held order. Otherwise the held
                // record is deleted in the same transaction, so a failed delete also undoes the
                // new order.
                if (DELAY_NUM != "0")
                {
                    bool bDelayDeleteSuccess = db.DeleteOneDelayedOrder(DELAY_NUM);
                    if (!bDelayDeleteSuccess)
                    {
                        db.RollbackTrans();
                        Log.Write("删除挂单记录失败！");
                        S_MSG = "购买失败！请联系技术人员。";
                        B_RUN = false;
                        return;
                    }
                }
                // Commit before the follow-up thread starts, so that thread works on an order that
                // is already saved.
                db.CommitTrans();

                // These fields are the whole input to ProcessOtherThread. The pay code is blanked
                // and its amount set to 0, so that thread skips the unit-balance step for this
                // sale.
                sCardIn = S_CARD;
                dCardPriceIn = dBalancePayOrder;
                dScoreIn = dScoreOrder;
                dBalanceIn = BALANCE;
                dUnitBalanceIn = 0;
                dtSubOrderIn = dtSubOrder;
                sPayCodeIn = "";
                dUnitPriceIn = 0;

                Thread otherThread = new Thread(new ThreadStart(ProcessOtherThread));
                otherThread.Start();

                // Session counters of order count and amount, raised only on success.
                iOrderTotalCount++;
                dTotalAmount += ACTUAL_MONEY;

                B_SUCCESS = true;
            }
            B_RUN = false;
        }

        /// <summary>
        /// Sums the points earned by the card-paid part of the order. Each row whose column 2 is
        /// not "0" gets an amount-to-points rule from its product class. Online, the product and
        /// the rule come from the web interface; offline, the local goods record is read and its
        /// fifth field is used with PROVIDER_ID to get the rule. A row whose lookup fails is
        /// skipped. Each row adds card amount × row total / dAmount / rule amount × rule score. For
        /// example, card 50, row 30 and order 100 give 15 for that row, and a rule of 10 per 1
        /// point then gives 1.5 points.
        /// </summary>
        private double CalculateScore(double dCardPriceIn)
        {
            double dCardScore = 0;
            BackInterface back = new BackInterface();
            Mysql.MysqlDatabase db = new Mysql.MysqlDatabase(this);
            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {
                // Column 2 is also the key used for the product lookup; the value "0" marks rows
                // that are left out of points, as in DealWithMember.
                string sBarcode = dataGridView_goods.Rows[i].Cells[2].Value.ToString();
                if (sBarcode != "0")
                {
                    string sAmount = "0.00";
                    string sScore = "0.00";
                    int iClassEndId = 0;
                    if (IS_NET_CONNECTED)
                    {
                        GetProductDetail productDetail = new GetProductDetail();
                        bool b = back.ProductGetOne(sBarcode, out productDetail);
                        if (!b)
                            continue;
                        //七级分类ID
                        iClassEndId = productDetail.Data.Detail.ClassEndId;

                        GetTypeScoreSingle typeScore = new GetTypeScoreSingle();
                        //根据商品类型获取消费金额与积分换算规则
                        SimpleReturn sr = back.TypeScoreGetOne(iClassEndId.ToString(), out typeScore);
                        if (sr.Code != 0)
                            continue;
                        sAmount = typeScore.Data.List.amountValue.ToString();
                        sScore = typeScore.Data.List.scoreValue.ToString();
                    }
                    else
                    {
                        List<string> lsProductDetail = new List<string>();
                        bool b = db.GetOneGoods(sBarcode, out lsProductDetail);
                        if (!b)
                            continue;
                        bool bRes = db.GetOneTypeScore(PROVIDER_ID.ToString(), lsProductDetail[4], out sAmount, out sScore);
                        if (!bRes)
                            continue;
                    }
                    // 会员卡金额按本行金额占订单金额的比例计入积分
                    if (sAmount != "0.00" && sScore != "0.00" && dAmount != 0)
                        dCardScore += dCardPriceIn * double.Parse(dataGridView_goods.Rows[i].Cells[11].Value.ToString()) / dAmount / double.Parse(sAmount) * double.Parse(sScore);
                }

            }
            return dCardScore;
        }

        /// <summary>
        /// Same points calculation as CalculateScore, but the detail lookups go through FoodGetOne
        /// online and GetOneFood offline, for restaurant mode.
        /// </summary>
        private double CalculateScoreFood(double dCardPriceIn)
        {
            double dCardScore = 0;
            BackInterface back = new BackInterface();
            Mysql.MysqlDatabase db = new Mysql.MysqlDatabase(this);
            for (int i = 0; i < dataGridView_goods.Rows.Count; i++)
            {
                string sBarcode = dataGridView_goods.Rows[i].Cells[2].Value.ToString();
                if (sBarcode != "0")
                {
                    string sAmount = "0.00";
                    string sScore = "0.00";
                    int iClassEndId = 0;
                    if (IS_NET_CONNECTED)
                    {
                        GetFoodDetail productDetail = new GetFoodDetail();
                        bool b = back.FoodGetOne(sBarcode, out productDetail);
                        if (!b)
                            continue;
                        //七级分类ID
                        iClassEndId = productDetail.Data.Detail.ClassEndId;

                        GetTypeScoreSingle typeScore = new GetTypeScoreSingle();
                        //根据商品类型获取消费金额与积分换算规则
                        SimpleReturn sr = back.TypeScoreGetOne(iClassEndId.ToString(), out typeScore);
                        if (sr.Code != 0)
                            continue;
                        sAmount = typeScore.Data.List.amountValue.ToString();
                        sScore = typeScore.Data.List.scoreValue.ToString();
                    }
                    else
                    {
                        List<string> lsProductDetail = new List<string>();
                        bool b = db.GetOneFood(sBarcode, out lsProductDetail);
                        if (!b)
                            continue;
                        bool bRes = db.GetOneTypeScore(PROVIDER_ID.ToString(), lsProductDetail[4], out sAmount, out sScore);
                        if (!bRes)
                            continue;
                    }
                    // 会员卡金额按本行金额占订单金额的比例计入积分
                    if (sAmount != "0.00" && sScore != "0.00" && dAmount != 0)
                        dCardScore += dCardPriceIn * double.Parse(dataGridView_goods.Rows[i].Cells[11].Value.ToString()) / dAmount / double.Parse(sAmount) * double.Parse(sScore);
                }

            }
            return dCardScore;
        }

        /// <summary>
        /// Order totals shared with the payment screens. ACTUAL_MONEY is what PayThreadBank uploads
        /// and adds to dTotalAmount, and BALANCE becomes the balance before the card deduction in
        /// the balance log.
        /// </summary>
        public double MONEY = 0.0;
        public double ACTUAL_MONEY = 0.0;
        /// <summary>
        /// Order discount as a percent, divided by 100 before upload.
        /// </summary>
        public double DISCOUNT = 0.0;
        public double BALANCE = 0.0;
        private string S_SHOPCODE = "";
        private string sShopName = "";
        public bool NEED_ROUNDED = false;
        public bool IS_CASH = false;
        public bool HAS_COMBINED = false;
        public bool IS_RESTAURANT = false;
        public bool HAS_CONSUMER = false;
        public int MONEY_TYPE = 0;
        private double dNum = 0;
        /// <summary>
        /// Order amount used as the denominator in the points formulas; when it is 0, no row earns
        /// points.
        /// </summary>
        private double dAmount = 0;
        public string PAY_CODE = "";
        public string CUR_GOODS_NAME = "";
        public string CUR_PRICE = "0.00";
        public string CUR_DISCOUNT = "100";
        public string CUR_NUM = "1";
        public string CUR_SPEC_REAL = "";
        public string CUR_AMOUNT = "0.00";
        string sOrderId = "0";
        string sOrderSn = "";
        /// <summary>
        /// Chooses between the web interface and the local database in the payment and points code.
        /// It is set in the constructor from a connection test.
        /// </summary>
        public bool IS_NET_CONNECTED = true;
        /// <summary>
        /// Replaced in Main_Load by base setup field 1, or by field 0 when field 2 is "1".
        /// </summary>
        public string FORMAT = "FFWWWWWNNNNNEEEEEC";
        public GetProductPrice SEARCHED_DATA = new GetProductPrice();
        public ProductPriceGetData SELECTED_DATA = new ProductPriceGetData();
        public GetFoodPrice SEARCHED_DATA_FOOD = new GetFoodPrice();
        public FoodPriceGetData SELECTED_DATA_FOOD = new FoodPriceGetData();
        public List<List<string>> SEARCHED_LOCAL_DATA = new List<List<string>>();
        public List<string> SELECTED_LOCAL_DATA = new List<string>();
        public List<List<string>> SEARCHED_LOCAL_DATA_FOOD = new List<List<string>>();
        public List<string> SELECTED_LOCAL_DATA_FOOD = new List<string>();
        public int SELECTED_INDEX = 0;
        public List<List<string>> SEARCHED_MEM_DATA = new List<List<string>>();
        public List<string> SELECTED_MEM_DATA = new List<string>();
        double dScoreNum = 0;
        string sOrderBarcode = "";
        string sOldFormat = "";
        /// <summary>
        /// Windows Forms timer ticking once a second on the UI thread to refresh the clock label.
        /// </summary>
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        Thread threadSocket = null;
        public Printer printer = new Printer();
        /// <summary>
        /// Current member card number; "" means no member, which decides points and member pricing.
        /// </summary>
        public string S_CARD = "";
        public string S_NAME = "";
        public string S_SCORE = "";
        public string S_BALANCE = "";
        private bool bHasOpenbox = true;
        private bool bHasThread = false;
        string sKeyChars = "";
        string sUrl = "https://office.example/index.php?";
        public double dCardPricePortfolio = 0;
        public double dWxPricePortfolio = 0;
        public double dAlipayPricePortfolio = 0;
        public double dRmbPricePortfolio = 0;
        public double dUnitPricePortfolio = 0;
        public bool AUTO_PRINT = true;
        string sKeyCodeChars = "";
        /// <summary>
        /// Sub-order rows handed from PayThreadBank to ProcessOtherThread.
        /// </summary>
        DataTable dtSubOrderIn = null;
        int iOrderTotalCount = 0;
        double dTotalAmount = 0;
        bool bIsMoney = false;
        bool bIsTakeYourOwn = false;
        List<int> iTakeOrderIds = new List<int>();
        private Thread threadConsumer = null;
        /// <summary>
        /// Hourly timer that runs Download_Upload, started only when base setup field 5 is "1".
        /// </summary>
        private System.Windows.Forms.Timer downloadTimer = new System.Windows.Forms.Timer();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Open the main form.
        /// </summary>
        public Main()
        {
            InitializeComponent();

            // The connection is tested once when the form is built, and the result picks the
            // online or local path in the code that follows.
            BackInterface back = new BackInterface();
            IS_NET_CONNECTED = back.TestWebConnection();
        }

        /// <summary>
        /// Static tick handler that calls timeDelegate, so Main_Load assigns that delegate before
        /// it starts the timer.
        /// </summary>
        private static void OnTimedEvent(Object source, EventArgs e)
        {
            timeDelegate(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        private static void OnDownloadTimedEvent(Object source, EventArgs e)
        {
            // Hourly tick handler; downloadTimeDelegate is assigned in Main_Load before the
            // download timer starts.
            downloadTimeDelegate();
        }

        /// <summary>
        /// Startup order: ids from or to platform.dat, then clock, shop and base setup, shortcuts,
        /// providers, machine code, and then the optional servers and background threads. The ids
        /// kept in platform.dat let a later start-up that has no provider id get them back.
        /// </summary>
        private void Main_Load(object sender, EventArgs e)
        {
            if (PROVIDER_ID != 0)//如果是web登录进来
            {
                try
                {
                    // Writes provider, warehouse and user id on three lines, in the same order the
                    // else branch reads them back. Errors are only logged.
                    if (!System.IO.File.Exists("platform.dat"))
                    {
                        System.IO.File.Create("platform.dat").Close();
                    }
                    System.IO.FileStream fs = new System.IO.FileStream("platform.dat", System.IO.FileMode.Open, System.IO.FileAccess.Write);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                    sw.WriteLine(PROVIDER_ID);
                    sw.WriteLine(WAREHOUSE_ID);
                    sw.WriteLine(USER_ID);
                    sw.Close();
                }
                catch (Exception ex)
                {
                    Log.Write(ex.Message);
                }
            }
            else
            {
                try
                {
                    System.IO.FileStream fs = new System.IO.FileStream("platform.dat", System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.StreamReader sr = new System.IO.StreamReader(fs);
                    // Each id is overwritten only when its line exists. A missing or unreadable
                    // file is logged and the current values are kept.
                    string sLine = sr.ReadLine();
                    if (sLine != null)
                        PROVIDER_ID = int.Parse(sLine);
                    sLine = sr.ReadLine();
                    if (sLine != null)
                        WAREHOUSE_ID = int.Parse(sLine);
                    sLine = sr.ReadLine();
                    if (sLine != null)
                        USER_ID = int.Parse(sLine);
                    sr.Close();
                }
                catch (Exception ex)
                {
                    Log.Write(ex.Message);
                }
            }
            han = this.Handle;
            PRIVILEGE = 1;
            // The delegate is set before the timer starts, because the first tick calls it.
            timeDelegate = new TimeDelegate(SetTime);
            timer.Interval = 1000;
            timer.Tick += new EventHandler(OnTimedEvent);
            timer.Start();
            Mysql.MysqlDatabase db = new Mysql.MysqlDatabase(this);
            string[] sShopSetup = new string[10];
            // Shop setup field 0 is the shop code and field 1 is the shop name, which goes into
            // the window title and SHOP_NAME.
            bool bRes = db.GetShopSetup(out sShopSetup);
            if (bRes)
            {
                S_SHOPCODE = sShopSetup[0];
                sShopName = sShopSetup[1];
                this.Text = "云帆收银POS系统—" + sShopName;
                SHOP_NAME = sShopName;
            }

            // Base setup fields: 0 old format, 1 format, 2 "1" to use the old format, 4 rounding,
            // 6 "0" to turn off auto printing, 7 combined device, 8 restaurant mode, 9 consumer
            // screen; field 5 is read further down for the background download.
            bool bRes1 = db.GetBaseSetup(out string[] sBaseSetup);
            if (bRes1)
            {
                sOldFormat = sBaseSetup[0];
                FORMAT = sBaseSetup[1];
                if (sBaseSetup[2] == "1")
                    FORMAT = sOldFormat;
                if (sBaseSetup[4] == "1")
                    NEED_ROUNDED = true;
                if (sBaseSetup[6] == "0")
                    AUTO_PRINT = false;
                if (sBaseSetup[7] == "1")
                    HAS_COMBINED = true;
                if (sBaseSetup[8] == "1")
                    IS_RESTAURANT = true;
                if (sBaseSetup[9] == "1")
                    HAS_CONSUMER = true;
            }
            // When the shortcuts cannot be read, indexes 0 to 18 are filled with defaults and
            // saved, so the array returned through S_SHORTCUTS needs at least 19 slots.
            bool bRes7 = db.GetShortCuts(out S_SHORTCUTS);
            if (!bRes7)
            {
                S_SHORTCUTS[0] = "-";
                S_SHORTCUTS[1] = "F10";
                S_SHORTCUTS[2] = "*";
                S_SHORTCUTS[3] = "/";
                S_SHORTCUTS[4] = "F9";
                S_SHORTCUTS[5] = "G";
                S_SHORTCUTS[6] = "G";
                S_SHORTCUTS[7] = "F4";
                S_SHORTCUTS[8] = "F8";
                S_SHORTCUTS[9] = "F2";
                S_SHORTCUTS[10] = "F3";
                S_SHORTCUTS[11] = "H";
                S_SHORTCUTS[12] = "W";
                S_SHORTCUTS[13] = "A";
                S_SHORTCUTS[14] = "P";
                S_SHORTCUTS[15] = "F5";
                S_SHORTCUTS[16] = "F6";
                S_SHORTCUTS[17] = "F7";
                S_SHORTCUTS[18] = "R";
                db.SaveShortcuts(S_SHORTCUTS);
            }

            // Index 14 is the print key, shared with the history order window.
            HistoryOrder.S_PRINT_SHORTCUTS = S_SHORTCUTS[14];

            BackInterface back = new BackInterface();
            // The provider list is fetched from the server and cached in providers.dat. When the
            // fetch fails the cache is read, and when that also fails only the current PROVIDER_ID
            // is used.
            bool bResProvider = back.GetProviders(out S_PROVIDERIDS);
            if (bResProvider)
            {
                try
                {
                    if (!System.IO.File.Exists("providers.dat"))
                    {
                        System.IO.File.Create("providers.dat").Close();
                    }
                    System.IO.FileStream fs = new System.IO.FileStream("providers.dat", System.IO.FileMode.Open, System.IO.FileAccess.Write);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                    sw.WriteLine(S_PROVIDERIDS);
                    sw.Close();
                }
                catch (Exception ex)
                {
                    Log.Write(ex.Message);
                }
            }
            else
            {
                try
                {
                    System.IO.FileStream fs = new System.IO.FileStream("providers.dat", System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.StreamReader sr = new System.IO.StreamReader(fs);
                    string sLine = sr.ReadLine();
                    if (sLine != null)
                        S_PROVIDERIDS = sLine;
                    sr.Close();
                }
                catch (Exception ex)
                {
                    S_PROVIDERIDS = PROVIDER_ID.ToString();
                    Log.Write(ex.Message);
                }
            }

            label_cashier.Text = WORK_NO + "-" + CASHIER_NAME;
            this.WindowState = FormWindowState.Maximized;
            // The machine code is looked up by the address from GetIPAddress.
            string sMac = Tools.GetIPAddress();
            MACHINE_CODE = db.GetMachineCode(sMac);
            main = this;
            // In combined-device mode, a socket server listens on its own thread, and
            // SendStopHook(false) turns on the handling of the barcodes it receives.
            if (HAS_COMBINED)
            {
                socketServer = new Server();
                socketServer.Start();
                threadSocket = new Thread(new ThreadStart(socketServer.DoListen));
                threadSocket.Start();
                SendStopHook(false);
            }

            // When field 5 is "1", an hourly timer starts and the background download thread also
            // runs once at once. bHasThread records this so closing can abort that thread.
            if (sBaseSetup[5] == "1")
            {
                downloadTimeDelegate = new DownloadTimeDelegate(Download_Upload);
                downloadTimer.Interval = 3600000;
                downloadTimer.Tick += new EventHandler(OnDownloadTimedEvent);
                downloadTimer.Start();
                back.B_RUN = true;
                thread = new Thread(new ThreadStart(back.Thread_Download_Upload));
                thread.Start();
                bHasThread = true;
            }
            // In consumer-screen mode, a second server listens on its own thread, and
            // threadConsumer keeps it for closing.
            if(HAS_CONSUMER)
            {
                consumerServer = new ConsumerServer();
                consumerServer.Start();
                threadConsumer = new Thread(new ThreadStart(consumerServer.DoListen));
                threadConsumer.Start();
            }
            led = new ScreenController(serialPort_led);
            SetCashierDaily(true);
            // Registers the running executable to start at Windows sign-in.
            SetAutoRun(System.Windows.Forms.Application.ExecutablePath, true);
            dataGridView_goods.Focus();
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Stops what Main_Load started, using the same flags that started it, then stops the clock
        /// and closes the LED port. The form must have been shown with a Login form as its Owner,
        /// because that form is cast and shown again with focus on the work number.
        /// </summary>
        private void Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            BackInterface back = new BackInterface();
            back.B_RUN = false;
            if (bHasThread)
                thread.Abort();
            if (HAS_COMBINED)
            {
                socketServer.Close();
                if (threadSocket != null)
                    threadSocket.Abort();
            }
            if (HAS_CONSUMER)
            {
                consumerServer.Close();
                if (threadConsumer != null)
                    threadConsumer.Abort();
            }

            timer.Stop();
            serialPort_led.Close();
            Login parentWindow = (Login)this.Owner;
            parentWindow.Show();
            parentWindow.WorkNoFocus();
        }

        private void Button_exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void SetTime(string sTime)
        {
            label_time.Text = sTime;
        }

        /// <summary>
        /// Hourly job: uploads orders through Order_Upload("0"), then downloads members.
        /// </summary>
        private void Download_Upload()
        {
            BackInterface back = new BackInterface();
            back.Order_Upload("0");
            back.Member_Download();
        }

        /// <summary>
        /// Moves the cursor to screen point (20, 30), waits 200 ms, then sends a left button down
        /// and up, which is a click there.
        /// </summary>
        private void ClickMouse()
        {
            SetCursorPos(20, 30);
            Thread.Sleep(200);
            mouse_event(MouseEventFlag.LeftDown, 2, 2, 0, UIntPtr.Zero);
            mouse_event(MouseEventFlag.LeftUp, 2, 2, 0, UIntPtr.Zero);
        }

        //暂停（true）或恢复（false）组合设备发来条码的处理
        private void SendStopHook(bool bStop)
        {
            // B_HAS_HOOK is the flag that DoDispatch checks; false pauses the barcodes coming from
            // the combined device.
            B_HAS_HOOK = !bStop;
        }

        //组合设备发来的条码，在界面线程上按扫码回车处理
        public bool DoDispatch(string sCode)
        {
            if (!B_HAS_HOOK)
            {
                return false;
            }
            return (bool)this.Invoke(new Func<bool>(delegate ()
            {
                if (!B_HAS_HOOK)
                {
                    return false;
                }
                string sKeyCode = sCode.Trim();
                if (sKeyCode.Length == 20 && dataGridView_goods.RowCount <= 0)
                {
                    SKey = sKeyCode;
                    SMoney = "";
                    if (Get_goods())
                    {
                        return true;
                    }
                }
                SKey = sKeyCode;
                SMoney = "";
                return IS_RESTAURANT ? Add_food() : Add_goods();
            }));
        }

        //设置开机自动运行
        private void SetAutoRun(string sFileName, bool bIsAutoRun)
        {
            try
            {
                // Uses the current user's Run key, with the file name without extension as the
                // value name. Deleting with false does not throw when the value is missing, and
                // other errors are only logged.
                Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                string sName = System.IO.Path.GetFileNameWithoutExtension(sFileName);
                if (bIsAutoRun)
                {
                    reg.SetValue(sName, sFileName);
                }
                else
                {
                    reg.DeleteValue(sName, false);
                }
                reg.Close();
            }
            catch (Exception ex)
            {
                Log.Write(ex.Message);
            }
        }

        /// <summary>
        /// Checks once for a newer version and asks the user whether to open the update form. The
        /// inner loop waits for an update form that is already open to close. Both the success path
        /// and the catch path clear bCon1, so the outer loop ends after one pass, which still ends
        /// with GC.Collect and a 10-second sleep.
        /// </summary>
        public static void UpdateThread()
        {
            bool bCon1 = true;
            while (bCon1)
            {
                //如果更新页面已经弹出且没有被释放则等待用户更新完成执行下一轮的检测
                while (update_form != null && !update_form.IsDisposed)
                {
                }
                try
                {
                    VersionInfo info = null;
                    string version = AutoUpdate.GetConfigValue("conf.config", "Version");
                    BackInterface back = new BackInterface();
                    back.UpdateGet(version, 1, out info);
                    if (info != null)
                    {
                        if (DialogResult.Yes == MessageBox.Show("发现新的版本，是否要升级？",
                               "提示",
                               MessageBoxButtons.YesNo,
                               MessageBoxIcon.Question))
                        {
                            update_form = new AutoUpdate();
                            update_form.ShowDialog();
                        }
                    }
                    bCon1 = false;
                }
                catch (Exception)
                {
                    Thread.Sleep(1000);
                    bCon1 = false;
                }
                GC.Collect();
                Thread.Sleep(10000);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void ClearData()
        {
            richTextBox_info.Text = "";
            richTextBox_amount.Text = "";
            textBoxEx_mem_name.Text = "";
            textBoxEx_balance.Text = "";
            textBoxEx_score.Text = "";
            dataGridView_goods.Rows.Clear();
            S_CARD = "";
            S_NAME = "";
            S_SCORE = "";
            S_BALANCE = "";
            DELAY_NUM = "0";
            bIsTakeYourOwn = false;
            iTakeOrderIds = new List<int>();
        }

        /// <summary>
        /// Builds a login token from a random digit 0 to 8, USER_ID and a random number 10 to 98
        /// (Next excludes the upper bound), encrypted with Tools.Encrypt. It reads the default http
        /// open command from the registry, drops the command's last eight characters to get the
        /// program to launch, and passes it the sUrl address with the token.
        /// </summary>
        private void EnterBackground()
        {
            Random r = new Random();
            string sGuid = Tools.Encrypt(r.Next(0, 9) + USER_ID.ToString() + r.Next(10, 99), "ENCRYPT_KEY_HERE", "ENCRYPT_IV__HERE");
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command\");
            string sBrowserRoot = rk.GetValue(@"").ToString();
            System.Diagnostics.Process.Start(sBrowserRoot.Substring(0, sBrowserRoot.Length - 8), sUrl + "m=&c=public&a=check_login&login_type=1&user_id=" + sGuid);
        }

        /// <summary>
        /// Switches the grid between member and normal prices: with a card, column 17 is copied
        /// into price column 6, and without one, column 18 is. Rows whose column 2 is "0" keep
        /// their price. Each changed row is recalculated, then the totals.
        /// </summary>
        private void DealWithMember()
        {
            if (S_CARD != "")
            {
                for (int i = 0; i < dataGridView_goods.RowCount; i++)
                {
                    string sBarcode = dataGridView_goods.Rows[i].Cells[2].Value.ToString();
                    if (sBarcode != "0")
                    {
                        dataGridView_goods.Rows[i].Cells[6].Value = dataGridView_goods.Rows[i].Cells[17].Value;
                        Calculate(i);
                    }

                }
            }
            else
            {
                for (int i = 0; i < dataGridView_goods.RowCount; i++)
                {
                    string sBarcode = dataGridView_goods.Rows[i].Cells[2].Value.ToString();
                    if (sBarcode != "0")
                    {
                        dataGridView_goods.Rows[i].Cells[6].Value = dataGridView_goods.Rows[i].Cells[18].Value;
                        Calculate(i);
                    }
                }
            }
            CalculateTotal();
        }

        /// <summary>
        /// Lays out the form in proportion to its size. The column weights add up to 2196, so each
        /// column is width × weight / 1224 and all columns together span dRate. For example, with a
        /// grid 1224 wide, column 3 is 251 pixels.
        /// </summary>
        private void Main_SizeChanged(object sender, EventArgs e)
        {
            dataGridView_goods.Width = Convert.ToInt32(this.Width * 0.9698890649762282);
            dataGridView_goods.Height = this.Height - 186;
            dataGridView_goods.Top = 12;
            dataGridView_goods.Left = 12;
            double dRate = dataGridView_goods.Width * 2196 / 1224.0;
            dataGridView_goods.Columns[0].Width = Convert.ToInt32(dRate * 70 / 2196);
            dataGridView_goods.Columns[1].Width = Convert.ToInt32(dRate * 180 / 2196);
            dataGridView_goods.Columns[2].Width = Convert.ToInt32(dRate * 100 / 2196);
            dataGridView_goods.Columns[3].Width = Convert.ToInt32(dRate * 251 / 2196);
            dataGridView_goods.Columns[4].Width = Convert.ToInt32(dRate * 112 / 2196);
            dataGridView_goods.Columns[5].Width = Convert.ToInt32(dRate * 55 / 2196);
            dataGridView_goods.Columns[6].Width = Convert.ToInt32(dRate * 119 / 2196);
            dataGridView_goods.Columns[7].Width = Convert.ToInt32(dRate * 113 / 2196);
            dataGridView_goods.Columns[8].Width = Convert.ToInt32(dRate * 98 / 2196);
            dataGridView_goods.Columns[9].Width = Convert.ToInt32(dRate * 173 / 2196);
            dataGridView_goods.Columns[10].Width = Convert.ToInt32(dRate * 90 / 2196);
            dataGridView_goods.Columns[11].Width = Convert.ToInt32(dRate * 175 / 2196);
            dataGridView_goods.Columns[12].Width = Convert.ToInt32(dRate * 60 / 2196);
            dataGridView_goods.Columns[13].Width = Convert.ToInt32(dRate * 100 / 2196);
            dataGridView_goods.Columns[14].Width = Convert.ToInt32(dRate * 100 / 2196);
            dataGridView_goods.Columns[15].Width = Convert.ToInt32(dRate * 100 / 2196);
            dataGridView_goods.Columns[16].Width = Convert.ToInt32(dRate * 100 / 2196);
            dataGridView_goods.Columns[17].Width = Convert.ToInt32(dRate * 100 / 2196);
            dataGridView_goods.Columns[18].Width = Convert.ToInt32(dRate * 100 / 2196);

            // The info box, amount box and total panel sit 11 pixels below the grid, and the
            // labels are then placed from those controls.
            int iInfoLeft = dataGridView_goods.Left;
            int iInfoTop = dataGridView_goods.Bottom + 11;
            richTextBox_info.Width = Convert.ToInt32(this.Width * 0.6259904912836767);
            richTextBox_info.Left = iInfoLeft;
            richTextBox_info.Top = iInfoTop;
            richTextBox_amount.Width = Convert.ToInt32(this.Width * 0.24167987321711568);
            richTextBox_amount.Left = richTextBox_info.Right - richTextBox_amount.Width - 2;
            richTextBox_amount.Top = iInfoTop + 3;
            panel_total.Width = Convert.ToInt32(this.Width * 0.34231378763866877);
            panel_total.Left = richTextBox_info.Right + 2;
            panel_total.Top = iInfoTop;
            label_goods_no.Left = richTextBox_info.Right + 15;
            label_money.Left = richTextBox_info.Right + 10;
            label_money.Top = richTextBox_info.Top + 2;
            label_goods_no.Top = label_money.Bottom - 1;

            // The status labels line up on the row 15 pixels below the info box.
            label_company.Left = dataGridView_goods.Right - 200 - label_company.Width;
            label_time.Left = label_company.Right + 20;
            label_company.Top = richTextBox_info.Bottom + 15;
            label_time.Top = label_company.Top;
            label_total.Top = label_time.Top;
            label_net.Top = label_total.Top;
            label_cashier.Top = label_net.Top;
        }

        private void Button_money_Click(object sender, EventArgs e)
        {
            PayOrder();
        }

        /// <summary>
        /// Only edits to the price (6), changed price (7) or weight (9) columns recalculate their
        /// row.
        /// </summary>
        private void DataGridView_goods_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            int iRowIndex = e.RowIndex;
            int iColumnIndex = e.ColumnIndex;
            if (iColumnIndex == 6 || iColumnIndex == 7 || iColumnIndex == 9)
            {
                Calculate(iRowIndex, true);
            }
        }

        private void DataGridView_goods_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // A negative RowIndex is ignored, so only real removals recalculate the totals.
            int iRowIndex = e.RowIndex;
            if (iRowIndex >= 0)
                // 重新计算总价包括各种优惠
                CalculateTotal();
        }
    }
}
