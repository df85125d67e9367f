/*
 * Marks a property for export, giving its column order and a header that is either literal text or
 * a key read from a resource type.
 */
using System;

namespace ExcelWriter
{
    /// <summary>
    /// Several marks on one property give it several columns, one per order value.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple = true)]
    public class ExportCustomAttribute : Attribute
    {
        public Type headerResourceType;
        public string headerKeyName;
        public string headerName;
        public int headerOrder;

        public ExportCustomAttribute(Type headerResourceType, string headerKeyName, int headerOrder)
        {
            this.headerResourceType = headerResourceType;
            this.headerKeyName = headerKeyName;
            this.headerOrder = headerOrder;
        }

        public ExportCustomAttribute(string headerName, int headerOrder)
        {
            this.headerName = headerName;
            this.headerOrder = headerOrder;
        }
    }    
}
