/*
 * Holds the settings for one OPC UA server connection, with defaults, a property-by-property copy,
 * and value equality over all seven properties.
 */
using System;

namespace DataAccess.OpcUA.OpcUAConnection
{
    [Serializable]
    public sealed class OpcUAConnectionDetails
    {
        public string ServerUrl { get; set; }
        public int NamespaceIndex { get; set; }

        public bool IsAnonymous { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public bool UseSecurity { get; set; }
        public int SessionTimeout { get; set; }

        /// <summary>
        /// Defaults to a local endpoint on port 49380, anonymous login, security on and a session
        /// timeout of 60.
        /// </summary>
        public OpcUAConnectionDetails()
        {
            ServerUrl = "opc.tcp://127.0.0.1:49380";
            NamespaceIndex = 0;

            IsAnonymous = true;
            UserName = "user";
            Password = "password";

            UseSecurity = true;
            SessionTimeout = 60;
        }

        /// <summary>
        /// The constructor defaults of the new instance are all overwritten by CopyTo, so the
        /// result matches this object in every property.
        /// </summary>
        public OpcUAConnectionDetails Copy()
        {
            var copyTo = new OpcUAConnectionDetails();
            CopyTo(copyTo);
            return copyTo;
        }

        /// <summary>
        /// Strings are shared by reference, which is harmless because strings are immutable.
        /// </summary>
        public void CopyTo(OpcUAConnectionDetails copyTo)
        {
            copyTo.ServerUrl = this.ServerUrl;
            copyTo.NamespaceIndex = this.NamespaceIndex;

            copyTo.IsAnonymous = this.IsAnonymous;
            copyTo.UserName = this.UserName;
            copyTo.Password = this.Password;

            copyTo.UseSecurity = this.UseSecurity;
            copyTo.SessionTimeout = this.SessionTimeout;
        }

        /// <summary>
        /// Objects of another type fail the cast and return false; the single &amp; evaluates every
        /// comparison rather than stopping at the first mismatch.
        /// </summary>
        public override bool Equals(object obj)
        {
            var check = obj as OpcUAConnectionDetails;
            if (check != null)
            {
                return this.ServerUrl.Equals(check.ServerUrl) &
                    this.NamespaceIndex.Equals(check.NamespaceIndex) &
                    this.IsAnonymous.Equals(check.IsAnonymous) &
                    this.UserName.Equals(check.UserName) &
                    this.Password.Equals(check.Password) &
                    this.UseSecurity.Equals(check.UseSecurity) &
                    this.SessionTimeout.Equals(check.SessionTimeout);
            }

            return false;
        }

        /// <summary>
        /// Hashes the same seven values Equals compares, so equal instances get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return Tuple.Create(this.ServerUrl, this.NamespaceIndex, this.IsAnonymous,
                this.UserName, this.Password, this.UseSecurity, this.SessionTimeout).GetHashCode();
        }
    }
}
