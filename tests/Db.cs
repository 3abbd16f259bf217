/*
 * Opens a new connection for each call, using the ConnectionString setting read from the site's
 * own Web.config, so the tests and the site work on the same database. Insert turns column, value
 * pairs into a parameterised insert and reads the new id back as the table's largest id.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;

/// <summary>The program's database, through the SQL Server stand-in with Web.config's connection
/// string. Values go in as parameters @p0, @p1, ...</summary>
static class Db
{
    /// <summary>
    /// Four levels up from the test binaries, into the WebApplication2 folder.
    /// </summary>
    public static readonly string WebRoot =
        Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../WebApplication2"));

    public static string Setting(string key) => XDocument.Load(Path.Combine(WebRoot, "Web.config"))
        .Descendants("add").First(a => (string)a.Attribute("key") == key).Attribute("value").Value;

    public static object Scalar(string sql, params object[] args)
    {
        using (var cmd = Command(sql, args))
        using (cmd.Connection)
            return cmd.ExecuteScalar();
    }

    public static int Exec(string sql, params object[] args)
    {
        using (var cmd = Command(sql, args))
        using (cmd.Connection)
            return cmd.ExecuteNonQuery();
    }

    /// <summary>Adds a row from column, value pairs and returns its id.</summary>
    public static int Insert(string table, params object[] pairs)
    {
        var columns = Enumerable.Range(0, pairs.Length / 2).Select(i => (string)pairs[2 * i]);
        var values = Enumerable.Range(0, pairs.Length / 2).Select(i => "@p" + i);
        Exec("insert into " + table + " (" + string.Join(",", columns) + ") values (" + string.Join(",", values) + ")",
            Enumerable.Range(0, pairs.Length / 2).Select(i => pairs[2 * i + 1]).ToArray());
        // This holds only if ids rise and nothing else inserts into the table in between, which is
        // why the tests run one at a time.
        return (int)Scalar("select max(id) from " + table);
    }

    public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

    static SqlCommand Command(string sql, object[] args)
    {
        var conn = new SqlConnection(Setting("ConnectionString"));
        conn.Open();
        var cmd = new SqlCommand(sql, conn);
        // A null value is passed as DBNull, which gives SQL NULL.
        for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
        return cmd;
    }
}
