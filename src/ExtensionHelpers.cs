/*
 * JSON serialization through JavaScriptSerializer. A DataTable becomes an array of objects keyed
 * by column name, a DataSet becomes an array of such arrays, and any other object is serialized
 * directly. Static typing picks the overload: a DataTable held in an object variable gets the
 * general one. Output over the serializer's MaxJsonLength throws InvalidOperationException.
 */
using System.Collections.Generic;
using System.Data;
using System.Web.Script.Serialization;

public static class ExtensionHelpers
{
    /// <summary>
    /// Example: rows (1,"A") and (2,"B") in columns Id and Name give
    /// [{"Id":1,"Name":"A"},{"Id":2,"Name":"B"}]. An empty table gives [].
    /// </summary>
    public static string ToJson(this DataTable dt)
    {
        JavaScriptSerializer serializer = new JavaScriptSerializer();
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        Dictionary<string, object> row = null;
        foreach (DataRow dr in dt.Rows)
        {
            row = new Dictionary<string, object>();
            foreach (DataColumn col in dt.Columns)
            {
                row.Add(col.ColumnName, dr[col]);
            }
            rows.Add(row);
        }
        return serializer.Serialize(rows);
    }
    /// <summary>
    /// Tables keep their ds.Tables order, but table names are dropped, so consumers must know
    /// positions.
    /// </summary>
    public static string ToJson(this DataSet ds)
    {

        JavaScriptSerializer serializer = new JavaScriptSerializer();
        List<List<Dictionary<string, object>>> Tables = new List<List<Dictionary<string, object>>>();
        foreach (DataTable dt in ds.Tables)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            Dictionary<string, object> row = null;
            foreach (DataRow dr in dt.Rows)
            {
                row = new Dictionary<string, object>();

                foreach (DataColumn col in dt.Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }

                rows.Add(row);
            }
            Tables.Add(rows);
        }
        return serializer.Serialize(Tables);

    }

    public static string ToJson(this object jsonObject)
    {
        JavaScriptSerializer serializer = new JavaScriptSerializer();
        return serializer.Serialize(jsonObject);
    }

}
