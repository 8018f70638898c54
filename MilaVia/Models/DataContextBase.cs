using System.Data.Linq;
using System.Configuration;
using System.Data;
using System.Data.Linq.Mapping;

namespace MilaVia.Models
{
    public class DataContextBase : DataContext
    {
        public DataContextBase(IDbConnection connection)
            : base(connection) { }

        public DataContextBase(string fileOrServerOrConnection)
            : base(fileOrServerOrConnection) { }

        public DataContextBase(IDbConnection connection, MappingSource mapping)
            : base(connection, mapping) { }

        /// <summary>
        /// Ignores its string argument and always reads the MilaViaConnectionString entry; if the
        /// entry is missing, this throws.
        /// </summary>
        public DataContextBase(string fileOrServerOrConnection, MappingSource mapping)
            : base(ConfigurationManager.ConnectionStrings["MilaViaConnectionString"].ConnectionString, mapping)
        { }
    }
}
