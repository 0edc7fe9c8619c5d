using System;
using System.IO;
using System.Linq;
using System.Threading;
using AiPlugControl;
using AiPlugControl.Stubs;

// Uses the library as its callers do, after the host's part: a controller stand-in to talk to, and
// the control stand-in as what COM creates. Arguments: [log folder] [command ...].
class Program
{
    static void Main(string[] args)
    {
        ControllerStub controller = new ControllerStub();
        Ole32.RegisterControl();

        AiPlugClass plug = new AiPlugClass();
        __AiPlug_Event events = ComEvents.Of<__AiPlug_Event>(plug);
        events.DataArrival += data => Console.WriteLine("DataArrival: " + data);
        events.ErrorRaised += (number, description) => Console.WriteLine("ErrorRaised: " + number + " " + description);

        string logDir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "AiPlugExample");
        plug.StartLogging(logDir);
        // The unchecked cast wraps ports above 32767 to negative values, so port 50000 becomes
        // -15536.
        plug.ConnectSocket("127.0.0.1", unchecked((short)controller.Port));
        foreach (string command in args.Length > 1 ? args.Skip(1) : new[] { "RD 1", "WR 2 5" })
        {
            string reply = "";
            plug.SendCommand(command, ref reply);
            Console.WriteLine(command + " -> " + reply);
        }
        string last = "";
        plug.GetCommand(ref last);
        Console.WriteLine("Last command: " + last);

        plug.StartPolling(3);
        // Polling runs for half a second before it is stopped.
        Thread.Sleep(500);
        plug.StopPolling();
        plug.ConnectPci(0);
        plug.ShowAboutBox();
        plug.StopLogging();
        plug.CloseController();
        Console.WriteLine("Log: " + Directory.GetFiles(logDir, "*.log").Max());
    }
}
