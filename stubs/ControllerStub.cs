using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AiPlugControl.Stubs
{
    /// <summary>
    /// Stand-in for the controller (a device) that the control drives: listens on 127.0.0.1 at a
    /// port that the system picks, and answers each line with the same line.
    /// </summary>
    public sealed class ControllerStub
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public ControllerStub()
        {
            listener.Start();
            Run(() => { while (true) { TcpClient client = listener.AcceptTcpClient(); Run(() => Echo(client)); } });
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        internal static void Run(ThreadStart loop) => new Thread(loop) { IsBackground = true }.Start();

        private static void Echo(TcpClient client)
        {
            StreamReader reader = new StreamReader(client.GetStream());
            StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
            try
            {
                for (string line; (line = reader.ReadLine()) != null; )
                    writer.WriteLine(line);
            }
            catch (IOException)
            {
                // The control dropped the link.
            }
        }
    }
}
