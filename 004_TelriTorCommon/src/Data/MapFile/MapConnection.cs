/*
 * Holds the settings for one database connection as they are stored in a map: an id, a display
 * name and a connection string. The live connection and the factory are marked NonSerialized and
 * XmlIgnore, so they are runtime-only and are lost when the object is binary- or XML-serialized.
 * CreateLiveConnection turns the stored string into an open connection through DataHelper and the
 * configured factory.
 */
using System;
using System.Data;
using System.Data.Common;

namespace TelriTor.Common.Data.MapFile
{
    [Serializable]
    public class MapConnection
    {
        [NonSerialized, System.Xml.Serialization.XmlIgnore]
        public IDbConnection LiveConnection;

        [NonSerialized, System.Xml.Serialization.XmlIgnore]
        public IDbFactory DbFactory;

        public MapConnection()
        {
        }

        public string ConnectionId { get; set; }
        public string ConnectionName { get; set; }
        public string ConnectionString { get; set; }
        
        public override string ToString()
        {
            // Display precedence is name, then live connection string, then stored string. As a
            // last resort it returns "ConId=" followed by the id, which is possibly empty.
            if (!string.IsNullOrEmpty(ConnectionName)) return ConnectionName;
            if (LiveConnection != null) return LiveConnection.ConnectionString;
            if (!string.IsNullOrEmpty(ConnectionString)) return ConnectionString;
            return "ConId=" + ConnectionId;
        }

        /// <summary>
        /// The lookup key prefers the id over the name, the reverse of ToString. It returns an
        /// empty string when all three values are null or empty.
        /// </summary>
        public string GetConnectionIdOrName()
        {
            var map = this;
            if (!string.IsNullOrEmpty(map.ConnectionId))
                return map.ConnectionId;
            else if (!string.IsNullOrEmpty(map.ConnectionName) )
                return map.ConnectionName;
            else if (!string.IsNullOrEmpty(map.ConnectionString) )
                return map.ConnectionString;
            return "";
        }

        public IDbConnection CreateLiveConnection()
        {
            // The opened connection is returned, not stored in LiveConnection, so the caller owns
            // it and must close it.
            IDbConnection conn = DataHelper.GetDBConnection(this.ConnectionString, DbFactory);
            conn.Open();
            return conn;
        }
    }
}
