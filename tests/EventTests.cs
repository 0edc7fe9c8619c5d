/*
 * Checks the control's events through the provider that ComEvents.Of builds on plug, so each
 * handler added reaches the control's connection point as a sink. xUnit builds a new instance for
 * each test, so plug, events and errors start fresh every time.
 */
using System.Collections.Concurrent;
using System.Threading;
using AiPlugControl.Stubs;
using Xunit;

namespace AiPlugControl.Tests
{
    public class EventTests
    {
        private readonly short port = Host.Port;
        private readonly AiPlugClass plug = new AiPlugClass();
        private readonly __AiPlug_Event events;
        private int errors;

        public EventTests() => events = ComEvents.Of<__AiPlug_Event>(plug);

        [Fact]
        public void PollingRaisesDataArrivalWithEachReplyUntilStopped()
        {
            BlockingCollection<string> replies = new BlockingCollection<string>();
            events.DataArrival += replies.Add;
            events.ErrorRaised += (number, description) => errors++;
            plug.ConnectSocket("127.0.0.1", port);
            Assert.True(plug.StartPolling(3));
            // Waits up to 5000 ms for the first poll; the controller echoes the block number, so
            // the reply is "3".
            Assert.True(replies.TryTake(out string reply, 5000));
            Assert.Equal("3", reply);
            plug.StopPolling();
            // StopPolling returns only after the loop has released linkLock, so nothing newer than
            // what is queued can arrive. Draining the queue and then waiting three poll periods
            // shows that no further DataArrival comes.
            while (replies.TryTake(out reply)) { }
            Thread.Sleep(300);
            Assert.Empty(replies);
            Assert.Equal(0, errors);
            plug.CloseController();
        }

        [Fact]
        public void FailedConnectRaisesErrorRaisedWithItsNumberAndDescription()
        {
            int data = 0, number = 0;
            string description = null;
            events.DataArrival += reply => data++;
            events.ErrorRaised += (n, d) => { number = n; description = d; };
            Assert.False(plug.ConnectPci(2));
            Assert.Equal(AiPlugStub.NoPciBoard, number);
            Assert.Equal("No PCI board 2", description);
            Assert.Equal(0, data);
        }

        [Fact]
        public void EachHandlerAddedHasItsOwnSinkAndTheLastRemovalReleasesThePoint()
        {
            __AiPlug_ErrorRaisedEventHandler counted = (number, description) => errors++;
            // Removing a handler never added, or a new lambda as at 461, changes nothing. Each of
            // the two adds counts once per ConnectPci, giving 2, then 3 after one removal, still 3
            // after the second, and 4 after one more add.
            events.ErrorRaised -= counted;
            events.ErrorRaised += counted;
            events.ErrorRaised += counted;
            events.ErrorRaised -= (number, description) => errors += 100;
            plug.ConnectPci(0);
            Assert.Equal(2, errors);
            events.ErrorRaised -= counted;
            plug.ConnectPci(0);
            Assert.Equal(3, errors);
            events.ErrorRaised -= counted;
            plug.ConnectPci(0);
            Assert.Equal(3, errors);
            events.ErrorRaised += counted;
            plug.ConnectPci(0);
            Assert.Equal(4, errors);
            ((System.IDisposable)events).Dispose();
            plug.ConnectPci(0);
            Assert.Equal(4, errors);
        }
    }
}
