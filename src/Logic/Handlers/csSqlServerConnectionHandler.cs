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
                    client.Connect("203.0.113.10", 1433);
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
