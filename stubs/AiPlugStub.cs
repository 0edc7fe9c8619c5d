/*
 * Carries the control's commands over one TCP link, one line out and one line back under linkLock,
 * and delivers ErrorRaised and DataArrival to the sinks registered through Advise. Failures go
 * through Fail, which raises ErrorRaised to each advised sink and returns false. StartPolling
 * starts a background loop that sends the block number every 100 ms. The loop ends when
 * pollGeneration changes, which StopPolling, CloseController and the next StartPolling cause, or
 * when the link is gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace AiPlugControl.Stubs
{
    /// <summary>
    /// Stand-in for the maker's ActiveX control, which cannot be had here: what COM creates for
    /// AiPlugClass. It links to a controller by TCP socket only, a line a request and a line a
    /// reply, and is its own connection point for __AiPlug.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class AiPlugStub : _AiPlug, IConnectionPointContainer, IConnectionPoint
    {
        // ErrorRaised numbers, one for each kind of failure.
        public const int NoSocket = 1, NoPciBoard = 2, NoSerialPort = 3, NoLink = 4, NoLogDir = 5;

        private readonly object linkLock = new object();
        private readonly Dictionary<int, __AiPlug> sinks = new Dictionary<int, __AiPlug>();
        private int lastCookie, pollGeneration;
        private TcpClient link;
        private StreamReader reader;
        private StreamWriter writer;
        private string lastCommand, logDir;
        private bool logLowLevel;

        public bool ConnectPci(short BoardNo) => Fail(NoPciBoard, "No PCI board " + BoardNo);

        public bool ConnectRs232c(short CommPortNo) => Fail(NoSerialPort, "No RS-232C port " + CommPortNo);

        // PortNo is a 16-bit Integer: a port above 32767 comes negative and is read as unsigned.
        public bool ConnectSocket(string IpAddress, short PortNo)
        {
            lock (linkLock)
            {
                try
                {
                    link = new TcpClient(IpAddress, (ushort)PortNo);
                }
                catch (SocketException)
                {
                    return Fail(NoSocket, "No socket at " + IpAddress + ":" + (ushort)PortNo);
                }
                reader = new StreamReader(link.GetStream());
                writer = new StreamWriter(link.GetStream()) { AutoFlush = true };
                return true;
            }
        }

        public bool SendCommand(string CommandString, ref string ReceivedData)
        {
            string reply = Exchange(CommandString, true);
            if (reply == null)
                return Fail(NoLink, "No link for command " + CommandString);
            lastCommand = CommandString;
            ReceivedData = reply;
            return true;
        }

        public bool GetCommand(ref string strCommand)
        {
            if (lastCommand != null)
                strCommand = lastCommand;
            return lastCommand != null;
        }

        public bool CloseController()
        {
            lock (linkLock)
            {
                StopPolling();
                if (link == null)
                    return false;
                link.Close();
                link = null;
                return true;
            }
        }

        // Polls until StopPolling, CloseController or the next StartPolling.
        public bool StartPolling(short BlockNo)
        {
            if (link == null)
                return Fail(NoLink, "No link to poll block " + BlockNo);
            int generation;
            lock (linkLock)
                generation = ++pollGeneration;
            ControllerStub.Run(() =>
            {
                for (string reply; ; Thread.Sleep(100))
                    lock (linkLock)
                    {
                        if (pollGeneration != generation || (reply = Exchange(BlockNo.ToString(), false)) == null)
                            return;
                        Raise(sink => sink.DataArrival(reply));
                    }
            });
            return true;
        }

        public void StopPolling()
        {
            lock (linkLock)
                pollGeneration++;
        }

        // One line out and one back, logged (poll traffic only with LowLevel); null with no link.
        private string Exchange(string request, bool command)
        {
            string reply;
            lock (linkLock)
            {
                if (link == null)
                    return null;
                writer.WriteLine(request);
                reply = reader.ReadLine();
            }
            string dir = logDir;
            if (dir != null && (command || logLowLevel))
            {
                DateTime now = DateTime.Now;
                string time = now.ToString("HH:mm:ss.fff ");
                File.AppendAllText(Path.Combine(dir, now.ToString("yyyyMMdd") + ".log"),
                    time + "> " + request + Environment.NewLine + time + "< " + reply + Environment.NewLine);
            }
            return reply;
        }

        // Deletes the log files older than StoredDate days, then logs into the file of the day.
        public bool StartLogging(string LogDir, short StoredDate, bool LowLevel)
        {
            if (string.IsNullOrEmpty(LogDir))
                return Fail(NoLogDir, "Empty LogDir");
            Directory.CreateDirectory(LogDir);
            foreach (string file in Directory.GetFiles(LogDir, "*.log"))
                if (File.GetLastWriteTime(file) < DateTime.Now.AddDays(-StoredDate))
                    File.Delete(file);
            logLowLevel = LowLevel;
            logDir = LogDir;
            return true;
        }

        public void StopLogging() => logDir = null;

        public void ShowAboutBox() => Console.WriteLine("AiPlug control stand-in: socket link only, no PCI board or RS-232C port.");

        private bool Fail(int number, string description)
        {
            Raise(sink => sink.ErrorRaised(number, description));
            return false;
        }

        private void Raise(Action<__AiPlug> call)
        {
            List<__AiPlug> advised;
            lock (sinks)
                advised = new List<__AiPlug>(sinks.Values);
            advised.ForEach(call);
        }

        // Handed out through the native wrapper of ole32.c, which Marshal.ReleaseComObject accepts.
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) =>
            ppCP = riid == typeof(__AiPlug).GUID ? (IConnectionPoint)Ole32.Wrap(this) : null;

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            lock (sinks)
                sinks.Add(pdwCookie = ++lastCookie, (__AiPlug)pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            lock (sinks)
                sinks.Remove(dwCookie);
        }

        /// <summary>
        /// These three IConnectionPoint members and EnumConnectionPoints throw
        /// NotSupportedException, which a COM caller receives as a failed HRESULT. The COM standard
        /// has GetConnectionInterface give the interface ID and GetConnectionPointContainer give
        /// the container.
        /// </summary>
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();

        public void GetConnectionInterface(out Guid pIID) => throw new NotSupportedException();

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => throw new NotSupportedException();

        public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();
    }
}
