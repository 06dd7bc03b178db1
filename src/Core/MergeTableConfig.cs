/*
 * Bundles a table name, its DataTable and merge SQL text.
 */
using System.Data;

namespace SIVPP.Library.Core
{
    public class MergeTableConfig
    {
        public string TableName { get; set; }
        public DataTable Table { get; set; }
        public string MergeSql { get; set; }
    }
}
