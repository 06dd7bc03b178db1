// Stands in for the maker's ObjectAdapter (OtimizaCsla.Data, and TalberiaCsla.Data in the fork):
// fills a DataSet table from an object or a list of objects for the report layouts. Written
// from the callers in src (the Reports classes' GetDataSetRepresentation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace OtimizaCsla.Data
{
    public class ObjectAdapter
    {
        private static readonly Type[] TiposSimples = { typeof(string), typeof(decimal), typeof(DateTime), typeof(TimeSpan), typeof(Guid), typeof(byte[]) };

        // Table tableName gets one column per public readable property (XmlIgnore ones left out)
        // and one row for the object, or one per item when it is a list. A null source leaves
        // the table empty.
        public void Fill(DataSet ds, string tableName, object source)
        {
            DataTable tabela = ds.Tables.Contains(tableName) ? ds.Tables[tableName] : ds.Tables.Add(tableName);
            if (source == null)
                return;
            IEnumerable lista = source as IEnumerable;
            IEnumerable<object> itens = lista == null ? new[] { source } : lista.Cast<object>();
            Type tipo = lista == null ? source.GetType() : TipoDoItem(source.GetType());
            PropertyInfo[] propriedades = tipo.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(XmlIgnoreAttribute), true))
                .ToArray();
            foreach (PropertyInfo p in propriedades)
                if (!tabela.Columns.Contains(p.Name))
                    tabela.Columns.Add(p.Name, TipoDaColuna(p.PropertyType));
            foreach (object item in itens)
            {
                DataRow linha = tabela.NewRow();
                foreach (PropertyInfo p in propriedades)
                {
                    object valor = p.GetValue(item, null);
                    linha[p.Name] = valor == null ? DBNull.Value
                        : tabela.Columns[p.Name].DataType == typeof(string) ? valor.ToString() : valor;
                }
                tabela.Rows.Add(linha);
            }
        }

        // T of the list's IEnumerable<T> (src's lists are all generic).
        private static Type TipoDoItem(Type tipoLista)
        {
            return tipoLista.GetInterfaces()
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
        }

        // Primitive, text, date, number, Guid and byte[] columns keep their type; others hold text.
        private static Type TipoDaColuna(Type tipo)
        {
            tipo = Nullable.GetUnderlyingType(tipo) ?? tipo;
            return tipo.IsPrimitive || TiposSimples.Contains(tipo) ? tipo : typeof(string);
        }
    }
}

namespace TalberiaCsla.Data
{
    public class ObjectAdapter : OtimizaCsla.Data.ObjectAdapter
    {
    }
}
