using System;
using System.Collections.Generic;

namespace RalmeRa
{
    /// <summary>
    /// This is the basic reply shape: a status Code and a Message with no payload. GetClass,
    /// GetProduct, GetLogin, AddMember, AddSupplier and AddOrder repeat these two members and add a
    /// typed Data.
    /// </summary>
    public class SimpleReturn
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
    /// <summary>
    /// 商品分类
    /// </summary>
    public class ProductType
    {
        /// <summary>
        /// 分类Code
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name { get; set; }
    }
    public class TypeList
    {
        /// <summary>
        /// List is null rather than empty when the key is missing. Guard before iterating or
        /// counting.
        /// </summary>
        public List<ProductType> List { get; set; }
    }
    public class GetClass
    {
        public int Code { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Data is a reference type, so it is null when a reply omits it, as an error reply may.
        /// Read Code first and check Data before you dereference it.
        /// </summary>
        public TypeList Data { get; set; }
    }
    /// <summary>
    /// 商品子属性
    /// </summary>
    public class ProductSubData
    {
        /// <summary>
        /// Int members default to 0 when absent from a reply. A 0 ID therefore means "not
        /// supplied", not a real record.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 供应商ID
        /// </summary>
        public int ProviderId { get; set; }
        /// <summary>
        /// 供应商仓库ID
        /// </summary>
        public int WarehouseId { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public int ProductId { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 商品规格
        /// </summary>
        public string SpecReal { get; set; }
        /// <summary>
        /// 市场零售价
        /// </summary>
        public double RetailPrice { get; set; }
        /// <summary>
        /// 批发价
        /// </summary>
        public double WholesalePrice { get; set; }
        /// <summary>
        /// 特价
        /// </summary>
        public double SpecialPrice { get; set; }
        /// <summary>
        /// 采购价
        /// </summary>
        public double PurchasingPrice { get; set; }
        /// <summary>
        /// 计量单位数量
        /// </summary>
        public double Num { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        public string BarCode { get; set; }
    }
    public class ProductSubList
    {
        /// <summary>
        /// This wrapper holds the same price-variant list that ProductData carries directly, under
        /// the same property name. Either layout therefore reads into List&lt;ProductSubData&gt;.
        /// </summary>
        public List<ProductSubData> ProductPriceOneVoList { get; set; }
    }
    /// <summary>
    /// 商品数据
    /// </summary>
    public class ProductData
    {
        /// <summary>
        /// ProductData holds both ProviderId and SupplierId, with SupplierName beside the latter.
        /// They are separate fields, so keep them separate when mapping.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 供应商ID
        /// </summary>
        public int ProviderId { get; set; }
        /// <summary>
        /// 供应商仓库ID
        /// </summary>
        public int WarehouseId { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Product { get; set; }
        /// <summary>
        /// 商品拼音
        /// </summary>
        public string PinyinName { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string ProductBh { get; set; }
        /// <summary>
        /// 商品分类代码(7位编码)
        /// </summary>
        public int ClassEndId { get; set; }
        /// <summary>
        /// 商品品牌
        /// </summary>
        public string Brand { get; set; }
        /// <summary>
        /// 基础单位数量
        /// </summary>
        public double Num { get; set; }
        /// <summary>
        /// 基础单位
        /// </summary>
        public string BasicUnit { get; set; }
        /// <summary>
        /// 商品PLU
        /// </summary>
        public string Plu { get; set; }
        /// <summary>
        /// 是否散装商品(需称重)
        /// </summary>
        public int IsBulk { get; set; }
        /// <summary>
        /// 供应商ID
        /// </summary>
        public int SupplierId { get; set; }
        /// <summary>
        /// 供应商名称
        /// </summary>
        public string SupplierName { get; set; }
        /// <summary>
        /// 商品子属性列表
        /// </summary>
        public List<ProductSubData> ProductPriceOneVoList { get; set; }
    }
    public class ProductList
    {
        /// <summary>
        /// Each ProductData here may hold several ProductSubData variants. A barcode or price
        /// belongs to a variant, not to the product.
        /// </summary>
        public List<ProductData> List { get; set; }
    }
    public class GetProduct
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public ProductList Data { get; set; }
    }
    public class LoginInfo
    {
        /// <summary>
        /// These members are camelCase, unlike most classes here. They are the JSON key names, so
        /// renaming them may stop a case-sensitive serializer from binding the login reply.
        /// </summary>
        public int providerId { get; set; }
        public int id { get; set; }
        public int type { get; set; }
        public string empNo { get; set; }
        public int warehouseId { get; set; }
        public string warehouseName { get; set; }
        public string workNo { get; set; }
        public string actionList { get; set; }
        public bool isAdmin { get; set;}
    }
    public class LoginData
    {
        /// <summary>
        /// The login payload is nested one level under Login, so the full path is Data.Login.
        /// </summary>
        public LoginInfo Login { get; set; }
    }
    public class GetLogin
    {
        public int Code { get;set; }
        public string Message { get; set; }
        public LoginData Data { get; set; }
    }
    public class MemberInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Card { get; set; }
        public string Phone { get; set; }
    }
    public class MemberData
    {
        /// <summary>
        /// The member payload is nested under Member, so the full path is Data.Member.
        /// </summary>
        public MemberInfo Member { get; set; }
    }
    public class AddMember
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public MemberData Data { get; set; }
    }
    public class SupplierInfo
    {
        /// <summary>
        /// Lower-case names match the reply keys, as in LoginInfo. Leave the spelling as is.
        /// </summary>
        public int id { get; set; }
        public int providerId { get; set; }
    }
    public class AddSupplier
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public SupplierInfo Data { get; set; }
    }
    /// <summary>
    /// All amounts are double. Sums can drift: 0.1 + 0.2 gives 0.30000000000000004. Round to the
    /// cent before comparing a line total with payPrice times number, or an order total with its
    /// parts. number is fractional only for weighed goods, so keep it double even though most lines
    /// hold whole counts.
    /// </summary>
    public class OrderItem
    {
        /// <summary>
        /// 商品条码
        /// </summary>
        public string barCode { get; set; }
        /// <summary>
        /// 商品价格ID
        /// </summary>
        public int productPriceId { get; set; }
        /// <summary>
        /// 数量(称重是为小数，否则为整数)
        /// </summary>
        public double number { get; set; }
        /// <summary>
        /// 商品售价
        /// </summary>
        public double shopPrice { get; set; }
        /// <summary>
        /// 应付商品价格
        /// </summary>
        public double payPrice { get; set; }
        /// <summary>
        /// 商品优惠
        /// </summary>
        public double discount { get; set; }
        /// <summary>
        /// 商品应付价格
        /// </summary>
        public double totalPayPrice { get; set; }
        /// <summary>
        /// 是否使用称重
        /// </summary>
        public int isBulk { get; set; }
        /// <summary>
        /// 称重重量
        /// </summary>
        public double weight { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }
    }
    /// <summary>
    /// One shape serves both directions. PayMethod and Items are the request side, and OrderId and
    /// OrderSn are the result side. OrderId is an int, so it stays 0 until a reply fills it, and 0
    /// cannot be told apart from "not created" by type alone.
    /// </summary>
    public class OrderData
    {
        /// <summary>
        /// 付款方式ID
        /// </summary>
        public int PayMethod { get; set; }
        /// <summary>
        /// 商品项目JSON数据
        /// </summary>
        public List<OrderItem> Items { get; set; }
        /// <summary>
        /// 最终信息 创建订单ID
        /// </summary>
        public int OrderId { get; set; }
        /// <summary>
        /// 最终信息 创建订单编号
        /// </summary>
        public string OrderSn { get; set; }
    }
    public class AddOrder
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public OrderData Data { get; set; }
    }
    public class OrderSubData
    {
        /// <summary>
        /// 订单子项ID
        /// </summary>
        public int OrderDetailId { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// 仓库ID
        /// </summary>
        public int WarehouseId { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public int ProductId { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 商品价格ID
        /// </summary>
        public int ProductPriceId { get; set; }
        /// <summary>
        /// 商品规格
        /// </summary>
        public string SpecReal { get; set; }
        /// <summary>
        /// 数量(称重是为小数，否则为整数)
        /// </summary>
        public double Number { get; set; }
        /// <summary>
        /// 是否使用称重
        /// </summary>
        public int IsBulk { get; set; }
        /// <summary>
        /// 商品门市价
        /// </summary>
        public double ShopPrice { get; set; }
        /// <summary>
        /// 商品优惠
        /// </summary>
        public double Discount { get; set; }
        /// <summary>
        /// 应付商品价格
        /// </summary>
        public double PayPrice { get; set; }
        /// <summary>
        /// 商品应付总价格
        /// </summary>
        public double TotalPayPrice { get; set; }
        /// <summary>
        /// 称重重量
        /// </summary>
        public double Weight { get; set; }
        /// <summary>
        /// 订单详情子表支付状态(1:未支付2:部分支付3:完全支付)
        /// </summary>
        public int SubPayStatus { get; set; }
        /// <summary>
        /// 退单数量
        /// </summary>
        public double returnNumber { get; set; }
        /// <summary>
        /// 退货金额
        /// </summary>
        public double returnAmount { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
    }
    public class OrderSubList
    {
        /// <summary>
        /// Each OrderSubData carries its own SubPayStatus, returnNumber and returnAmount. Returns
        /// are tracked per line as well as in the order's ReturnPrice.
        /// </summary>
        public List<OrderSubData> CashierOrderDetailVoList { get; set; }
    }
    /// <summary>
    /// PayTime, CreateTime and UpdateTime are non-nullable DateTime. When a reply leaves one out,
    /// it reads as DateTime.MinValue (year 1) rather than null, so check for that before showing or
    /// comparing times.
    /// </summary>
    public class OrderGetData
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        public int OrderId { get; set; }
        /// <summary>
        /// 内部订单总计，格式为数据库订单ID进行4位补0操作
        /// </summary>
        public string OrderSn { get; set; }
        /// <summary>
        /// 外部订单总计
        /// </summary>
        public string OtherOrderSn { get; set; }
        /// <summary>
        /// 下单用户ID
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// 供应商ID
        /// </summary>
        public int ProviderId { get; set; }
        /// <summary>
        /// 订单支付方式(1:微信支付)
        /// </summary>
        public int PayMethod { get; set; }
        /// <summary>
        /// 订单支付状态(1:未支付2:部分支付3:完全支付)
        /// </summary>
        public int PayStatus { get; set; }
        /// <summary>
        /// 订单商品门市总价格
        /// </summary>
        public double TotalShopPrice { get; set; }
        /// <summary>
        /// 订单商品总优惠
        /// </summary>
        public double Discount { get; set; }
        /// <summary>
        /// 订单商品总应付价格
        /// </summary>
        public double TotalPayPrice { get; set; }
        /// <summary>
        /// 购物卡支付金额
        /// </summary>
        public double CardPrice { get; set; }
        /// <summary>
        /// 微信支付金额
        /// </summary>
        public double WxPrice { get; set; }
        /// <summary>
        /// 支付宝支付金额
        /// </summary>
        public double AlipayPrice { get; set; }
        /// <summary>
        /// 现金支付金额
        /// </summary>
        public double RmbPrice { get; set; }
        /// <summary>
        /// 退货金额总计
        /// </summary>
        public double ReturnPrice { get; set; }
        /// <summary>
        /// 购物卡号
        /// </summary>
        public string Card { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int IsDel { get; set; }
        /// <summary>
        /// 订单支付时间
        /// </summary>
        public DateTime PayTime { get; set; }
        /// <summary>
        /// 订单创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 订单更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// The same detail list also appears inside OrderSubList under the same property name. Here
        /// it sits directly on the order, so one reply can carry an order header and its lines
        /// without that wrapper.
        /// </summary>
        public List<OrderSubData> CashierOrderDetailVoList { get; set; }
    }
}
