/*
 * Reports whether a TCP connection to the configured SQL Server address and port succeeds. Any
 * exception gives false, and the client is disposed right after connecting.
 */
using System.Net.Sockets;

namespace TalnoLor.Logic.Handlers
{
    class csSqlServerConnectionHandler
    {
        public static bool IsPortOpen()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(Properties.Settings.Default.sqlServerAddress, Properties.Settings.Default.sqlServerPort);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
