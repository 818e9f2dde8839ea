/*
 * Holds a MongoDB host, port and database name, defaulting to localhost on port 27017, and builds
 * a connection address from the host and port. The address is recomputed on every read and left
 * out of XML serialization, so only the three settable values are stored.
 */
using System;
using System.Xml.Serialization;

namespace DataAccess.MongoDb.Connection
{
    /// <summary>
    /// Data Access : Mongo DB Connection Details
    /// </summary>
    [Serializable]
    public sealed class MongoDBConnectionDetails
    {
        #region Public Properties
        [XmlIgnore()]
        public string Address
        {
            get { return GetAddress(); }
        }
        public string HostAddress { get; set; }
        public int Port { get; set; }
        public string DatabaseName { get; set; }
        #endregion

        #region Constructor
        public MongoDBConnectionDetails()
        {
            this.HostAddress = "localhost";
            this.Port = 27017;
            this.DatabaseName = string.Empty;
        }
        #endregion

        #region Public Methods
        public string GetAddress()
        {
            return GetAddress(this.HostAddress, this.Port);
        }

        public static string GetAddress(string host, int port)
        {
            return string.Format("mongodb://{0}:{1}/", host, port);
        }
        #endregion
    }
}
