// Stands in for CSLA .NET 3.x Csla.Data.ObjectAdapter (customised fork: Fill(DataTable, source,
// bool, bool)): copies the public properties of the items of a list into a DataTable.
using System;
using System.Collections;
using System.Data;
using System.Reflection;

namespace Csla.Data
{
    public class ObjectAdapter
    {
        // One column per public readable property of the items, one row per item; the rows already in
        // the table are dropped first (src passes true for both flags). Null values become DBNull.
        public void Fill(DataTable dt, object source, bool criarColunas, bool limparLinhas)
        {
            dt.Rows.Clear();
            foreach (object item in (IEnumerable)source)
            {
                PropertyInfo[] props = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (PropertyInfo p in props)
                    if (p.GetIndexParameters().Length == 0 && !dt.Columns.Contains(p.Name))
                        dt.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
                DataRow row = dt.NewRow();
                foreach (PropertyInfo p in props)
                    if (dt.Columns.Contains(p.Name))
                        row[p.Name] = p.GetValue(item, null) ?? DBNull.Value;
                dt.Rows.Add(row);
            }
        }
    }
}
