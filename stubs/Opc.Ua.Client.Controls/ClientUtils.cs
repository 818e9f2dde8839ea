/*
 * Stand-in for the error report of the OPC UA client controls library, which shows the error in a
 * dialog: here it goes to the trace log.
 */
using System;

namespace Opc.Ua.Client.Controls
{
    public static class ClientUtils
    {
        public static void HandleException(string caption, Exception e) => Utils.LogError(e, caption);
    }
}
