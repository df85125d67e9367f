// Stand-in for the till's back office (the HTTP server BackInterface.cs talks to), which cannot be had here.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    /// <summary>
    /// Serves the endpoints listed in shared/docs/backoffice-api.md from one JSON data file.
    /// Every answer is HTTP 200 with {"Code","Message","Data"}; Code 0 is success and business
    /// errors use Code 1 (the till keeps -1 for "offline"). Each change is written back to the file.
    /// </summary>
    public class Server
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly JsonSerializerSettings Wire = new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat };
        static readonly string[] Lists = { "cashiers", "products", "foods", "members", "scoreRules", "pickupOrders",
            "payCompanies", "providerGroups", "orders", "errors", "consumerLogs", "shiftLogs" };

        readonly object gate = new object();
        HttpListener listener;
        Thread loop;
        JObject db;
        string dataFile, basePath;

        public JObject Data { get { return db; } }

        public void Start(string prefix, string dataFile)
        {
            this.dataFile = Path.GetFullPath(dataFile);
            using (var r = new JsonTextReader(new StreamReader(this.dataFile, Encoding.UTF8)) { DateParseHandling = DateParseHandling.None })
                db = JObject.Load(r);
            foreach (var k in Lists) if (!(db[k] is JArray)) db[k] = new JArray();
            basePath = new Uri(prefix.Replace("://+", "://localhost").Replace("://*", "://localhost")).AbsolutePath.TrimEnd('/');
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            loop = new Thread(Accept) { IsBackground = true, Name = "BackOffice" };
            loop.Start();
        }

        public void Stop()
        {
            if (listener == null) return;
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
            loop.Join(2000);
            listener = null;
        }

        void Accept()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            JObject reply;
            try
            {
                string path = ctx.Request.Url.AbsolutePath;
                if (basePath.Length > 0 && path.StartsWith(basePath)) path = path.Substring(basePath.Length);
                if (path.StartsWith("/files/")) { ServeFile(ctx, path.Substring(7)); return; }
                string body;
                using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                var form = HttpUtility.ParseQueryString(body, Encoding.UTF8);
                form.Add(HttpUtility.ParseQueryString(ctx.Request.Url.Query, Encoding.UTF8));
                string site = ctx.Request.Url.GetLeftPart(UriPartial.Authority) + basePath;
                lock (gate) reply = Dispatch(path, new Req(form), site);
            }
            catch (Exception e) { reply = Fail("服务器错误：" + e.Message, 2); }
            try
            {
                byte[] bytes = new UTF8Encoding(false).GetBytes(JsonConvert.SerializeObject(reply, Wire));
                ctx.Response.StatusCode = 200;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        void ServeFile(HttpListenerContext ctx, string name)
        {
            // files/ is copied beside the assembly by the build; the data file may be a copy elsewhere.
            string file = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "files", Path.GetFileName(Uri.UnescapeDataString(name)));
            ctx.Response.StatusCode = File.Exists(file) ? 200 : 404;
            if (File.Exists(file))
            {
                byte[] bytes = File.ReadAllBytes(file);
                ctx.Response.ContentType = "application/octet-stream";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            ctx.Response.Close();
        }

        JObject Dispatch(string path, Req q, string site)
        {
            switch (path)
            {
                case "/machineError/ping": return Ok(null);
                case "/login/userLogin": return Login(q);
                case "/login/checkUpdate": return CheckUpdate(q, site);
                case "/login/payMethod":
                    return Ok(new JObject { ["List"] = new JArray(L("payCompanies").Select(p => new JObject {
                        ["Code"] = I(p, "code"), ["Company"] = S(p, "company"), ["Name"] = S(p, "name") })) });
                case "/zxData/getProviderList":
                    return Ok(new JObject { ["list"] = new JArray(Group(q.Int("providerId")).Select(i => i.ToString(Inv))) });
                case "/machineError/error": return Record("errors", q, "providerId", "providerName", "machineCode", "error", "level");
                case "/storeHouseProduct/getProductPrice": return PriceSearch(q, false);
                case "/food/getFoodPrice": return PriceSearch(q, true);
                case "/storeHouseProduct/productDetail": return Detail(q.Int("providerId"), q.Int("productId"), false);
                case "/food/foodDetail": return Detail(q.Int("providerId"), q.Int("foodId"), true);
                case "/memberScore/findScore": return FindScore(q);
                case "/pay/create": return CreateOrder(q, "product");
                case "/pay/createFoodOrder": return CreateOrder(q, "food");
                case "/consumer/createFoodOrder": return CreateOrder(q, "consumer");
                case "/cashierOrder/getOrderByQRCode": return OrderByQr(q);
                case "/businessOrder/updateOrderStatus": return ClosePickup(q);
                case "/member/list": return MemberList(q);
                case "/member/getMemberDownload":
                    return Ok(new JObject { ["List"] = new JArray(Members(q.Int("providerId")).Where(m => !B(m, "downloaded")).Select(MemberOut)) });
                case "/member/setMemberDownload": return SetDownloaded(q);
                case "/consumer/createLog":
                    return Record("consumerLogs", q, "providerId", "warehouseId", "userId", "deviceId", "iccid", "host", "addr", "content",
                        "retContent", "logTime", "amount", "card", "payCode", "orderId", "orderSeq", "consumeTime");
                case "/consumer/getTodayConsume": return TodayConsume(q);
                case "/consumer/getTransactions": return Transaction(q);
                case "/consumer/transactionInquiry": return Inquiry(q);
                case "/shiftLog/add":
                    return Ok(new JObject { ["ID"] = I(Add("shiftLogs", q, "providerId", "userId", "warehouseId", "standbyAmount", "macAddress"), "id") });
                case "/shiftLog/quit": return ShiftQuit(q);
                default: return Fail("未知接口：" + path);
            }
        }

        // ---- login, update, providers ----

        JObject Login(Req q)
        {
            var c = L("cashiers").FirstOrDefault(x => S(x, "workNo") == q["workNo"]);
            if (c == null) return Fail("工号不存在");
            if (q["userName"] != "" && S(c, "userName") != "" && !string.Equals(S(c, "userName"), q["userName"], StringComparison.OrdinalIgnoreCase))
                return Fail("账号与工号不匹配");
            if (S(c, "pwd") != q["pwd"]) return Fail("密码错误");
            if (I(c, "providerId") == 0) return Fail("该工号未分配门店");
            return Ok(new JObject { ["Login"] = new JObject {
                ["id"] = I(c, "id"), ["providerId"] = I(c, "providerId"), ["warehouseId"] = I(c, "warehouseId"), ["type"] = I(c, "type"),
                ["empNo"] = S(c, "userName"), ["workNo"] = S(c, "workNo"), ["warehouseName"] = S(c, "warehouseName"),
                ["actionList"] = S(c, "actionList"), ["isAdmin"] = B(c, "isAdmin") } });
        }

        JObject CheckUpdate(Req q, string site)
        {
            var v = db["version"] as JObject;
            if (v == null || !Newer(S(v, "versionNumber"), q["versionNumber"])) return Ok(null);
            string url = S(v, "url");
            if (url.StartsWith("/")) url = site + url;
            return Ok(new JObject { ["Version"] = new JObject {
                ["VersionId"] = I(v, "versionId"), ["VersionNumber"] = S(v, "versionNumber"), ["VersionTitle"] = S(v, "title"),
                ["VersionContent"] = S(v, "content"), ["VersionUrl"] = url, ["NoticeUpdate"] = I(v, "noticeUpdate"), ["ForceUpdate"] = I(v, "forceUpdate") } });
        }

        static bool Newer(string offered, string have)
        {
            Version a, b;
            if (Version.TryParse(offered, out a) && Version.TryParse(have, out b)) return a > b;
            return offered != "" && offered != have;
        }

        /// <summary>The provider ids that share members with this one (its group), own id first.</summary>
        List<int> Group(int providerId)
        {
            var ids = new List<int> { providerId };
            foreach (var g in L("providerGroups").OfType<JArray>())
                if (g.Any(x => (int)x == providerId)) ids.AddRange(g.Select(x => (int)x).Where(x => !ids.Contains(x)));
            return ids;
        }

        // ---- catalogue ----

        JObject PriceSearch(Req q, bool food)
        {
            string kw = q["keyword"].Trim().ToLowerInvariant();
            int pid = q.Int("providerId"), wid = q.Int("warehouseId");
            var rows = new List<Tuple<JToken, JToken>>();
            foreach (var item in L(food ? "foods" : "products").Where(x => I(x, "providerId") == pid && (wid == 0 || I(x, "warehouseId") == 0 || I(x, "warehouseId") == wid)))
                foreach (var p in Arr(item, "prices")) rows.Add(Tuple.Create(item, p));
            var exact = rows.Where(t => kw != "" && S(t.Item2, "barCode").ToLowerInvariant() == kw).ToList();
            if (exact.Count == 0)
                exact = rows.Where(t => new[] { S(t.Item2, "barCode"), S(t.Item1, "name"), S(t.Item1, "pinyinName"), S(t.Item1, "code"), S(t.Item1, "foodHh"), S(t.Item1, "plu") }
                    .Any(s => s.ToLowerInvariant().Contains(kw))).ToList();
            int offset = q.Int("offset"), size = q.Int("size");
            var page = exact.Skip(offset).Take(size > 0 ? size : int.MaxValue);
            return Ok(new JObject { ["List"] = new JArray(page.Select(t => food ? FoodPriceOut(t.Item1, t.Item2) : ProductPriceOut(t.Item1, t.Item2))) });
        }

        static JObject PriceCommon(JToken item, JToken p)
        {
            return new JObject {
                ["id"] = I(p, "id"), ["providerId"] = I(item, "providerId"), ["warehouseId"] = I(item, "warehouseId"), ["pinyinName"] = S(item, "pinyinName"),
                ["specReal"] = S(p, "specReal"), ["unit"] = S(p, "unit"), ["barCode"] = S(p, "barCode"), ["num"] = Dd(p, "num", 1),
                ["retailPrice"] = D(p, "retailPrice"), ["wholesalePrice"] = D(p, "wholesalePrice"), ["specialPrice"] = D(p, "specialPrice"),
                ["purchasingPrice"] = D(p, "purchasingPrice"), ["bargainPrice"] = Dd(p, "bargainPrice", -1) };
        }

        static JObject ProductPriceOut(JToken item, JToken p)
        {
            var o = PriceCommon(item, p);
            o["productId"] = I(item, "id"); o["productName"] = S(item, "name"); o["productBh"] = S(item, "code");
            o["isBulk"] = I(item, "isBulk"); o["plu"] = S(item, "plu");
            return o;
        }

        static JObject FoodPriceOut(JToken item, JToken p)
        {
            var o = PriceCommon(item, p);
            o["FoodId"] = I(item, "id"); o["FoodName"] = S(item, "name"); o["foodHh"] = S(item, "foodHh");
            o["foodCode"] = S(item, "code"); o["marketPrice"] = D(p, "retailPrice");
            return o;
        }

        JObject Detail(int providerId, int id, bool food)
        {
            var item = L(food ? "foods" : "products").FirstOrDefault(x => I(x, "id") == id && I(x, "providerId") == providerId);
            if (item == null) return Fail(food ? "菜品不存在" : "商品不存在");
            var subs = new JArray(Arr(item, "prices").Select(p => new JObject {
                ["ID"] = I(p, "id"), ["ProviderId"] = I(item, "providerId"), ["WarehouseId"] = I(item, "warehouseId"),
                [food ? "FoodId" : "ProductId"] = I(item, "id"), [food ? "FoodName" : "ProductName"] = S(item, "name"),
                ["SpecReal"] = S(p, "specReal"), ["RetailPrice"] = D(p, "retailPrice"), ["WholesalePrice"] = D(p, "wholesalePrice"),
                ["SpecialPrice"] = D(p, "specialPrice"), ["PurchasingPrice"] = D(p, "purchasingPrice"), ["Num"] = Dd(p, "num", 1),
                ["Unit"] = S(p, "unit"), ["BarCode"] = S(p, "barCode") }));
            var d = new JObject {
                ["ID"] = I(item, "id"), ["ProviderId"] = I(item, "providerId"), ["WarehouseId"] = I(item, "warehouseId"),
                [food ? "FoodName" : "Product"] = S(item, "name"), ["PinyinName"] = S(item, "pinyinName"), [food ? "FoodBh" : "ProductBh"] = S(item, "code"),
                ["ClassEndId"] = I(item, "classEndId"), ["Brand"] = S(item, "brand"), ["Num"] = Dd(item, "num", 1), ["BasicUnit"] = S(item, "basicUnit"),
                ["Plu"] = S(item, "plu"), ["IsBulk"] = I(item, "isBulk"), ["SupplierId"] = I(item, "supplierId"), ["SupplierName"] = S(item, "supplierName"),
                [food ? "FoodPriceOneVoList" : "ProductPriceOneVoList"] = subs };
            return Ok(new JObject { ["Detail"] = d });
        }

        JObject FindScore(Req q)
        {
            int pid = q.Int("providerId"), wid = q.Int("warehouseId"), type = q.Int("productTypeId");
            var r = L("scoreRules").FirstOrDefault(x => I(x, "providerId") == pid && I(x, "productTypeId") == type && (I(x, "warehouseId") == 0 || I(x, "warehouseId") == wid));
            if (r == null || D(r, "amountValue") <= 0) return Fail("该分类未设置积分规则");
            return Ok(new JObject { ["List"] = new JObject {
                ["id"] = I(r, "id"), ["providerId"] = pid, ["warehouseId"] = I(r, "warehouseId"), ["productTypeId"] = type,
                ["productTypeName"] = S(r, "productTypeName"), ["amountValue"] = D(r, "amountValue"), ["scoreValue"] = D(r, "scoreValue"),
                ["beginTime"] = S(r, "beginTime") } });
        }

        // ---- orders ----

        JObject CreateOrder(Req q, string kind)
        {
            JArray items;
            try { items = JArray.Parse(q["items"] == "" ? "[]" : q["items"]); } catch (JsonException) { return Fail("items 不是 JSON 数组"); }
            int payMethod = q.Int("payMethod");
            double cardPrice = q.Dbl("cardPrice"), unitPrice = q.Dbl("unitPrice");
            if ((payMethod == 1 || payMethod == 2) && q["authCode"] == "") return Fail("缺少付款码");
            var m = FindMember(q.Int("providerId"), q["card"], q["payCode"]);
            if (m == null && (cardPrice > 0 || unitPrice > 0 || kind == "consumer"))
                return Fail(q["payCode"] != "" ? "付款码无效" : "会员不存在");
            if (m != null)
            {
                if (I(m, "status") != 1) return Fail("会员已停用");
                if (D(m, "balance") + 1e-9 < cardPrice) return Fail("会员余额不足");
                if (D(m, "unitBalance") + 1e-9 < unitPrice) return Fail("单位余额不足");
                m["balance"] = Math.Round(D(m, "balance") - cardPrice, 2);
                m["unitBalance"] = Math.Round(D(m, "unitBalance") - unitPrice, 2);
                m["score"] = Math.Round(D(m, "score") + q.Dbl("integral"), 2);
                m["downloaded"] = false;
            }
            var o = Add("orders", q, "payMethod", "authCode", "totalAmount", "shopAmount", "discount", "userId", "providerId", "card",
                "cardPrice", "wxPrice", "alipayPrice", "rmbPrice", "bankPrice", "unitPrice", "warehouseId", "payCompany", "shiftLogId", "integral", "payCode");
            int id = Math.Max(I(o, "id"), NextId("pickupOrders", "orderId"));
            o["id"] = id;
            o["kind"] = kind;
            o["orderSn"] = DateTime.Now.ToString("yyyyMMdd", Inv) + id.ToString("D4", Inv);
            o["items"] = items;
            Save();
            var data = new JObject { ["OrderId"] = id, ["OrderSn"] = S(o, "orderSn") };
            if (kind == "consumer")
            {
                data["Balance"] = m == null ? 0 : D(m, "balance");
                data["UnitBalance"] = m == null ? 0 : D(m, "unitBalance");
                data["Name"] = m == null ? "" : S(m, "name");
            }
            return Ok(data);
        }

        JObject OrderByQr(Req q)
        {
            var group = Group(q.Int("providerId"));
            var found = L("pickupOrders").Where(x => S(x, "qrCode") == q["qrCode"].Trim() && group.Contains(I(x, "providerId"))).ToList();
            if (found.Count == 0) return Fail("取单码不存在");
            var open = found.Where(x => !B(x, "closed") && Arr(x, "lines").Any()).ToList();
            if (open.Count == 0) return Fail("订单已取走");
            return Ok(new JObject { ["List"] = new JArray(open.Select(PickupOut)) });
        }

        JObject PickupOut(JToken order)
        {
            var lines = new JArray();
            foreach (var l in Arr(order, "lines"))
            {
                var hit = L("foods").Concat(L("products")).SelectMany(it => Arr(it, "prices").Select(p => Tuple.Create(it, p)))
                    .FirstOrDefault(t => I(t.Item2, "id") == I(l, "productPriceId"));
                if (hit == null) throw new InvalidDataException("取单行的价格 id 不存在：" + I(l, "productPriceId"));
                double shop = D(hit.Item2, "retailPrice"), disc = Dd(l, "discount", 1), number = Dd(l, "number", 1), weight = D(l, "weight");
                double pay = Math.Round(shop * disc, 2);
                lines.Add(new JObject {
                    ["OrderDetailId"] = I(order, "orderId") * 100 + lines.Count + 1, ["Barcode"] = S(hit.Item2, "barCode"),
                    ["WarehouseId"] = I(hit.Item1, "warehouseId"), ["ProductId"] = I(hit.Item1, "id"), ["ProductName"] = S(hit.Item1, "name"),
                    ["ProductPriceId"] = I(hit.Item2, "id"), ["SpecReal"] = S(hit.Item2, "specReal"), ["Unit"] = S(hit.Item2, "unit"),
                    ["Number"] = number, ["Weight"] = weight, ["IsBulk"] = I(hit.Item1, "isBulk"), ["ShopPrice"] = shop, ["Discount"] = disc,
                    ["PayPrice"] = pay, ["TotalPayPrice"] = Math.Round(pay * (weight > 0 ? weight : number), 2), ["SubPayStatus"] = 3 });
            }
            double total = Math.Round(lines.Sum(x => (double)x["TotalPayPrice"]), 2);
            return new JObject {
                ["OrderId"] = I(order, "orderId"), ["OrderSn"] = S(order, "qrCode"), ["ProviderId"] = I(order, "providerId"), ["PayStatus"] = 3,
                ["TotalShopPrice"] = Math.Round(lines.Sum(x => (double)x["ShopPrice"] * (double)x["Number"]), 2),
                ["TotalPayPrice"] = total, ["CashierOrderDetailVoList"] = lines };
        }

        JObject ClosePickup(Req q)
        {
            var group = Group(q.Int("providerId"));
            var ids = q["cashierOrderIds"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
            if (ids.Count == 0) return Fail("没有要关闭的订单");
            var orders = new List<JToken>();
            foreach (var s in ids)
            {
                var o = L("pickupOrders").FirstOrDefault(x => I(x, "orderId").ToString(Inv) == s && group.Contains(I(x, "providerId")));
                if (o == null) return Fail("订单不存在：" + s);
                if (B(o, "closed")) return Fail("订单已关闭：" + s);
                orders.Add(o);
            }
            foreach (var o in orders) { o["closed"] = true; o["closedAt"] = Now(); }
            Save();
            return Ok(null);
        }

        // ---- members ----

        IEnumerable<JToken> Members(int providerId)
        {
            var group = Group(providerId);
            return L("members").Where(m => group.Contains(I(m, "providerId")));
        }

        JToken FindMember(int providerId, string card, string payCode)
        {
            if (payCode != "") return Members(providerId).FirstOrDefault(m => S(m, "payCode") == payCode);
            return card == "" ? null : Members(providerId).FirstOrDefault(m => S(m, "card") == card);
        }

        JObject MemberList(Req q)
        {
            string kw = q["keyword"].Trim();
            var hits = Members(q.Int("providerId")).Where(m => kw == "" || S(m, "card").Contains(kw) || S(m, "phone").Contains(kw));
            return Ok(new JObject { ["List"] = new JArray(hits.Select(MemberOut)) });
        }

        static JObject MemberOut(JToken m)
        {
            var o = new JObject();
            foreach (var k in new[] { "id", "providerId", "gender", "status" }) o[k] = I(m, k);
            foreach (var k in new[] { "card", "name", "pwd", "sfz", "phone", "email", "weixinName", "address", "payCode" }) o[k] = S(m, k);
            foreach (var k in new[] { "score", "balance", "unitBalance" }) o[k] = D(m, k);
            DateTime at;
            if (DateTime.TryParse(S(m, "createAt"), Inv, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out at))
                o["createAt"] = new JValue(DateTime.SpecifyKind(at, DateTimeKind.Utc));
            return o;
        }

        JObject SetDownloaded(Req q)
        {
            var ids = q["memIds"].Split(',').Select(s => s.Trim()).Where(s => s != "").ToList();
            foreach (var m in Members(q.Int("providerId")).Where(m => ids.Contains(I(m, "id").ToString(Inv)))) m["downloaded"] = true;
            Save();
            return Ok(null);
        }

        // ---- consumer devices ----

        IEnumerable<JToken> Logs(Req q, bool byDevice)
        {
            return L("consumerLogs").Where(l => S(l, "providerId") == q["providerId"] && S(l, "warehouseId") == q["warehouseId"]
                && (!byDevice || S(l, "deviceId") == q["deviceId"]) && D(l, "amount") > 0);
        }

        JObject TodayConsume(Req q)
        {
            var today = Logs(q, true).Where(l => When(l).Date == DateTime.Today).ToList();
            return Ok(new JObject { ["Money"] = Math.Round(today.Sum(l => D(l, "amount")), 2), ["Count"] = today.Count });
        }

        JObject Transaction(Req q)
        {
            var logs = Logs(q, true).Reverse().ToList();
            int n = Math.Min(q.Int("number"), logs.Count);
            if (n <= 0) return Fail("没有消费记录");
            var l = logs[n - 1];
            var m = FindMember(q.Int("providerId"), S(l, "card"), S(l, "payCode"));
            return Ok(new JObject {
                ["Number"] = n, ["Time"] = When(l).ToString("yyyy-MM-dd HH:mm:ss", Inv), ["Name"] = m == null ? "" : S(m, "name"),
                ["Consume"] = D(l, "amount"), ["Class"] = "消费", ["CardNo"] = m == null ? S(l, "card") : S(m, "card"),
                ["Balance"] = m == null ? 0 : D(m, "unitBalance") });
        }

        JObject Inquiry(Req q)
        {
            string key = q["QROrder"].Trim();
            var l = Logs(q, false).LastOrDefault(x => key != "" && (S(x, "orderId") == key || S(x, "orderSeq") == key));
            if (l == null) return Fail("流水不存在");
            var m = FindMember(q.Int("providerId"), S(l, "card"), S(l, "payCode"));
            var span = DateTime.Now - When(l);
            if (span < TimeSpan.Zero) span = TimeSpan.Zero;
            return Ok(new JObject {
                ["Name"] = m == null ? "" : S(m, "name"), ["CardNo"] = m == null ? S(l, "card") : S(m, "card"),
                ["Subsidy"] = m == null ? 0 : D(m, "unitBalance"), ["Amount"] = D(l, "amount"),
                ["CumulativeTime"] = string.Format(Inv, "{0}天{1}时{2}分{3}秒", (int)span.TotalDays, span.Hours, span.Minutes, span.Seconds) });
        }

        static DateTime When(JToken log)
        {
            DateTime t;
            return DateTime.TryParse(S(log, "consumeTime"), Inv, DateTimeStyles.None, out t) || DateTime.TryParse(S(log, "logTime"), Inv, DateTimeStyles.None, out t)
                || DateTime.TryParse(S(log, "receivedAt"), Inv, DateTimeStyles.None, out t) ? t : DateTime.MinValue;
        }

        JObject ShiftQuit(Req q)
        {
            var s = L("shiftLogs").FirstOrDefault(x => I(x, "id") == q.Int("id"));
            if (s == null) return Fail("交接班记录不存在");
            foreach (var k in new[] { "standbyAmount", "cardAmount", "wxAmount", "alipayAmount", "rmbAmount", "totalAmount", "returnAmount" }) s[k] = q[k];
            s["quitAt"] = Now();
            Save();
            return Ok(null);
        }

        // ---- storage and helpers ----

        JObject Record(string list, Req q, params string[] fields) { Add(list, q, fields); return Ok(null); }

        /// <summary>Appends the named request fields, a new id and the time to a list, and saves.</summary>
        JObject Add(string list, Req q, params string[] fields)
        {
            var o = new JObject { ["id"] = NextId(list, "id") };
            foreach (var f in fields) o[f] = q[f];
            o["receivedAt"] = Now();
            L(list).Add(o);
            Save();
            return o;
        }

        int NextId(string list, string key) { return L(list).Select(x => I(x, key)).DefaultIfEmpty(0).Max() + 1; }

        void Save()
        {
            string tmp = dataFile + ".tmp";
            File.WriteAllText(tmp, db.ToString(Formatting.Indented), new UTF8Encoding(false));
            if (File.Exists(dataFile)) File.Delete(dataFile);
            File.Move(tmp, dataFile);
        }

        JArray L(string key) { return (JArray)db[key]; }
        static IEnumerable<JToken> Arr(JToken o, string key) { return (o[key] as JArray) ?? new JArray(); }
        static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", Inv); }
        static string S(JToken o, string key) { var v = o[key]; return v == null || v.Type == JTokenType.Null ? "" : (string)v; }
        static int I(JToken o, string key) { int i; return int.TryParse(S(o, key), NumberStyles.Integer, Inv, out i) ? i : (int)Math.Round(D(o, key)); }
        static double D(JToken o, string key) { return Dd(o, key, 0); }
        static double Dd(JToken o, string key, double dflt) { double d; return double.TryParse(S(o, key), NumberStyles.Float, Inv, out d) ? d : dflt; }
        static bool B(JToken o, string key) { var v = S(o, key).ToLowerInvariant(); return v == "true" || v == "1"; }

        static JObject Ok(JObject data) { return new JObject { ["Code"] = 0, ["Message"] = "成功", ["Data"] = data ?? new JObject() }; }
        static JObject Fail(string message, int code = 1) { return new JObject { ["Code"] = code, ["Message"] = message }; }

        /// <summary>Form fields: a missing one reads as "", numbers parse in the invariant culture.</summary>
        class Req
        {
            readonly NameValueCollection form;
            public Req(NameValueCollection form) { this.form = form; }
            public string this[string key] { get { return form[key] ?? ""; } }
            public int Int(string key) { int i; return int.TryParse(this[key].Trim(), NumberStyles.Integer, Inv, out i) ? i : 0; }
            public double Dbl(string key) { double d; return double.TryParse(this[key].Trim().Replace(',', '.'), NumberStyles.Float, Inv, out d) ? d : 0; }
        }
    }
}
