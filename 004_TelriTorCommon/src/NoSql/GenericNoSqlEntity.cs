/*
 * Concrete entity whose column listing without system properties is simply the full GetProperties
 * result.
 */
using System.Collections.Generic;

namespace TelriTor.Common.NoSql
{
    public class GenericNoSqlEntity : NoSQLEntity, INoSQLEntity
    {
        public GenericNoSqlEntity() : base()
        {
        }


        public IEnumerable<INoSQLColumn> GetPropertiesWithoutSysProps()
        {
            return GetProperties();
        }
    }
}
