/*
 * Holds the host, ProgId and class id that identify an OPC DA server, either as defaults or read
 * from a live Opc.Da.Server. Static helpers derive the values: the ProgId drops a leading host
 * segment for remote servers, and the class id is looked up through the COM server enumerator.
 * Equality and hashing use all three values.
 */
using Opc.Da;
using System;

namespace DataAccess.OpcConnection
{
  [Serializable]
  public sealed class OpcConnectionDetails
  {
    public string Host { get; set; }
    public string ProgId { get; set; }
    public Guid ClsId { get; set; }

    public OpcConnectionDetails()
    {
      Host = "localhost";
      ProgId = string.Empty;
      ClsId = Guid.Empty;
    }

    public OpcConnectionDetails(Opc.Da.Server server)
    {
      Host = server.Url.HostName;
      ProgId = GetServerName(server);
      ClsId = GetServerClsId(ProgId, Host);
    }

    public OpcConnectionDetails Copy()
    {
      OpcConnectionDetails copy = new OpcConnectionDetails();
      CopyTo(copy);
      return copy;
    }

    public void CopyTo(OpcConnectionDetails copyTo)
    {
      copyTo.Host = Host;
      copyTo.ProgId = ProgId;
      copyTo.ClsId = ClsId;
    }

    public static string GetServerName(Opc.Da.Server server)
    {
      if (IsLocalHost(server) == false)
      {
        string[] nameProgId = server.Name.Split('.');
        // For host "plant1" and name "plant1.Vendor.Server.1", the first segment matches
        // case-insensitively, so "Vendor.Server.1" is returned.
        if (nameProgId.Length != 0 && nameProgId[0].ToUpper().Equals(server.Url.HostName.ToUpper()))
          return string.Join(".", nameProgId, 1, nameProgId.Length - 1);
      }
      return server.Name;
    }

    public static string GetHostName(Opc.Da.Server server)
    {
      return IsLocalHost(server) ? "localhost" : server.Url.HostName;
    }

    public static bool IsLocalHost(Opc.Da.Server server)
    {
      return string.IsNullOrEmpty(server.Url.HostName) || server.Url.HostName.Equals("localhost");
    }

    public static Guid GetServerClsId(string progId, string host)
    {
      Guid clsId = Guid.Empty;
      // Any lookup failure is swallowed, so callers get Guid.Empty instead of an exception.
      try
      {
        clsId = new OpcCom.ServerEnumerator().CLSIDFromProgID(progId, host, null);
      }
      catch
      {
      }
      return clsId;
    }

    public override bool Equals(object obj)
    {
      OpcConnectionDetails compare = obj as OpcConnectionDetails;
      if (compare != null)
      {
        // The string comparisons here are case-sensitive.
        return (Host.Equals(compare.Host) & ProgId.Equals(compare.ProgId) & ClsId.Equals(compare.ClsId));
      }
      return false;
    }

    public override int GetHashCode()
    {
      // Uses the same three values as Equals, so equal instances hash alike.
      return new Tuple<string, string, Guid>(Host, ProgId, ClsId).GetHashCode();
    }
  }
}
