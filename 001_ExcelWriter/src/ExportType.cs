/*
 * Names the output formats an exporter can report producing.
 */
namespace ExcelWriter
{
    public enum ExportType
    {
        EXCEL,PDF,WORDS
    }
}
