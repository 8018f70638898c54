// Part of the stand-in for the SQL Server membership, role and profile providers (see README.md): opens
// the configured connection through DbProviderFactories and runs parameterised SQL over it.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace MilaVia.Stubs
{
    internal class StandInData
    {
        private readonly ConnectionStringSettings settings;

        public StandInData(string connectionStringName)
        {
            settings = ConfigurationManager.ConnectionStrings[connectionStringName ?? "MilaViaConnectionString"];
        }

        private DbCommand Command(DbConnection connection, string sql, object[] values)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = command.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? DBNull.Value;
                command.Parameters.Add(p);
            }
            return command;
        }

        private DbConnection Open()
        {
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            connection.Open();
            return connection;
        }

        /// <summary>Runs a statement whose values are @p0, @p1, ... and gives the rows it changed.</summary>
        public int Execute(string sql, params object[] values)
        {
            using (DbConnection connection = Open())
            using (DbCommand command = Command(connection, sql, values))
                return command.ExecuteNonQuery();
        }

        /// <summary>Runs a query whose values are @p0, @p1, ... and gives its rows.</summary>
        public List<object[]> Query(string sql, params object[] values)
        {
            List<object[]> rows = new List<object[]>();
            using (DbConnection connection = Open())
            using (DbCommand command = Command(connection, sql, values))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    for (int i = 0; i < row.Length; i++) if (row[i] == DBNull.Value) row[i] = null;
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>The first column of every row of a query.</summary>
        public string[] Column(string sql, params object[] values)
        {
            return Query(sql, values).ConvertAll(r => Convert.ToString(r[0])).ToArray();
        }
    }
}
