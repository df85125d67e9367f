/*
 * Holds one record's text value for one marked property, with header and order, before it is
 * placed as a cell.
 */
using System;

namespace ExcelWriter
{
    public class objectMetaData
    {
        public string propertyName { get; set; }
        public Type propertyType { get; set; }
        public string propertyValue { get; set; }
        public string propertyHeaderName { get; set; }
        public int propertyOrder { get; set; }
    }
}
