// Stands in for the maker's ReplicacaoLibrary.Schema: a table's columns as the database catalog
// (INFORMATION_SCHEMA.COLUMNS) describes them, and the replication settings of a table.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CoreLibrary;

namespace ReplicacaoLibrary.Schema
{
    public class TableConfig
    {
        public string TableName { get; set; }
        public string PrimaryKeyColumnName { get; set; }
        public string GroupKeyColumnName { get; set; }
        public string LastUpdatedColumnName { get; set; }
        public string DataChangedColumnName { get; set; }
    }

    public class ColumnSchema
    {
        public string Name { get; set; }
        public string NativeTypeName { get; set; }
        // Characters or bytes; -1 for (MAX).
        public int Size { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
        public string CollationName { get; set; }
    }

    public class TableSchema
    {
        public List<ColumnSchema> Columns { get; private set; }

        // Read on the connection (and its pending transaction), in column order.
        public static TableSchema GetTableSchema(OtmSqlConnection connection, string tableName)
        {
            var schema = new TableSchema { Columns = new List<ColumnSchema>() };
            using (OtmSqlCommand cm = connection.CreateCommand())
            {
                cm.CommandText = "SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, COLLATION_NAME "
                    + "FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @TableName ORDER BY ORDINAL_POSITION";
                cm.Parameters.AddWithValue("@TableName", tableName);
                using (SqlDataReader dr = cm.ExecuteReader())
                    while (dr.Read())
                        schema.Columns.Add(new ColumnSchema
                        {
                            Name = dr.GetString(0),
                            NativeTypeName = dr.GetString(1),
                            Size = dr.IsDBNull(2) ? 0 : Convert.ToInt32(dr.GetValue(2)),
                            Precision = dr.IsDBNull(3) ? 0 : Convert.ToInt32(dr.GetValue(3)),
                            Scale = dr.IsDBNull(4) ? 0 : Convert.ToInt32(dr.GetValue(4)),
                            CollationName = dr.IsDBNull(5) ? null : dr.GetString(5)
                        });
            }
            return schema;
        }
    }
}
