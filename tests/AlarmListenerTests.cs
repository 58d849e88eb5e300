/*
 * Tests drive the server role's real-time alarm listener over HTTP, posting JSON bodies as the
 * face server does. Run finds a free loopback port, starts a ClsRTAlarmListner on it, and copies
 * every RTAlarmReceived payload into a BlockingCollection. It hands each test a poster that
 * uploads one body with WebClient, and Take waits for the next payload. Two other tests use the
 * whole plug-in, which the tests expect on port 9090: one holds that port to see the failure
 * logged, and one loads, unloads and loads again to see the port freed.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Server;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>The server role's real-time alarm listener, fed as the face server feeds it.</summary>
    public class AlarmListenerTests
    {
        [Fact]
        public void AlarmAndAlarmDeleteReachTheEventWithTheirFields()
        {
            Run((post, received) =>
            {
                // The unit goes out as the number 2 but is read back as the string "2", so the
                // alarm carries it as text.
                post("{\"guid\":\"7b9c0e36-0c5c-4d6a-9a57-3f1b8e2d4a10\",\"date\":\"2024/05/01 12:00:00\",\"unit\":2,\"fmPath\":\"/img/0001.jpg\"}");
                // A body with svid and matching_id instead of guid is expected as an RTAlarmDel,
                // passed through the same Alarm field of the event.
                post("{\"svid\":\"2\",\"matching_id\":\"123\"}");

                // The test expects the alarm first and the delete second, in the order they were
                // posted.
                var alarm = (ClsRTAlarmListner.RTAlarm)Take(received);
                Assert.Equal("7b9c0e36-0c5c-4d6a-9a57-3f1b8e2d4a10", alarm.guid);
                Assert.Equal("2024/05/01 12:00:00", alarm.date);
                Assert.Equal("2", alarm.unit);
                Assert.Equal("/img/0001.jpg", alarm.fmPath);
                var delete = (ClsRTAlarmListner.RTAlarmDel)Take(received);
                Assert.Equal("2", delete.svid);
                Assert.Equal("123", delete.matching_id);
            });
        }

        [Fact]
        public void MalformedMessageRaisesNoEventAndTheListenerGoesOn()
        {
            Run((post, received) =>
            {
                // A cut-off JSON body is expected to get 400 Bad Request, which WebClient throws
                // as a WebException carrying the response.
                var error = Assert.Throws<WebException>(() => post("{\"guid\":"));
                Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)error.Response).StatusCode);
                // A well-formed post after the failure shows the listener still serves.
                post("{\"svid\":\"1\",\"matching_id\":\"9\"}");

                Assert.Equal("9", ((ClsRTAlarmListner.RTAlarmDel)Take(received)).matching_id);
                // Nothing is left after that one message, so the malformed body raised no event.
                Assert.Empty(received);
            });
        }

        [Fact]
        public void PluginReportsATakenPortThroughItsLoggerInsteadOfThrowing()
        {
            // Loopback 9090 is held here so that the plug-in's Load cannot bind it.
            var blocker = new TcpListener(IPAddress.Loopback, 9090);
            try
            {
                // When something else already holds 9090 the port is taken all the same.
                try { blocker.Start(); } catch (SocketException) { }

                var plugin = new FaceMatchingPlugin();
                plugin.Load();

                // Single requires exactly one "CustomEvents" entry, and it must carry the
                // exception, because Load is expected to log rather than throw.
                var entry = plugin.Logger.Entries.Single(e => e.Message == "CustomEvents");
                Assert.NotNull(entry.Exception);
            }
            finally
            {
                blocker.Stop();
            }
        }

        [Fact]
        public void UnloadedPluginFreesItsPortSoTheRoleLoadsAgain()
        {
            // If Unload did not free 9090, the second Load would log a "CustomEvents" entry.
            var first = new FaceMatchingPlugin();
            first.Load();
            first.Unload();

            var second = new FaceMatchingPlugin();
            second.Load();
            try
            {
                Assert.DoesNotContain(second.Logger.Entries, e => e.Message == "CustomEvents");
                // UploadString throws on a refused connection or an error status, so this post
                // proves the second plug-in really listens.
                new WebClient().UploadString("http://127.0.0.1:9090/", "{\"svid\":\"1\",\"matching_id\":\"9\"}");
            }
            finally
            {
                second.Unload();
            }
        }

        /// <summary>Runs a listener on a free port of 127.0.0.1 and hands the test a poster and the received messages.</summary>
        private static void Run(Action<Action<string>, BlockingCollection<object>> test)
        {
            // Port 0 lets the system pick a free port; the probe is stopped at once so the
            // listener can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var received = new BlockingCollection<object>();
            var listener = new ClsRTAlarmListner { PortNum = port, HostName = "127.0.0.1" };
            // The handler runs on the listener's side, and the test thread picks each payload up
            // with Take.
            listener.RTAlarmReceived += (sender, e) => received.Add(e.Alarm);
            listener.Start();
            try
            {
                test(body => new WebClient().UploadString("http://127.0.0.1:" + port + "/", body), received);
            }
            finally
            {
                // Stop runs even when an assertion fails, so the port is released.
                listener.Stop();
            }
        }

        private static object Take(BlockingCollection<object> received)
        {
            object message;
            // TryTake gives up after five seconds, so a missing message fails the test instead of
            // hanging it.
            Assert.True(received.TryTake(out message, TimeSpan.FromSeconds(5)), "no message received");
            return message;
        }
    }
}
