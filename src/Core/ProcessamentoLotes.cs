/*
 * Applies DataTable rows to database tables in batches. For each table it creates a staging table
 * shaped after the target's schema, bulk-copies the rows into it, runs a merge SQL script and
 * reads back per-action counts, then drops the staging table. The public Try methods use one
 * connection and one transaction, commit after every table succeeds, and report failures in a
 * Mensagem rather than throwing. ScriptCreateTable and GetSqlColumnType build the staging table's
 * CREATE TABLE text from the target schema.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Csla.Data;
using CoreLibrary;
using OtimizaCoreSF;
using Otimiza;
using ReplicacaoLibrary;
using ReplicacaoLibrary.Schema;

namespace SIVPP.Library.Core
{
    public static class ProcessamentoLotes
    {
        /// <summary>
        /// Every table in the list runs in the same transaction. If one fails, the commit is
        /// skipped, the error goes into the message, and the out counts keep the sums of the tables
        /// done before it.
        /// </summary>
        public static Mensagem TryApplyTargetInsertUpdateDelete(List<MergeTableConfig> mergeTableConfigList, out int quantAdd, out int quantUpdate, out int quantDelete)
        {
            quantAdd = 0;
            quantUpdate = 0;
            quantDelete = 0;
            Mensagem mensagem = new Mensagem();

            using (OtmSqlConnection cn = new OtmSqlConnection(Database.SivppConnection))
            {
                // Opening the connection and starting the transaction happen outside the try, so
                // failures there reach the caller as exceptions.
                cn.Open();
                cn.BeginTransaction();
                
                try
                {
                    foreach (var mergeTableConfig in mergeTableConfigList)
                    {
                        // Each table's counts are added to the totals of the list.
                        int add, update, delete;
                        ApplyTargetInsertUpdateDelete(cn, mergeTableConfig.Table, mergeTableConfig.TableName, mergeTableConfig.MergeSql, null, out add, out update, out delete);
                        quantAdd += add; quantUpdate += update; quantDelete += delete;
                    }

                    cn.CommitTransaction();
                }
                catch (Exception ex)
                {
                    ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);                    
                }                
            }

            return mensagem;
        }

        public static Mensagem TryApplyTargetInsertUpdateDelete(MergeTableConfig mergeTableConfig, out int quantAdd, out int quantUpdate, out int quantDelete)
        {
            quantAdd = 0;
            quantUpdate = 0;
            quantDelete = 0;
            Mensagem mensagem = new Mensagem();

            using (OtmSqlConnection cn = new OtmSqlConnection(Database.SivppConnection))
            {
                cn.Open();
                cn.BeginTransaction();

                try
                {
                    // The counts come straight from this table's merge result.
                    ApplyTargetInsertUpdateDelete(cn, mergeTableConfig.Table, mergeTableConfig.TableName, mergeTableConfig.MergeSql, null, out quantAdd, out quantUpdate, out quantDelete);

                    cn.CommitTransaction();
                }
                catch (Exception ex)
                {
                    ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
                }                
            }

            return mensagem;
        }

        /// <summary>
        /// Aplica as alterações na base de dados de origem.
        /// Prepara a estrutura da tabela temporária.
        /// Atualiza os dados na tabela temporária.
        /// Inclui ou Atualiza
        /// Remove a tabela temporária.
        /// </summary>
        /// <param name="table">DataTable com as informações de alterações a serem salvas na base de dados de origem</param>
        /// <param name="quantAdd"></param>
        /// <param name="quantUpdate"></param>
        /// <param name="quantDelete"></param>
        private static void ApplyTargetInsertUpdateDelete(OtmSqlConnection targetConnection, DataTable table, string nomeTabela, string mergeSql, List<string> ignoreColumns, out int quantAdd, out int quantUpdate, out int quantDelete)
        {
            quantAdd = 0;
            quantDelete = 0;
            quantUpdate = 0;
            // The staging name is the table name plus a ShortGuid text with underscores and
            // hyphens removed, so concurrent runs get different staging tables.
            string temporaryTableName = new ShortGuid(Guid.NewGuid()).ToString().Replace("_", string.Empty).Replace("-", string.Empty);
            string tempTableName = String.Format("{0}_{1}", nomeTabela, temporaryTableName);

            // Key names are left empty so ScriptCreateTable drops no column on their account. Only
            // timestamp columns and ignoreColumns are dropped, and both callers pass null for
            // ignoreColumns.
            TableConfig tableConfig = new TableConfig();
            tableConfig.TableName = nomeTabela;
            tableConfig.PrimaryKeyColumnName = string.Empty;
            tableConfig.GroupKeyColumnName = string.Empty;
            tableConfig.LastUpdatedColumnName = string.Empty;
            tableConfig.DataChangedColumnName = string.Empty;
            TableSchema tableSchema = null;

            try
            {
                // Column types and collations are read from the target table, not from the
                // DataTable.
                tableSchema = TableSchema.GetTableSchema(targetConnection, nomeTabela);

                // Cria a tabela temporária.
                using (OtmSqlCommand cm = targetConnection.CreateCommand())
                {
                    string script = ScriptCreateTable(tableConfig, tempTableName, tableSchema, ignoreColumns, table.Columns);
                    cm.CommandText = script;
                    cm.ExecuteNonQuery();
                }

                // Faz o bulkcopy para a tabela temporária.
                using (OtmSqlCommand cm = targetConnection.CreateCommand())
                {                    
                    cm.BulkCopy(SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.FireTriggers, tempTableName, table, 30);
                }

                using (OtmSqlCommand cm = targetConnection.CreateCommand())
                {
                    // The merge script must use the [TEMPTABLE] and [TABLENAME] placeholders. It
                    // must return rows with Action and Qty columns.
                    mergeSql = mergeSql.Replace("[TEMPTABLE]", tempTableName);
                    mergeSql = mergeSql.Replace("[TABLENAME]", nomeTabela);

                    cm.CommandType = CommandType.Text;
                    cm.CommandText = mergeSql;

                    using (SafeDataReader sdr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (sdr.Read())
                        {
                            string Action = sdr.GetString("Action");
                            // Only UPDATE, INSERT and DELETE are counted, and other actions are
                            // ignored. If two rows share an action, the last Qty read wins.
                            switch (Action)
                            {
                                case "UPDATE":
                                    quantUpdate = sdr.GetInt32("Qty");
                                    break;
                                case "INSERT":
                                    quantAdd = sdr.GetInt32("Qty");
                                    break;
                                case "DELETE":
                                    quantDelete = sdr.GetInt32("Qty");
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // The staging table is dropped only after the merge results have been read.
                    using (OtmSqlCommand dropTableCommand = targetConnection.CreateCommand())
                    {
                        // Apaga a tabela temporária.
                        dropTableCommand.CommandText = string.Format("DROP TABLE {0}", tempTableName);
                        dropTableCommand.ExecuteNonQuery();
                    }                    
                }
            }
            catch (Exception ex)
            {
                // The rethrown error names the table and the server taken from the connection
                // string, and keeps the original as its inner exception.
                SqlConnectionStringBuilder serverNameBuilder = new SqlConnectionStringBuilder(targetConnection.SqlConnection.ConnectionString);
                throw new Exception(string.Format("Ocorreu uma falha ao salvar os dados na tabela {0} do servidor de origem {1}. Detalhes: {2}", nomeTabela, serverNameBuilder.DataSource, ex.Message), ex);
            }
        }

        /// <param name="ignoreColumns">Lista de colunas que não serão importadas.</param>
        private static string ScriptCreateTable(TableConfig tableConfig, string tableName, TableSchema schema, List<string> ignoreColumns, DataColumnCollection columnCollection)
        {
            // Each kept column fills [COLUMNS] with one line, and the staging table name fills
            // [Table].
            string scriptsql = "CREATE TABLE [Table] (\r\n[COLUMNS])";

            // Replacing [COLUNA] leaves the outer brackets, so a column becomes, for example,
            // "[Descricao] nvarchar(100),\r\n".
            string colunaPattern = "[[COLUNA]] [TIPO][COLLATE],\r\n";
            string colunas = string.Empty;

            foreach (DataColumn dataCol in columnCollection)
            {
                // Only DataTable columns that also exist in the target schema are kept. Names
                // match without regard to case, but the schema's spelling is used.
                if (schema.Columns.Exists(e => e.Name.Equals(dataCol.ColumnName, StringComparison.CurrentCultureIgnoreCase)))
                {
                    var column = schema.Columns.Find(e => e.Name.Equals(dataCol.ColumnName, StringComparison.CurrentCultureIgnoreCase));
                    
                    if (ignoreColumns != null && ignoreColumns.Contains(column.Name))
                    {
                        continue;
                    }

                    // Skips the group key column when it is set and differs from the primary key.
                    if (!string.IsNullOrEmpty(tableConfig.GroupKeyColumnName) && column.Name.Equals(tableConfig.GroupKeyColumnName) && tableConfig.GroupKeyColumnName != tableConfig.PrimaryKeyColumnName)
                    {
                        continue;
                    }

                    // Timestamp columns are always skipped, as is any column named like
                    // DataChangedColumnName.
                    if ((column.Name.Equals(tableConfig.DataChangedColumnName)) || (column.NativeTypeName.Equals("timestamp", StringComparison.CurrentCultureIgnoreCase)))
                    {
                        continue;
                    }

                    var coluna = colunaPattern;

                    coluna = coluna.Replace("[COLUNA]", column.Name);
                    coluna = coluna.Replace("[TIPO]", GetSqlColumnType(column));

                    if (!string.IsNullOrEmpty(column.CollationName))
                    {
                        coluna = coluna.Replace("[COLLATE]", string.Format(" COLLATE {0}", column.CollationName));
                    }
                    else
                    {
                        coluna = coluna.Replace("[COLLATE]", string.Empty);
                    }

                    colunas += coluna;
                }
            }

            // Removes the trailing ",\r\n" of the last column. If no column was kept, the string
            // is empty and Remove throws ArgumentOutOfRangeException.
            colunas = colunas.Remove(colunas.Length - 3, 3);
            scriptsql = scriptsql.Replace("[COLUMNS]", colunas);
            scriptsql = scriptsql.Replace("[Table]", tableName);

            return scriptsql;
        }

        /// <summary>
        /// Examples: decimal with precision 18 and scale 2 gives "decimal(18, 2)". varchar with
        /// size 50 gives "varchar(50)". Size -1 or int.MaxValue gives "varchar(MAX)". Size 0 gets
        /// no length, and types such as int come back unchanged.
        /// </summary>
        private static string GetSqlColumnType(ColumnSchema column)
        {
            string sqlColumnType = column.NativeTypeName;

            // Matching is done in lower case, but the returned text keeps the schema's original
            // casing.
            switch (column.NativeTypeName.ToLower())
            {
                case "decimal":
                case "numeric":
                    sqlColumnType = sqlColumnType + "(" + column.Precision.ToString() + ", " + column.Scale.ToString() + ")";
                    break;

                case "binary":
                case "char":
                case "nchar":
                case "nvarchar":
                case "varbinary":
                case "varchar":
                    if (column.Size > 0 && column.Size < int.MaxValue)
                    {
                        sqlColumnType = sqlColumnType + "(" + column.Size.ToString() + ")";
                    }
                    else if (column.Size < 0 || column.Size == int.MaxValue)
                    {
                        sqlColumnType = sqlColumnType + "(MAX)";
                    }
                    break;

                default:
                    break;
            }

            return sqlColumnType;
        }
    }
}
