using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace IxdaTro.Util
{
    public class ListtoDataTableConverter
    {
        /// <summary>
        /// A column per public property of T, a row per item.
        /// </summary>
        public DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dataTable = new DataTable(typeof(T).Name);
            PropertyInfo[] props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in props)
            {
                // A Nullable<T> property gets a column of T, because a DataColumn cannot be of a
                // Nullable type.
                dataTable.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            foreach (T item in items)
            {
                var values = new object[props.Length];
                for (int i = 0; i < props.Length; i++)
                {
                    // A null value goes in as DBNull.Value. The values follow props in order, so
                    // each lands in its own column.
                    values[i] = props[i].GetValue(item, null) ?? DBNull.Value;
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }
    }
}
