/*
 * Stand-in for the OPC client API's specification id and server URL (namespace Opc): only the
 * members the callers use. Written from the callers, not from the maker's library.
 */
namespace Opc
{
    public sealed class Specification
    {
        public static readonly Specification COM_DA_20 = new Specification("COM DA 2.0");

        public string Description { get; }

        private Specification(string description)
        {
            Description = description;
        }

        public override string ToString() => Description;
    }

    public sealed class URL
    {
        public string HostName { get; }

        public URL(string hostName)
        {
            HostName = hostName;
        }
    }
}
