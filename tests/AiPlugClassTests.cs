/*
 * Drives AiPlugClass against the controller at Host.Port, which echoes each line, so every reply
 * equals the command sent. The tests cover the socket link, the refused PCI and RS-232C links,
 * logging, creation through the AiPlug interface, the about box and dispatch IDs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

namespace AiPlugControl.Tests
{
    public class AiPlugClassTests
    {
        /// <summary>
        /// Reading Host.Port runs Host's static constructor, which registers the control factory
        /// before this class creates its first AiPlugClass.
        /// </summary>
        private readonly short port = Host.Port;

        [Fact]
        public void SocketLinkSendsCommandsAndGivesTheLastOneBack()
        {
            AiPlugClass plug = new AiPlugClass();
            string reply = "", command = "";
            // There is no link before ConnectSocket, so SendCommand fails and reply keeps its old
            // value.
            Assert.False(plug.SendCommand("RD 1", ref reply));
            Assert.True(plug.ConnectSocket("127.0.0.1", port));
            Assert.True(plug.SendCommand("RD 1", ref reply));
            Assert.Equal("RD 1", reply);
            Assert.True(plug.SendCommand("WR 2 5", ref reply));
            Assert.Equal("WR 2 5", reply);
            // GetCommand gives back the last command that got a reply, here the second one.
            Assert.True(plug.GetCommand(ref command));
            Assert.Equal("WR 2 5", command);
            Assert.True(plug.CloseController());
            // The first close cleared the link, so the second close finds none and returns false.
            Assert.False(plug.CloseController());
        }

        [Fact]
        public void PciBoardAndSerialPortAreRefused()
        {
            AiPlugClass plug = new AiPlugClass();
            Assert.False(plug.ConnectPci(0));
            Assert.False(plug.ConnectRs232c(1));
        }

        [Fact]
        public void LoggingWritesEachCommandIntoLogDir()
        {
            string logDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            AiPlugClass plug = new AiPlugClass();
            // An empty directory name is refused before any directory is created.
            Assert.False(plug.StartLogging(""));
            Assert.True(plug.StartLogging(logDir));
            plug.ConnectSocket("127.0.0.1", port);
            plug.SendCommand("RD 1");
            plug.SendCommand("WR 2 5");
            plug.CloseController();
            // The log file's name carries the day, so every file in the fresh directory is read
            // rather than one fixed name.
            string log = string.Concat(Directory.GetFiles(logDir).Select(File.ReadAllText));
            Directory.Delete(logDir, true);
            Assert.Contains("> RD 1", log);
            Assert.Contains("> WR 2 5", log);
        }

        [Fact]
        public void CoClassInterfaceCreatesTheControl()
        {
            AiPlug plug = new AiPlug();
            Assert.True(plug.ConnectSocket("127.0.0.1", port));
            Assert.True(plug.CloseController());
        }

        [Fact]
        public void AboutBoxReachesTheControl()
        {
            TextWriter console = Console.Out;
            StringWriter shown = new StringWriter();
            // ShowAboutBox writes to the console, so swapping Console.Out captures its text, and
            // the old writer is put back at once.
            Console.SetOut(shown);
            new AiPlugClass().ShowAboutBox();
            Console.SetOut(console);
            Assert.StartsWith("AiPlug control", shown.ToString());
        }

        [Fact]
        public void EachDispIdOnTheClassEqualsTheOneOnTheInterface()
        {
            foreach (MethodInfo method in typeof(_AiPlug).GetMethods())
                Assert.Equal(method.GetCustomAttribute<DispIdAttribute>().Value, typeof(AiPlugClass).GetMethod(method.Name).GetCustomAttribute<DispIdAttribute>().Value);
        }
    }
}
