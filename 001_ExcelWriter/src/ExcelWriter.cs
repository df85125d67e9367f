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

            // One metadata entry is made per marked property per record, so entries are later
            // grouped into columns by their order value.
            foreach (T obj in listToExport)
            {                
                for (int i = 0; i < properties.Length; i++)
                {
                    objectMetaData objectMetaDataToAdd = new objectMetaData();
                    objectMetaDataToAdd.propertyName = properties[i].Name;
                    objectMetaDataToAdd.propertyType = properties[i].PropertyType;
                    // Null values format to an empty string, so every cell gets text rather than a
                    // typed value.
                    objectMetaDataToAdd.propertyValue = String.Format("{0}", properties[i].GetValue(obj, null));
                    ExportCustomAttribute attribute = properties[i].GetCustomAttribute<ExportCustomAttribute>();

                    if (attribute != null)
                    {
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

            byte[] fileBytes = null;
            using (ExcelPackage excelPackage = new ExcelPackage())
            {
                ExcelWorksheet worksheet = excelPackage.Workbook.Worksheets.Add("ExcelWriterSheet");
                //Populate headers
                IEnumerable<string> orderedHeader = objectMetaDataList.OrderBy(x => x.propertyOrder).Select(x => x.propertyHeaderName).Distinct();
                // Columns are single letters from A, so past 26 columns the letter runs beyond Z.
                char c = 'A';
                string newLine = String.Empty;
                foreach (string header in orderedHeader)
                {
                    newLine = String.Format("{0}{1}", c, 1);
                    worksheet.Cells[newLine].Value = header;
                    c++;
                }
                // With no marked properties or an empty list, newLine stays empty and the range
                // becomes "A1:".
                worksheet.Cells[String.Format("A1:{0}", newLine)].Style.Font.Bold = true;

                //Populate values
                c = 'A';
                int lineIndex = 2;
                // Zero doubles as "not yet set", so an order value of 0 is treated the same as an
                // unset start.
                int minOrder = 0;
                foreach (objectMetaData metadata in objectMetaDataList.OrderBy(x => x.propertyOrder))
                {
                    if(minOrder == 0)
                    {
                        minOrder = metadata.propertyOrder;
                    }

                    // Each new order value starts a new column and resets to row 2; records with
                    // equal order values share one column. E.g. orders 1,1,2 over two records fill
                    // A2, A3, B2, B3.
                    if(minOrder != metadata.propertyOrder)
                    {
                        lineIndex = 2;
                        c++;
                        minOrder = metadata.propertyOrder;
                    }

                    newLine = String.Format("{0}{1}", c, lineIndex);
                    worksheet.Cells[newLine].Value = metadata.propertyValue;
                    lineIndex++;
                }

                fileBytes = excelPackage.GetAsByteArray();
            }
            return fileBytes;
        }
    }
}
