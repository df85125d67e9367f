-- jxc: local database, user and tables for Mysql.MysqlDatabase (RalmeRa till); safe to load more than once.
SET NAMES utf8mb4;
CREATE DATABASE IF NOT EXISTS `jxc` DEFAULT CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'jxcuser'@'localhost' IDENTIFIED BY 'YOUR_DB_PASSWORD';
CREATE USER IF NOT EXISTS 'jxcuser'@'127.0.0.1' IDENTIFIED BY 'YOUR_DB_PASSWORD';
CREATE USER IF NOT EXISTS 'jxcuser'@'%' IDENTIFIED BY 'YOUR_DB_PASSWORD';
GRANT ALL PRIVILEGES ON `jxc`.* TO 'jxcuser'@'localhost';
GRANT ALL PRIVILEGES ON `jxc`.* TO 'jxcuser'@'127.0.0.1';
GRANT ALL PRIVILEGES ON `jxc`.* TO 'jxcuser'@'%';
FLUSH PRIVILEGES;
USE `jxc`;

CREATE TABLE IF NOT EXISTS `cashier` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `name` varchar(64) NOT NULL DEFAULT '',
  `emp_no` varchar(64) NOT NULL DEFAULT '',
  `psw` varchar(64) NOT NULL DEFAULT '',
  `work_no` varchar(64) NOT NULL DEFAULT '',
  `gender` tinyint(4) NOT NULL DEFAULT 0,
  `birthday` datetime NULL DEFAULT NULL,
  `office_tel` varchar(32) NOT NULL DEFAULT '',
  `mobile_tel` varchar(32) NOT NULL DEFAULT '',
  `weixin_name` varchar(64) NOT NULL DEFAULT '',
  `address` varchar(255) NOT NULL DEFAULT '',
  `uid` varchar(64) NOT NULL DEFAULT '',
  `OA_user_id` int(11) NOT NULL DEFAULT 0,
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `supplier` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `name` varchar(128) NOT NULL DEFAULT '',
  `letter` varchar(64) NOT NULL DEFAULT '',
  `account` varchar(64) NOT NULL DEFAULT '',
  `tax_no` varchar(64) NOT NULL DEFAULT '',
  `payment_type` varchar(32) NOT NULL DEFAULT '',
  `contact` varchar(64) NOT NULL DEFAULT '',
  `office_tel` varchar(32) NOT NULL DEFAULT '',
  `mobile_tel` varchar(32) NOT NULL DEFAULT '',
  `email` varchar(128) NOT NULL DEFAULT '',
  `im` varchar(64) NOT NULL DEFAULT '',
  `weixin_name` varchar(64) NOT NULL DEFAULT '',
  `address` varchar(255) NOT NULL DEFAULT '',
  `add_at` datetime NULL DEFAULT NULL,
  `update_at` datetime NULL DEFAULT NULL,
  `oa_supplier_id` int(11) NOT NULL DEFAULT 0,
  `is_auth_supplier` tinyint(4) NOT NULL DEFAULT 0,
  `provider_phone` varchar(32) NOT NULL DEFAULT '',
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `product_type` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `type_name` varchar(128) NOT NULL DEFAULT '',
  `pid` int(11) NOT NULL DEFAULT 0,
  `pname` varchar(128) NOT NULL DEFAULT '',
  `parents` varchar(255) NOT NULL DEFAULT '',
  `full_name` varchar(255) NOT NULL DEFAULT '',
  `flag` tinyint(4) NOT NULL DEFAULT 0,
  `sort` int(11) NOT NULL DEFAULT 0,
  `create_at` datetime NULL DEFAULT NULL,
  `update_at` datetime NULL DEFAULT NULL,
  `oa_type_id` int(11) NOT NULL DEFAULT 0,
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `product_type_member_score` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `product_type_id` int(11) NOT NULL DEFAULT 0,
  `product_type_name` varchar(128) NOT NULL DEFAULT '',
  `amount_value` decimal(18,2) NOT NULL DEFAULT 0.00,
  `score_value` decimal(18,2) NOT NULL DEFAULT 0.00,
  `begin_time` datetime NULL DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `product` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `product_id` int(11) NOT NULL DEFAULT 0,
  `product_name` varchar(255) NOT NULL DEFAULT '',
  `product_bh` varchar(64) NOT NULL DEFAULT '',
  `article_no` varchar(64) NOT NULL DEFAULT '',
  `product_type_id` int(11) NOT NULL DEFAULT 0,
  `product_type_name` varchar(128) NOT NULL DEFAULT '',
  `brand` varchar(128) NOT NULL DEFAULT '',
  `place_area` varchar(128) NOT NULL DEFAULT '',
  `basic_unit` varchar(32) NOT NULL DEFAULT '',
  `unit` varchar(32) NOT NULL DEFAULT '',
  `price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `create_at` datetime NULL DEFAULT NULL,
  `update_at` datetime NULL DEFAULT NULL,
  `is_bulk` tinyint(4) NOT NULL DEFAULT 0,
  `plu` varchar(16) NOT NULL DEFAULT '0000',
  `bulk_barcode_pre` varchar(32) NOT NULL DEFAULT '',
  `pinyin_name` varchar(255) NOT NULL DEFAULT '',
  `oa_supplier_id` int(11) NOT NULL DEFAULT 0,
  `oa_supplier_name` varchar(128) NOT NULL DEFAULT '',
  `num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `in_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `out_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `convert_unit` varchar(32) NOT NULL DEFAULT '',
  `convert_number` decimal(18,2) NOT NULL DEFAULT 0.00,
  `consumable` tinyint(4) NOT NULL DEFAULT 0,
  `is_food` tinyint(4) NOT NULL DEFAULT 0,
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `product_price` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `product_id` int(11) NOT NULL DEFAULT 0,
  `product_name` varchar(255) NOT NULL DEFAULT '',
  `spec_real` varchar(128) NOT NULL DEFAULT '',
  `retail_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `wholesale_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `special_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `purchasing_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `unit` varchar(32) NOT NULL DEFAULT '',
  `num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `in_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `out_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `bar_code` varchar(64) NOT NULL DEFAULT '',
  `status` tinyint(4) NOT NULL DEFAULT 0,
  `updated_at` datetime NULL DEFAULT NULL,
  `created_at` datetime NULL DEFAULT NULL,
  `OA_product_id` int(11) NOT NULL DEFAULT 0,
  `OA_product_price_id` int(11) NOT NULL DEFAULT 0,
  `OA_spec_real` varchar(128) NOT NULL DEFAULT '',
  `is_food` tinyint(4) NOT NULL DEFAULT 0,
  `food_code` varchar(64) NOT NULL DEFAULT '',
  `bargain_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `bargain_start_time` datetime NOT NULL DEFAULT '0000-00-00 00:00:00',
  `bargain_end_time` datetime NOT NULL DEFAULT '0000-00-00 00:00:00',
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `product_bulk` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `goods_id` int(11) NOT NULL DEFAULT 0,
  `goods_name` varchar(255) NOT NULL DEFAULT '',
  `spec_real` varchar(128) NOT NULL DEFAULT '',
  `from_date` datetime NULL DEFAULT NULL,
  `to_date` datetime NULL DEFAULT NULL,
  `modify_at` datetime NULL DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `product_split` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `product_id` int(11) NOT NULL DEFAULT 0,
  `product_name` varchar(255) NOT NULL DEFAULT '',
  `big_product_price_id` int(11) NOT NULL DEFAULT 0,
  `big_spec_real` varchar(128) NOT NULL DEFAULT '',
  `small_product_price_id` int(11) NOT NULL DEFAULT 0,
  `small_spec_real` varchar(128) NOT NULL DEFAULT '',
  `times` decimal(18,2) NOT NULL DEFAULT 0.00,
  `bigOAProductId` int(11) NOT NULL DEFAULT 0,
  `bigOAProductPriceId` int(11) NOT NULL DEFAULT 0,
  `bigOAProductName` varchar(255) NOT NULL DEFAULT '',
  `bigOASpecReal` varchar(128) NOT NULL DEFAULT '',
  `smallOAProductId` int(11) NOT NULL DEFAULT 0,
  `smallOAProductPriceId` int(11) NOT NULL DEFAULT 0,
  `smallOAProductName` varchar(255) NOT NULL DEFAULT '',
  `smallOASpecReal` varchar(128) NOT NULL DEFAULT '',
  `OAProductSplitId` int(11) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `warehouse` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_name` varchar(128) NOT NULL DEFAULT '',
  `warehouse_desc` varchar(255) NOT NULL DEFAULT '',
  `created_at` datetime NULL DEFAULT NULL,
  `status` tinyint(4) NOT NULL DEFAULT 1,
  `is_default` tinyint(4) NOT NULL DEFAULT 0,
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `inventory` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `supplier_id` int(11) NOT NULL DEFAULT 0,
  `supplier_name` varchar(128) NOT NULL DEFAULT '',
  `product_id` int(11) NOT NULL DEFAULT 0,
  `product_name` varchar(255) NOT NULL DEFAULT '',
  `product_bh` varchar(64) NOT NULL DEFAULT '',
  `spec_real` varchar(128) NOT NULL DEFAULT '',
  `barcode` varchar(64) NOT NULL DEFAULT '',
  `add_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `unit` varchar(32) NOT NULL DEFAULT '',
  `price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `sell_unit` varchar(32) NOT NULL DEFAULT '',
  `sell_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `oa_product_id` int(11) NOT NULL DEFAULT 0,
  `add_at` datetime NULL DEFAULT NULL,
  `update_at` datetime NULL DEFAULT NULL,
  `status` tinyint(4) NOT NULL DEFAULT 0,
  `close_time` datetime NULL DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `inventory_log` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `old_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `loss_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `cashier_id` int(11) NOT NULL DEFAULT 0,
  `cashier_name` varchar(64) NOT NULL DEFAULT '',
  `log_time` datetime NULL DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `sell_order` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `cashier_id` int(11) NOT NULL DEFAULT 0,
  `cashier_name` varchar(64) NOT NULL DEFAULT '',
  `sell_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `discount` decimal(18,2) NOT NULL DEFAULT 100.00,
  `sell_actual_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `customer_id` int(11) NOT NULL DEFAULT 0,
  `customer_name` varchar(64) NOT NULL DEFAULT '',
  `sell_time` datetime NULL DEFAULT NULL,
  `status` tinyint(4) NOT NULL DEFAULT 0,
  `money_type` tinyint(4) NOT NULL DEFAULT 0,
  `money_status` tinyint(4) NOT NULL DEFAULT 0,
  `is_billed` tinyint(4) NOT NULL DEFAULT 0,
  `sub_order_count` int(11) NOT NULL DEFAULT 0,
  `remark` varchar(255) NOT NULL DEFAULT '',
  `order_sn` varchar(64) NOT NULL DEFAULT '',
  `oa_order_id` int(11) NOT NULL DEFAULT 0,
  `is_uploaded` tinyint(4) NOT NULL DEFAULT 0,
  `shift_log_id` int(11) NOT NULL DEFAULT 0,
  `local_shift_log_id` int(11) NOT NULL DEFAULT 0,
  `card` varchar(64) NOT NULL DEFAULT '',
  `card_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `rmb_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `integral` decimal(18,2) NOT NULL DEFAULT 0.00,
  `wx_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `alipay_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `is_credit` tinyint(4) NOT NULL DEFAULT 0,
  `credit_num` int(11) NOT NULL DEFAULT 0,
  `bank_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `unit_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `pay_code` varchar(100) NOT NULL DEFAULT '',
  `is_food` tinyint(4) NOT NULL DEFAULT 0,
  `return_money` decimal(18,2) NOT NULL DEFAULT 0.00,
  `reverse_time` datetime NULL DEFAULT NULL,
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `sell_sub_order` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `sell_order_id` int(11) NOT NULL DEFAULT 0,
  `product_id` int(11) NOT NULL DEFAULT 0,
  `product_name` varchar(255) NOT NULL DEFAULT '',
  `product_bh` varchar(64) NOT NULL DEFAULT '',
  `barcode` varchar(64) NOT NULL DEFAULT '',
  `basic_unit` varchar(32) NOT NULL DEFAULT '',
  `convert_unit` varchar(32) NOT NULL DEFAULT '',
  `convert_number` decimal(18,2) NOT NULL DEFAULT 0.00,
  `consumable` tinyint(4) NOT NULL DEFAULT 0,
  `sell_unit` varchar(32) NOT NULL DEFAULT '',
  `sell_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `discount` decimal(18,2) NOT NULL DEFAULT 100.00,
  `sell_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `sell_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `sub_status` tinyint(4) NOT NULL DEFAULT 0,
  `sub_money_status` tinyint(4) NOT NULL DEFAULT 0,
  `basic_sell_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `weight` decimal(18,2) NOT NULL DEFAULT 0.00,
  `spec_real` varchar(128) NOT NULL DEFAULT '',
  `product_price_id` int(11) NOT NULL DEFAULT 0,
  `return_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `basic_return_num` decimal(18,2) NOT NULL DEFAULT 0.00,
  `return_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `member` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `mem_id` int(11) NOT NULL DEFAULT 0,
  `card` varchar(64) NOT NULL DEFAULT '',
  `name` varchar(64) NOT NULL DEFAULT '',
  `psw` varchar(64) NOT NULL DEFAULT '',
  `sfz` varchar(32) NOT NULL DEFAULT '',
  `gender` tinyint(4) NOT NULL DEFAULT 0,
  `mobile_tel` varchar(32) NOT NULL DEFAULT '',
  `email` varchar(128) NOT NULL DEFAULT '',
  `weixin_name` varchar(64) NOT NULL DEFAULT '',
  `address` varchar(255) NOT NULL DEFAULT '',
  `join_date` datetime NULL DEFAULT NULL,
  `balance` decimal(18,2) NOT NULL DEFAULT 0.00,
  `unit_balance` decimal(18,2) NOT NULL DEFAULT 0.00,
  `score` decimal(18,2) NOT NULL DEFAULT 0.00,
  `pay_code` varchar(100) NOT NULL DEFAULT '',
  `status` tinyint(4) NOT NULL DEFAULT 0,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `mem_provider_id` int(11) NOT NULL DEFAULT 0,
  `is_uploaded` tinyint(4) NOT NULL DEFAULT 0,
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `member_balance_log` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `type` tinyint(4) NOT NULL DEFAULT 0,
  `card` varchar(64) NOT NULL DEFAULT '',
  `title` varchar(128) NOT NULL DEFAULT '',
  `content` varchar(255) NOT NULL DEFAULT '',
  `amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `balance_before` decimal(18,2) NOT NULL DEFAULT 0.00,
  `balance_after` decimal(18,2) NOT NULL DEFAULT 0.00,
  `pay_method` tinyint(4) NOT NULL DEFAULT 0,
  `log_time` datetime NULL DEFAULT NULL,
  `cashier_id` int(11) NOT NULL DEFAULT 0,
  `shift_log_id` int(11) NOT NULL DEFAULT 0,
  `local_shift_log_id` int(11) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `member_score_log` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `type` tinyint(4) NOT NULL DEFAULT 0,
  `card` varchar(64) NOT NULL DEFAULT '',
  `title` varchar(128) NOT NULL DEFAULT '',
  `content` varchar(255) NOT NULL DEFAULT '',
  `amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `score_before` decimal(18,2) NOT NULL DEFAULT 0.00,
  `score_after` decimal(18,2) NOT NULL DEFAULT 0.00,
  `log_time` datetime NULL DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `stock_log` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `log_from` tinyint(4) NOT NULL DEFAULT 0,
  `log_type` tinyint(4) NOT NULL DEFAULT 0,
  `product_id` int(11) NOT NULL DEFAULT 0,
  `spec_real` varchar(128) NOT NULL DEFAULT '',
  `title` varchar(128) NOT NULL DEFAULT '',
  `content` varchar(255) NOT NULL DEFAULT '',
  `amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `log_time` datetime NULL DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `warehouse_transfer` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `from_warehouse_id` int(11) NOT NULL DEFAULT 0,
  `from_warehouse_name` varchar(128) NOT NULL DEFAULT '',
  `to_warehouse_id` int(11) NOT NULL DEFAULT 0,
  `to_warehouse_name` varchar(128) NOT NULL DEFAULT '',
  `from_product_id` int(11) NOT NULL DEFAULT 0,
  `from_product_name` varchar(255) NOT NULL DEFAULT '',
  `from_product_bh` varchar(64) NOT NULL DEFAULT '',
  `from_spec_real` varchar(128) NOT NULL DEFAULT '',
  `to_product_id` int(11) NOT NULL DEFAULT 0,
  `to_spec_real` varchar(128) NOT NULL DEFAULT '',
  `barcode` varchar(64) NOT NULL DEFAULT '',
  `unit` varchar(32) NOT NULL DEFAULT '',
  `number` decimal(18,2) NOT NULL DEFAULT 0.00,
  `user_id` int(11) NOT NULL DEFAULT 0,
  `user_name` varchar(64) NOT NULL DEFAULT '',
  `created_at` datetime NULL DEFAULT NULL,
  `updated_at` datetime NULL DEFAULT NULL,
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `shop_setup` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `shop_code` varchar(64) NOT NULL DEFAULT '',
  `shop_name` varchar(128) NOT NULL DEFAULT '',
  `shop_address` varchar(255) NOT NULL DEFAULT '',
  `customer_service_tel` varchar(32) NOT NULL DEFAULT '',
  `every_score` decimal(18,2) NOT NULL DEFAULT 0.00,
  `use_simplified` tinyint(4) NOT NULL DEFAULT 0,
  `factoryName` varchar(128) NOT NULL DEFAULT '',
  `shortName` varchar(64) NOT NULL DEFAULT '',
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `machine_setup` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `machine_code` varchar(64) NOT NULL DEFAULT '',
  `machine_ip` varchar(64) NOT NULL DEFAULT '',
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `scale_management` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `name` varchar(64) NOT NULL DEFAULT '',
  `ip` varchar(64) NOT NULL DEFAULT '',
  `port` varchar(16) NOT NULL DEFAULT '',
  `barcode_setting` varchar(64) NOT NULL DEFAULT '',
  `status` tinyint(4) NOT NULL DEFAULT 0,
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `bill_setup` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `logo` varchar(255) NOT NULL DEFAULT '',
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `barcode_bh` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `last_num` varchar(32) NOT NULL DEFAULT '0',
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `base_setup` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `old_barcode_format` varchar(64) NOT NULL DEFAULT '',
  `barcode_format` varchar(64) NOT NULL DEFAULT '',
  `use_old_format` tinyint(4) NOT NULL DEFAULT 0,
  `use_reserve` tinyint(4) NOT NULL DEFAULT 1,
  `need_rounded` tinyint(4) NOT NULL DEFAULT 0,
  `has_sync` tinyint(4) NOT NULL DEFAULT 0,
  `auto_print` tinyint(4) NOT NULL DEFAULT 1,
  `has_combined` tinyint(4) NOT NULL DEFAULT 0,
  `is_restaurant` tinyint(4) NOT NULL DEFAULT 0,
  `has_consumer` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `cashier_shift_log` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `user_id` int(11) NOT NULL DEFAULT 0,
  `total_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `card_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `wx_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `alipay_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `rmb_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `return_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `standby_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `paid_amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `begin_time` datetime NULL DEFAULT NULL,
  `end_time` datetime NULL DEFAULT NULL,
  `create_time` datetime NULL DEFAULT NULL,
  `status` tinyint(4) NOT NULL DEFAULT 0,
  `oa_id` int(11) NOT NULL DEFAULT 0,
  `mac_address` varchar(64) NOT NULL DEFAULT '',
  `is_del` tinyint(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `delay_list` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `machine_code` varchar(64) NOT NULL DEFAULT '',
  `delay_num` int(11) NOT NULL DEFAULT 0,
  `goods_num` int(11) NOT NULL DEFAULT 0,
  `is_closed` tinyint(4) NOT NULL DEFAULT 0,
  `delay_time` datetime NULL DEFAULT NULL,
  `close_time` datetime NULL DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `delay_sub_list` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `parent_id` int(11) NOT NULL DEFAULT 0,
  `barcode` varchar(64) NOT NULL DEFAULT '',
  `product_id` int(11) NOT NULL DEFAULT 0,
  `product_name` varchar(255) NOT NULL DEFAULT '',
  `spec_real` varchar(128) NOT NULL DEFAULT '',
  `unit` varchar(32) NOT NULL DEFAULT '',
  `price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `number` decimal(18,2) NOT NULL DEFAULT 0.00,
  `weight` decimal(18,2) NOT NULL DEFAULT 0.00,
  `discount` decimal(18,2) NOT NULL DEFAULT 100.00,
  `amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `status` tinyint(4) NOT NULL DEFAULT 0,
  `oa_product_id` int(11) NOT NULL DEFAULT 0,
  `is_bulk` tinyint(4) NOT NULL DEFAULT 0,
  `letter` varchar(255) NOT NULL DEFAULT '',
  `oa_product_price_id` int(11) NOT NULL DEFAULT 0,
  `special_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `retail_price` decimal(18,2) NOT NULL DEFAULT 0.00,
  `bargain_price` decimal(18,2) NOT NULL DEFAULT -1.00,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `credit_list` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `credit_num` int(11) NOT NULL DEFAULT 0,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `shortcuts` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `pay_order` varchar(16) NOT NULL DEFAULT '',
  `open_box` varchar(16) NOT NULL DEFAULT '',
  `clear_all` varchar(16) NOT NULL DEFAULT '',
  `delete_goods` varchar(16) NOT NULL DEFAULT '',
  `history_order` varchar(16) NOT NULL DEFAULT '',
  `delay_order` varchar(16) NOT NULL DEFAULT '',
  `get_delayed_order` varchar(16) NOT NULL DEFAULT '',
  `modify_num` varchar(16) NOT NULL DEFAULT '',
  `pay_order_bank` varchar(16) NOT NULL DEFAULT '',
  `no_barcode_pay` varchar(16) NOT NULL DEFAULT '',
  `search_member` varchar(16) NOT NULL DEFAULT '',
  `rmb_pay` varchar(16) NOT NULL DEFAULT '',
  `wx_pay` varchar(16) NOT NULL DEFAULT '',
  `alipay` varchar(16) NOT NULL DEFAULT '',
  `print_history` varchar(16) NOT NULL DEFAULT '',
  `modify_amount` varchar(16) NOT NULL DEFAULT '',
  `is_auto_print` varchar(16) NOT NULL DEFAULT '',
  `search_goods` varchar(16) NOT NULL DEFAULT '',
  `switch_restaurant` varchar(16) NOT NULL DEFAULT '',
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `consumer_log` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `user_id` int(11) NOT NULL DEFAULT 0,
  `device_id` varchar(64) NOT NULL DEFAULT '',
  `local_order_id` varchar(64) NOT NULL DEFAULT '',
  `order_id` varchar(64) NOT NULL DEFAULT '',
  `order_seq` varchar(64) NOT NULL DEFAULT '',
  `name` varchar(64) NOT NULL DEFAULT '',
  `card` varchar(64) NOT NULL DEFAULT '',
  `pay_code` varchar(100) NOT NULL DEFAULT '',
  `amount` decimal(18,2) NOT NULL DEFAULT 0.00,
  `consume_time` datetime NOT NULL,
  `log_time` datetime NULL DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `consumer_machine_log` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `provider_id` int(11) NOT NULL DEFAULT 0,
  `warehouse_id` int(11) NOT NULL DEFAULT 0,
  `user_id` int(11) NOT NULL DEFAULT 0,
  `device_id` varchar(64) NOT NULL DEFAULT '',
  `password` varchar(64) NOT NULL DEFAULT '',
  `iccid` varchar(64) NOT NULL DEFAULT '',
  `host` varchar(64) NOT NULL DEFAULT '',
  `addr` varchar(255) NOT NULL DEFAULT '',
  `content` text NULL DEFAULT NULL,
  `ret_content` text NULL DEFAULT NULL,
  `log_time` datetime NULL DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT INTO `base_setup` (`provider_id`, `old_barcode_format`, `barcode_format`, `use_old_format`, `use_reserve`, `need_rounded`, `has_sync`, `auto_print`, `has_combined`, `is_restaurant`, `has_consumer`)
SELECT 0, 'FFWWWWWNNNNNEEEEEC', 'FFWWWWWNNNNNEEEEEC', 0, 1, 0, 0, 1, 0, 0, 0 FROM DUAL
WHERE NOT EXISTS (SELECT 1 FROM `base_setup` WHERE `provider_id` = 0);

INSERT INTO `shop_setup` (`provider_id`, `shop_code`, `shop_name`, `shop_address`, `customer_service_tel`, `every_score`, `use_simplified`)
SELECT 0, '', '默认门店', '', '', 0.00, 0 FROM DUAL
WHERE NOT EXISTS (SELECT 1 FROM `shop_setup` WHERE `provider_id` = 0);
