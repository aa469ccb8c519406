// Stand-in for SQL Server: Entity Framework's own SQL Server provider writes each command's SQL,
// which is rewritten where SQLite differs and run on an SQLite file through System.Data.SQLite.
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.SqlServer;
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace WebApplication4.Stubs
{
    public class SqlServerStandIn : DbProviderServices
    {
        public static readonly SqlServerStandIn Instance = new SqlServerStandIn();

        /// <summary>
        /// Always gives the token "2012" without looking at the connection, unlike Entity
        /// Framework's SQL Server provider, which reads the server's version to pick it.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "2012";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree tree)
        {
            var sql = SqlProviderServices.Instance.CreateCommandDefinition(manifest, tree).CreateCommand();
            var command = new SQLiteCommand(Rewrite(sql.CommandText));
            foreach (DbParameter p in sql.Parameters)
                command.Parameters.Add(new SQLiteParameter(p.ParameterName, p.DbType == DbType.DateTime2 ? DbType.DateTime : p.DbType) { Value = p.Value });
            return CreateCommandDefinition(command);
        }

        static string Rewrite(string sql)
        {
            sql = sql.Replace("[dbo].", "").Replace("@@ROWCOUNT", "changes()").Replace("scope_identity()", "last_insert_rowid()");
            sql = Regex.Replace(Regex.Replace(sql, "^DELETE ", "DELETE FROM "), "^INSERT ", "INSERT INTO ");
            if (sql.StartsWith("INSERT"))
                sql = Regex.Replace(sql, @"\)\s+SELECT ", ");\nSELECT ");
            Match top;
            while ((top = Regex.Match(sql, @"TOP \((\d+)\)\s")).Success)
            {
                int end = top.Index, depth = 0;
                for (; end < sql.Length && depth >= 0; end++)
                    depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
                end = depth < 0 ? end - 1 : end;
                sql = sql.Substring(0, top.Index) + sql.Substring(top.Index + top.Length, end - top.Index - top.Length)
                    + " LIMIT " + top.Groups[1].Value + sql.Substring(end);
            }
            return sql;
        }
    }
}
