using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace ExcelWriter
{
    /// <summary>
    /// Builds one worksheet from the public instance properties of T; only properties marked with
    /// ExportCustomAttribute become columns.
    /// </summary>
    public class ExcelWriter<T> : IExport<T>
    {
		public ExportType exportType
		{
            get
            {
                return ExportType.EXCEL;
            }
		}

		public byte[] Export(IEnumerable<T> listToExport)
		{
            IList<objectMetaData> objectMetaDataList = new List<objectMetaData>();
            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);

            // One metadata entry is made per ExportCustom mark of a property per record, so entries
            // are later grouped into columns by their order value.
            foreach (T obj in listToExport)
            {                
                for (int i = 0; i < properties.Length; i++)
                {
                    foreach (ExportCustomAttribute attribute in properties[i].GetCustomAttributes<ExportCustomAttribute>())
                    {
                        objectMetaData objectMetaDataToAdd = new objectMetaData();
                        objectMetaDataToAdd.propertyName = properties[i].Name;
                        objectMetaDataToAdd.propertyType = properties[i].PropertyType;
                        // Null values format to an empty string, so every cell gets text rather than a
                        // typed value.
                        objectMetaDataToAdd.propertyValue = String.Format("{0}", properties[i].GetValue(obj, null));

                        if (attribute.headerResourceType != null)
                        {
                            //Need to use resource in order to translate header name
                            ResourceManager resources = new ResourceManager(attribute.headerResourceType);
                            // Header text follows the current thread culture; a missing key yields
                            // no header text.
                            objectMetaDataToAdd.propertyHeaderName = resources.GetString(attribute.headerKeyName, Thread.CurrentThread.CurrentCulture);
                        }
                        else
                        {
                            objectMetaDataToAdd.propertyHeaderName = attribute.headerName;
                        }

                        objectMetaDataToAdd.propertyOrder = attribute.headerOrder;                        
                        objectMetaDataList.Add(objectMetaDataToAdd);
                    }
                }                
            }

            using (ExcelPackage excelPackage = new ExcelPackage())
            {
                ExcelWorksheet worksheet = excelPackage.Workbook.Worksheets.Add("ExcelWriterSheet");
                //Populate headers
                IEnumerable<string> orderedHeader = objectMetaDataList.OrderBy(x => x.propertyOrder).GroupBy(x => x.propertyOrder).Select(x => x.First().propertyHeaderName);
                // Columns are numbered from 1 (A); GetAddress names those past Z as AA, AB, ...
                int column = 1;
                string cellAddress = String.Empty;
                foreach (string header in orderedHeader)
                {
                    cellAddress = ExcelCellBase.GetAddress(1, column);
                    worksheet.Cells[cellAddress].Value = header;
                    column++;
                }
                // With no marked properties or an empty list there is no header row to bold.
                if (cellAddress != String.Empty)
                {
                    worksheet.Cells[String.Format("A1:{0}", cellAddress)].Style.Font.Bold = true;
                }

                //Populate values
                column = 1;
                int row = 2;
                // Null until the first entry, so an order value of 0 starts a column like any other.
                int? columnOrder = null;
                foreach (objectMetaData metadata in objectMetaDataList.OrderBy(x => x.propertyOrder))
                {
                    if(columnOrder == null)
                    {
                        columnOrder = metadata.propertyOrder;
                    }

                    // Each new order value starts a new column and resets to row 2; records with
                    // equal order values share one column. E.g. orders 1,1,2 over two records fill
                    // A2, A3, B2, B3.
                    if(columnOrder != metadata.propertyOrder)
                    {
                        row = 2;
                        column++;
                        columnOrder = metadata.propertyOrder;
                    }

                    cellAddress = ExcelCellBase.GetAddress(row, column);
                    worksheet.Cells[cellAddress].Value = metadata.propertyValue;
                    row++;
                }

                return excelPackage.GetAsByteArray();
            }
        }
    }
}
