/*
 * Reuses the credited-order picker for delayed orders. The constructor relabels the inherited
 * form, the overrides send listing, searching and item loading to the delayed-order queries, and
 * the chosen number goes to Main.DELAY_NUM.
 */
using System.Collections.Generic;

namespace RalmeRa {
    /// <summary>
    /// 取单：与冲账（GetCreditedOrder）相同的界面，列出挂单，所选挂单号交给Main.DELAY_NUM。
    /// </summary>
    public class GetDelayedOrder : GetCreditedOrder {
        public GetDelayedOrder() {
            // The base constructor has already run, so these assignments replace the texts it set.
            this.Name = "GetDelayedOrder";
            this.Text = "取单";
            this.label1.Text = "挂单号";
            this.Column_delay_num.HeaderText = "挂单号";
            this.Column_delay_time.HeaderText = "挂单时间";
        }

        protected override bool GetAllOrders(Mysql.MysqlDatabase mysql, out List<List<string>> orders) {
            return mysql.GetAllDelayedOrder(out orders);
        }

        protected override bool SearchOrders(Mysql.MysqlDatabase mysql, string sNum, out List<List<string>> orders) {
            return mysql.SearchDelayedOrder(sNum, out orders);
        }

        protected override bool GetSubOrders(Mysql.MysqlDatabase mysql, string sNum, out List<List<string>> goods) {
            return mysql.GetDelayedOrder(sNum, out goods);
        }

        protected override void SetOrderNum(string sNum) {
            Main.DELAY_NUM = sNum;
        }
    }
}
