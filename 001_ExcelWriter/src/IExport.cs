/*
 * Exporters turn records into file bytes and name their format.
 */
using System.Collections.Generic;

namespace ExcelWriter
{
    public interface IExport<T>
    {
        byte[] Export(IEnumerable<T> listToExport);
        ExportType exportType { get; }
            
    }
}
