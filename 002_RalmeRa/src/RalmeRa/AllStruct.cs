/*
 * Plain data classes that give the shape of JSON bodies exchanged with a server; they hold no
 * logic and no shared state, only auto-properties. Response types wrap their payload in an
 * envelope with an int Code, a string Message and a Data object. Data then holds either a list
 * under a named property or a single record, so a reply reads as Code, Message, Data.List[i].
 * Classes without that envelope, such as the import, edit, refund, bargain and bulk items, stand
 * alone and often keep prices and quantities as strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Newtonsoft.Json;

namespace RalmeRa
{
    /// <summary>
    /// Middle layer of the envelope: GetOrder.Data points here and the records sit in List, giving
    /// the JSON path Data.List[i].
    /// </summary>
    public class OrderList
    {
        public List<OrderGetData> List { get; set; }
    }
    /// <summary>
    /// Under Newtonsoft.Json's default settings, a reply without a Data key leaves Data null rather
    /// than throwing, so Data.List can only be read after that check.
    /// </summary>
    public class GetOrder
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public OrderList Data { get; set; }
    }



    /// <summary>
    /// IsDefault is a string rather than a bool, so any test of it compares text instead of true
    /// and false.
    /// </summary>
    public class WarehouseData
    {
        public int ID { get; set; }
        public string WarehouseName { get; set; }
        public string IsDefault { get; set; }
    }
    public class WarehouseList
    {
        /// <summary>
        /// Unlike most list wrappers in this set, the records sit under the key Warehouse rather
        /// than List, so the payload path is Data.Warehouse[i].
        /// </summary>
        public List<WarehouseData> Warehouse { get; set; }
    }
    public class GetWarehouse
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public WarehouseList Data { get; set; }
    }





    public class ProviderData
    {
        public string FactoryName { get; set; }
        public string ShortName { get; set; }
    }
    public class ProviderList
    {
        /// <summary>
        /// Business holds one ProviderData object, not a list, so this reply describes exactly one
        /// provider.
        /// </summary>
        public ProviderData Business { get; set; }
    }
    public class GetProvider
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public ProviderList Data { get; set; }
    }


    /// <summary>
    /// Carries only a lowercase id, while TypeData uses ID; Newtonsoft.Json matches property names
    /// case-insensitively when reading by default, so both bind to the same JSON key.
    /// </summary>
    public class TypeInfo
    {
        public int id { get; set; }
    }
    public class AddType
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public TypeInfo Data { get; set; }
    }


    public class TypeData
    {
        public int ID { get; set; }
        public int ProviderId { get; set; }
        public string TypeName { get; set; }
        public int Pid { get; set; }
        public string FullName { get; set; }
    }
    public class TypeGetList
    {
        public List<TypeData> List { get; set; }
    }
    /// <summary>
    /// The class name equals object.GetType; in type positions such as a generic argument or a new
    /// expression, C# resolves it to this class, while a bare GetType() call inside any class still
    /// means the inherited method.
    /// </summary>
    public class GetType
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public TypeGetList Data { get; set; }
    }


    /// <summary>
    /// Same single-id payload shape as TypeInfo, for the AddSplit envelope below.
    /// </summary>
    public class SplitInfo
    {
        public int id { get; set; }
    }
    public class AddSplit
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public SplitInfo Data { get; set; }
    }


    public class SplitExistInfo
    {
        /// <summary>
        /// Both flags are non-nullable bools: with Newtonsoft.Json an absent key leaves false, but
        /// an explicit JSON null throws during deserialization.
        /// </summary>
        public Boolean isBigBind { get;set;}
        public Boolean isSmallBind { get; set; }
    }
    public class SplitExist
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public SplitExistInfo Data { get; set; }
    }


    // 商品价格条码单项数据
    public class ProductPriceItem
    {
        /// <summary>
        /// Every field, prices and quantity included, is a string, so Newtonsoft.Json writes them
        /// as JSON strings, and this type does no parsing, rounding or range checking.
        /// </summary>
        public string barCode { get; set; }
        public string specReal { get; set; }
        public string retailPrice { get; set; }
        public string wholesalePrice { get; set; }
        public string specialPrice { get; set; }
        public string purchasingPrice { get; set; }
        public string unit { get; set; }
        public string num { get; set; }
    }

    // 商品价格接口返回解析的数据类型
    public class ProductPriceResultItem
    {
        /// <summary>
        /// specReal is the only non-id field this entry shares with ProductPriceItem, so it is the
        /// value that ties an entry with its productPriceId back to one of those items.
        /// </summary>
        public int productId { get; set; }
        public int productPriceId { get; set; }
        public string specReal { get; set; }
    }
    public class ProductPriceResultData
    {
        public int productId { get; set; }
        /// <summary>
        /// A null or empty priceResult leaves nothing to pair with submitted items; absent in the
        /// JSON, it stays null rather than becoming an empty list.
        /// </summary>
        public List<ProductPriceResultItem> priceResult { get; set; }
    }
    public class AddProduct
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public ProductPriceResultData Data { get; set; }
    }




    /// <summary>
    /// Type is an int whose codes are not given by this class; Uid and ProviderId are separate ints
    /// from ID.
    /// </summary>
    public class User
    {
        public int ID { get; set; }
        public int ProviderId { get; set; }
        public int Type { get; set; }
        public int Uid { get; set; }
        public string EmpNo { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
    }
    public class UserList
    {
        public List<User> List { get; set; }
    }
    public class GetUser
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public UserList Data { get; set; }
    }



    /// <summary>
    /// SupplierData has OfficeTel and OtherProviderMobile, which SupplierImportInfo lacks;
    /// SupplierImportInfo has remark, which this class lacks.
    /// </summary>
    public class SupplierData
    {
        public int ID { get; set; }
        public int ProviderId { get; set; }
        public string Name { get; set; }
        public string Contact { get; set; }
        public string OfficeTel { get; set; }
        public string MobileTel { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Letter { get; set; }
        public string OtherProviderMobile { get; set; }
    }
    public class SupplierGetList
    {
        public List<SupplierData> List { get; set; }
    }
    public class GetSupplier
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public SupplierGetList Data { get; set; }
    }

    /// <summary>
    /// num is a double, so fractional stock such as 2.5 is representable, whereas the ids and type
    /// are whole-number ints.
    /// </summary>
    public class ProductNum
    {
        public int id { get; set; }
        public int providerId { get; set; }
        public int warehouseId { get; set; }
        public int productId { get; set; }
        public string productName { get; set; }
        public string specReal { get; set; }
        public double num { get; set; }
        public int type { get; set; }
    }


    /// <summary>
    /// createAt and updateAt are non-nullable DateTime: with Newtonsoft.Json a JSON null for them,
    /// or for any int or double field here, throws, while an absent key leaves DateTime.MinValue or
    /// 0.
    /// </summary>
    public class MemberGetData
    {
        public int id { get; set; }
        public int providerId { get; set; }
        public int userId { get; set; }
        public string empNo { get; set; }
        public string sfz { get; set; }
        public string name { get; set; }
        public string pwd { get; set; }
        public string card { get; set; }
        public int gender { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string weixinName { get; set; }
        public string address { get; set; }
        /// <summary>
        /// score, balance and unitBalance are binary doubles, so sums are not exact decimal values;
        /// for example 0.1 + 0.2 gives 0.30000000000000004.
        /// </summary>
        public double score { get; set; }
        public double balance { get; set; }
        public string payCode { get; set; }
        public double unitBalance { get; set; }
        public int status { get; set; }
        public int isDel { get; set; }
        public DateTime createAt { get; set; }
        public DateTime updateAt { get; set; }
    }

    public class MemberList
    {
        public List<MemberGetData> List { get; set; }
    }
    public class GetMember
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public MemberList Data { get; set; }
    }

    /// <summary>
    /// A subset of MemberGetData that leaves out id, providerId, userId, empNo, pwd, payCode,
    /// unitBalance, status, isDel and both timestamps.
    /// </summary>
    public class MemberImportInfo
    {
        public string sfz { get; set; }
        public string name { get; set; }
        public string card { get; set; }
        public string phone { get; set; }
        public int gender { get; set; }
        public string email { get; set; }
        public string weixinName { get; set; }
        public string address { get; set; }
        public double score { get; set; }
        public double balance { get; set; }
    }

    /// <summary>
    /// One field per record, so each imported product type is only its name.
    /// </summary>
    public class TypeImportInfo
    {
        public string typeName { get; set; }
    }






    /// <summary>
    /// Prices here are doubles, while ProductPriceItem and ProductPriceItemEdit carry the same
    /// prices as strings. Moving values between them needs conversion both ways. double.ToString
    /// follows the current culture, so 3.5 can become "3,5" under a comma-decimal culture.
    /// </summary>
    public class ProductPriceGetData
    {
        public int id { get; set; }
        public int providerId { get; set; }
        public int warehouseId { get; set; }
        public int productId { get; set; }
        public string productName { get; set; }
        public string pinyinName { get; set; }
        public string productBh { get; set; }
        public string specReal { get; set; }
        public double retailPrice { get; set; }
        public double wholesalePrice { get; set; }
        public double specialPrice { get; set; }
        public double purchasingPrice { get; set; }
        public double bargainPrice { get; set; }
        public double num { get; set; }
        public string unit { get; set; }
        public string barCode { get; set; }
        public int isBulk { get; set; }
        /// <summary>
        /// createdAt is non-nullable, so a JSON null here throws on reading, the same as in
        /// MemberGetData.
        /// </summary>
        public DateTime createdAt { get; set; }
        public string plu { get; set; }
    }
    public class ProductPriceList
    {
        public List<ProductPriceGetData> List { get; set; }
    }
    public class GetProductPrice
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public ProductPriceList Data { get; set; }
    }


    /// <summary>
    /// PascalCase counterpart of ProductPriceGetData without pinyinName, productBh, bargainPrice,
    /// isBulk, createdAt or plu. It appears only inside ProductDataDetail.ProductPriceOneVoList.
    /// </summary>
    public class ProductSubDataDetail
    {
        public int ID { get; set; }
        public int ProviderId { get; set; }
        public int WarehouseId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string SpecReal { get; set; }
        public double RetailPrice { get; set; }
        public double WholesalePrice { get; set; }
        public double SpecialPrice { get; set; }
        public double PurchasingPrice { get; set; }
        public double Num { get; set; }
        public string Unit { get; set; }
        public string BarCode { get; set; }
    }


    /// <summary>
    /// Product holds text, and ProductPriceOneVoList holds the price rows. If that key is absent
    /// the list stays null, while [] gives an empty list, so loops over it meet both cases.
    /// </summary>
    public class ProductDataDetail
    {
        public int ID { get; set; }
        public int ProviderId { get; set; }
        public int WarehouseId { get; set; }
        public string Product { get; set; }
        public string PinyinName { get; set; }
        public string ProductBh { get; set; }
        public int ClassEndId { get; set; }
        public string Brand { get; set; }
        public double Num { get; set; }
        public string BasicUnit { get; set; }
        public string Plu { get; set; }
        public int IsBulk { get; set; }
        public int SupplierId { get; set; }
        public string SupplierName { get; set; }
        public List<ProductSubDataDetail> ProductPriceOneVoList { get; set; }
    }

    public class ProductDetailList
    {
        /// <summary>
        /// Detail is a single object, so this reply carries one product with its price rows, not a
        /// list of products.
        /// </summary>
        public ProductDataDetail Detail { get; set; }
    }
    public class GetProductDetail
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public ProductDetailList Data { get; set; }
    }







    // 商品价格条码单项编辑用
    public class ProductPriceItemEdit
    {
        /// <summary>
        /// Same fields as ProductPriceItem plus id, which is also a string, so an int id such as 42
        /// is written as "42".
        /// </summary>
        public string id { get; set; }
        public string barCode { get; set; }
        public string specReal { get; set; }
        public string retailPrice { get; set; }
        public string wholesalePrice { get; set; }
        public string specialPrice { get; set; }
        public string purchasingPrice { get; set; }
        public string unit { get; set; }
        public string num { get; set; }
    }



    /// <summary>
    /// Unlike the price import shape, the quantity and money fields here are doubles, so a
    /// non-numeric value in the JSON fails when read rather than passing through as text.
    /// </summary>
    public class OrderImportInfo
    {
        public string orderSn { get; set; }
        public string barCode { get; set; }
        public string productName { get; set; }
        public string specReal { get; set; }
        public double number { get; set; }
        public double totalShopPrice { get; set; }
        public double totalPayPrice { get; set; }
        public double integral { get; set; }
    }

    /// <summary>
    /// One refund line: orderDetailId picks the order detail, and returnNumber and returnAmount are
    /// doubles, so partial quantities such as 0.5 fit.
    /// </summary>
    public class RefundOrder
    {
        public int orderDetailId { get; set; }
        public double returnNumber { get; set; }
        public double returnAmount { get; set; }
        public int subPayStatus { get; set; }
    }

    /// <summary>
    /// Fields a supplier import row can carry; it has remark, which SupplierData lacks, and no
    /// office phone.
    /// </summary>
    public class SupplierImportInfo
    {
        public string name { get; set; }
        public string letter { get; set; }
        public string contact { get; set; }
        public string mobileTel { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string remark { get; set; }
    }



    /// <summary>
    /// Product-level fields (name, pinyin, number, type name, brand, supplier name) and price-level
    /// fields share one flat record. Type and supplier are named by text, not id. Every value,
    /// isBulk and prices included, is a string.
    /// </summary>
    public class ProductPriceImportInfo
    {
        public string productName { get; set; }
        public string pinyinName { get; set; }
        public string productBh { get; set; }
        public string productTypeName { get; set; }
        public string remark { get; set; }
        public string brand { get; set; }
        public string supplierName { get; set; }
        public string specReal { get; set; }
        public string barCode { get; set; }
        public string unit { get; set; }
        public string num { get; set; }
        public string purchasingPrice { get; set; }
        public string retailPrice { get; set; }
        public string wholesalePrice { get; set; }
        public string specialPrice { get; set; }
        public string isBulk { get; set; }
    }



    /// <summary>
    /// Single-id payload returned inside AddShiftLog, shaped like TypeInfo and SplitInfo but with
    /// an uppercase ID.
    /// </summary>
    public class ShiftLogData
    {
        public int ID { get; set; }
    }
    public class AddShiftLog
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public ShiftLogData Data { get; set; }
    }


    public class PayMethodInfo
    {
        /// <summary>
        /// This Code belongs to each payment method entry and is separate from the envelope's Code,
        /// so Data.List[i].Code and GetPayMethod.Code are different values.
        /// </summary>
        public int Code { get; set; }
        public string Company { get; set; }
        public string Name { get; set; }
    }
    public class PayMethodData
    {
        public List<PayMethodInfo> List { get; set; }
    }
    public class GetPayMethod
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public PayMethodData Data { get; set; }
    }


    
    // 调拨单的商品列表
    public class TransferProductItem
    {
        /// <summary>
        /// The ids are ints but num is a string, so a quantity keeps whatever text it was given and
        /// is not checked as a number here.
        /// </summary>
        public int id { get; set; }
        public int productId { get; set; }
        public string productName { get; set; }
        public string specReal { get; set; }
        public string num { get; set; }
        public string barCode { get; set; }
        public string unit { get; set; }
    }


    public class VersionInfo
    {
        public int VersionId { get; set; }
        /// <summary>
        /// VersionNumber is a string, so an ordinal comparison puts "1.10" before "1.9"; ordering
        /// by value requires parsing, whereas VersionId is already an int.
        /// </summary>
        public string VersionNumber { get; set; }
        public string VersionTitle { get; set; }
        public string VersionContent { get; set; }
        public string VersionUrl { get; set; }
        /// <summary>
        /// NoticeUpdate and ForceUpdate are ints, not bools, so tests on them compare numbers.
        /// </summary>
        public int NoticeUpdate { get; set; }
        public int ForceUpdate { get; set; }
    }
    public class UpdateData
    {
        public VersionInfo Version { get; set; }
    }
    public class GetUpdate
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public UpdateData Data { get; set; }
    }



    /// <summary>
    /// oldNum is a string while num is a double. Comparing old and new quantities therefore needs
    /// oldNum parsed first, for example "5" to 5.0.
    /// </summary>
    public class ProductPriceCheckInfo
    {
        public int productPriceId { get; set; }
        public int productId { get; set; }
        public string productBh { get; set; }
        public string productName { get; set; }
        public string specReal { get; set; }
        public string barCode { get; set; }
        public string oldNum { get; set; }
        public double num { get; set; }
    }




    /// <summary>
    /// productId and productPriceId are strings here although the same ids are ints in
    /// ProductPriceResultItem and ProductPriceGetData.
    /// </summary>
    public class ProductPriceBulkItem
    {
        public string productId { get; set; }
        public string productPriceId { get; set; }
        public string plu { get; set; }
        public string barCode { get; set; }
    }


    /// <summary>
    /// bargainPrice and both bargain times are plain strings, so this type applies no date format
    /// or price range.
    /// </summary>
    public class ProductPriceBargainItem
    {
        public string productPriceId { get; set; }
        public string bargainPrice { get; set; }
        public string bargainStartTime { get; set; }
        public string bargainEndTime { get; set; }
    }

    /// <summary>
    /// Prices are doubles, but Num, the bargain times and CreatedAt are strings, so this record
    /// keeps those values as the text it received.
    /// </summary>
    public class BargainData
    {
        public int ID { get; set; }
        public int ProviderId { get; set; }
        public int WarehouseId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string PinyinName { get; set; }
        public string SpecReal { get; set; }
        public double RetailPrice { get; set; }
        public double WholesalePrice { get; set; }
        public double SpecialPrice { get; set; }
        public double PurchasingPrice { get; set; }
        public double BargainPrice { get; set; }
        public string Num { get; set; }
        public string Unit { get; set; }
        public string BarCode { get; set; }
        public string BargainStartTime { get; set; }
        public string BargainEndTime { get; set; }
        public string CreatedAt { get; set; }
    }
    public class BargainGetList
    {
        public List<BargainData> List { get; set; }
    }
    public class GetProductBargain
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public BargainGetList Data { get; set; }
    }


    /// <summary>
    /// Per product type, amountValue and scoreValue are paired doubles; beginTime is kept as a
    /// string, not a date.
    /// </summary>
    public class TypeScoreGetData
    {
        public int productTypeId { get; set; }
        public string productTypeName { get; set; }
        public double amountValue { get; set; }
        public double scoreValue { get; set; }
        public string beginTime { get; set; }
    }
    public class TypeScoreList
    {
        public List<TypeScoreGetData> List { get; set; }
    }


    public class GetTypeScore
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public TypeScoreList Data { get; set; }
    }






    /// <summary>
    /// Adds id, providerId and warehouseId to the fields of TypeScoreGetData for the single-record
    /// reply.
    /// </summary>
    public class TypeScoreGetDataSingle
    {
        public int id { get; set; }
        public int providerId { get; set; }
        public int warehouseId { get; set; }
        public int productTypeId { get; set; }
        public string productTypeName { get; set; }
        public double amountValue { get; set; }
        public double scoreValue { get; set; }
        public string beginTime { get; set; }
    }
    public class TypeScoreListSingle
    {
        /// <summary>
        /// Despite its name, List holds one object, so the JSON under Data.List must be an object;
        /// Newtonsoft.Json throws if it receives an array.
        /// </summary>
        public TypeScoreGetDataSingle List { get; set; }
    }


    public class GetTypeScoreSingle
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public TypeScoreListSingle Data { get; set; }
    }








    // 餐饮价格列表
    public class FoodPriceGetData
    {
        // 单价数据
        public int id { get; set; }
        public int providerId { get; set; }
        public int warehouseId { get; set; }
        /// <summary>
        /// FoodId and FoodName are PascalCase among camelCase fields; reading with
        /// Newtonsoft.Json's default case-insensitive matching is unaffected, but serializing
        /// writes them with capitals.
        /// </summary>
        public int FoodId { get; set; }
        public string FoodName { get; set; }
        public string pinyinName { get; set; }
        public string foodHh { get; set; }
        public string specReal { get; set; }
        /// <summary>
        /// marketPrice appears only in this food price shape; the product price records have no
        /// such field.
        /// </summary>
        public double marketPrice { get; set; }
        public double retailPrice { get; set; }
        public double wholesalePrice { get; set; }
        public double specialPrice { get; set; }
        public double purchasingPrice { get; set; }
        public double bargainPrice { get; set; }
        public double num { get; set; }
        public string unit { get; set; }
        public string barCode { get; set; }
        public DateTime createdAt { get; set; }

        // 主数据
        public string foodCode { get; set; }
    }
    public class FoodPriceList
    {
        public List<FoodPriceGetData> List { get; set; }
    }
    public class GetFoodPrice
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public FoodPriceList Data { get; set; }
    }


    // 餐饮列表
    // 餐饮单价的数据
    public class FoodSubDataDetail
    {
        /// <summary>
        /// Food counterpart of ProductSubDataDetail, with FoodId and FoodName in place of ProductId
        /// and ProductName.
        /// </summary>
        public int ID { get; set; }
        public int ProviderId { get; set; }
        public int WarehouseId { get; set; }
        public int FoodId { get; set; }
        public string FoodName { get; set; }
        public string SpecReal { get; set; }
        public double RetailPrice { get; set; }
        public double WholesalePrice { get; set; }
        public double SpecialPrice { get; set; }
        public double PurchasingPrice { get; set; }
        public double Num { get; set; }
        public string Unit { get; set; }
        public string BarCode { get; set; }
    }

    // 餐饮主数据加单价
    public class FoodDataDetail
    {
        /// <summary>
        /// Mirrors ProductDataDetail, with FoodName and FoodBh in place of Product and ProductBh.
        /// Its price rows come in FoodPriceOneVoList, which is null if the key is absent.
        /// </summary>
        public int ID { get; set; }
        public int ProviderId { get; set; }
        public int WarehouseId { get; set; }
        public string FoodName { get; set; }
        public string PinyinName { get; set; }
        public string FoodBh { get; set; }
        public int ClassEndId { get; set; }
        public string Brand { get; set; }
        public double Num { get; set; }
        public string BasicUnit { get; set; }
        public string Plu { get; set; }
        public int IsBulk { get; set; }
        public int SupplierId { get; set; }
        public string SupplierName { get; set; }
        public List<FoodSubDataDetail> FoodPriceOneVoList { get; set; }
    }

    public class FoodDetailList
    {
        public FoodDataDetail Detail { get; set; }
    }
    public class GetFoodDetail
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public FoodDetailList Data { get; set; }
    }        


    // 消费账户管理

    // 查看余额和累计消费
    public class CosumerRes
    {
        /// <summary>
        /// Data is one CosumerData object, so this reply gives a single pair of figures, not a
        /// list.
        /// </summary>
        public int Code { get; set; }
        public string Message { get; set; }
        public CosumerData Data { get; set; }
    }

    public class CosumerData
    {
        /// <summary>
        /// Money and Count are both doubles, so Count can hold a fractional value.
        /// </summary>
        public double Money { get; set; }
        public double Count { get; set; }
    }

    public class CosumerTransactionRes
    {
        public int Code { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Data is one CosumerTransactionData record, not a list.
        /// </summary>
        public CosumerTransactionData Data { get; set; }
    }

    public class CosumerTransactionData
    {
        public double Number { get; set; }
        public string Time { get; set; }
        public string Name { get; set; }
        public double Consume { get; set; }
        public string Class { get; set; }
        public string CardNo { get; set; }
        public double Balance { get; set; }
    }






    // 商品无条码

    // 商品无条码json返回
    public class OrderDataNoProduct
    {
        /// <summary>
        /// PayMethod is an int code; Balance and UnitBalance are doubles returned next to the order
        /// ids.
        /// </summary>
        public int PayMethod { get; set; }
        public List<OrderItem> Items { get; set; }
        public int OrderId { get; set; }
        public string OrderSn { get; set; }
        public double Balance { get; set; }
        public double UnitBalance { get; set; }
        public string Name { get; set; }
    }

    public class AddOrderNoProduct
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public OrderDataNoProduct Data { get; set; }
    }








    // 流水查询

    public class TransactionInquiryRes
    {
        public int Code { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Data is a single record, so one reply carries one inquiry result.
        /// </summary>
        public TransactionInquiryData Data { get; set; }
    }
    public class TransactionInquiryData
    {
        public string Name { get; set; }
        public string CardNo { get; set; }
        public double Subsidy { get; set; }
        /// <summary>
        /// CumulativeTime is a string while Subsidy and Amount are doubles.
        /// </summary>
        public string CumulativeTime { get; set; }
        public double Amount { get; set; }
    }





        // 银联/微信/支付宝供应商

    public class ProvidersData
    {
        /// <summary>
        /// Lowercase list binds to either "list" or "List" in the JSON under Newtonsoft.Json's
        /// default case-insensitive reading, and holds plain strings rather than records.
        /// </summary>
        public List<string> list { get; set; }
    }
    public class GetProviders
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public ProvidersData Data { get; set; }
    }
}
