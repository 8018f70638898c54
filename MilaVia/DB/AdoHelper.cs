/*
 * Gives the program one shared object that runs SQL against the database named by the
 * MilaViaConnectionString entry. Every call opens its own connection through the provider factory
 * for that entry's providerName and disposes it before returning. No connection or transaction is
 * kept between calls, and the instance holds no state. Only ExecuteNonQuery binds values; the
 * other two run the SQL text exactly as given.
 */
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace MilaVia.DB
{
    /// <summary>
    /// 数据库访问类: runs the SQL it is given over the MilaViaConnectionString connection, through the
    /// provider that the connection string's providerName names.
    /// </summary>
    public class AdoHelper
    {
        #region 单例模式
        public static readonly AdoHelper Instance = new AdoHelper();

        private AdoHelper()
        { }
        #endregion

        private DbConnection Open()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["MilaViaConnectionString"];
            // An unregistered providerName makes GetFactory throw; a missing entry leaves settings
            // null and fails on this line too.
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            connection.Open();
            return connection;
        }

        public DataSet ExecuteDataset(string sql)
        {
            using (DbConnection connection = Open())
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                DataSet ds = new DataSet();
                using (DbDataReader reader = command.ExecuteReader())
                {
                    // The reader's rows go into one table named "Table" of a new DataSet, and the
                    // reader is closed before the connection is.
                    ds.Load(reader, LoadOption.OverwriteChanges, "Table");
                }
                return ds;
            }
        }

        public object ExecuteScalar(string sql)
        {
            using (DbConnection connection = Open())
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                // Gives the first column of the first row, or null when there are no rows.
                return command.ExecuteScalar();
            }
        }

        /// <summary>Runs a statement whose values are given in order as @p0, @p1, ...; gives the rows it affected.</summary>
        public int ExecuteNonQuery(string sql, params object[] values)
        {
            using (DbConnection connection = Open())
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    DbParameter parameter = command.CreateParameter();
                    // Values bind by position: the third value becomes @p2, so the SQL must use
                    // that naming.
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }
                return command.ExecuteNonQuery();
            }
        }
    }
}
