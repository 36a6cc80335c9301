/*
 * xUnit tests that run a SystemServer and a SystemClient over loopback TCP and check the command
 * round trip. The server callback gets each command string, and its bool result decides the reply
 * the client sees: "OK" for true, "ERR" for false. Each test uses its own port so that tests
 * running side by side don't collide. Callbacks fire on other threads, so results reach the test
 * thread through wait handles or blocking collections, each with a timeout.
 */
using System.Collections.Concurrent;
using System.Threading;
using Xunit;
using ZENNERIO;

namespace Gecko.Tests
{
    public class SocketTests
    {
        [Fact]
        public void ClientCommandReachesServerCallbackAndClientGetsReply()
        {
            string received = null;
            var replied = new ManualResetEventSlim();
            string reply = null;
            // Accepts only COMMAND_START, so the expected "OK" shows the newline was stripped
            // before the callback compared it.
            var server = new SystemServer(cmd => { received = cmd; return cmd == SystemCommand.COMMAND_START; });
            Assert.True(server.StartServer("127.0.0.1", 47311));
            // Empty status strings are ignored, so only a real reply sets the event.
            var client = new SystemClient(status => { if (status.Length > 0) { reply = status; replied.Set(); } });
            try
            {
                Assert.True(client.Connect("127.0.0.1", 47311));
                Assert.True(client.SendCommand(SystemCommand.COMMAND_START + "\n"));
                // The 5000 ms timeout makes a missing reply fail the test instead of hanging it.
                Assert.True(replied.Wait(5000));
                Assert.Equal(SystemCommand.COMMAND_START, received);
                Assert.Equal("OK", reply);
            }
            finally
            {
                // Closing in finally frees the port even when an assertion throws.
                client.Close();
                server.Close();
            }
        }

        [Fact]
        public void RefusedCommandIsAnsweredWithError()
        {
            var replied = new ManualResetEventSlim();
            string reply = null;
            var server = new SystemServer(cmd => false);
            Assert.True(server.StartServer("127.0.0.1", 47312));
            var client = new SystemClient(status => { if (status.Length > 0) { reply = status; replied.Set(); } });
            try
            {
                Assert.True(client.Connect("127.0.0.1", 47312));
                // This send has no trailing newline, yet the test still expects an "ERR" reply.
                client.SendCommand("CMD9");
                Assert.True(replied.Wait(5000));
                Assert.Equal("ERR", reply);
            }
            finally
            {
                client.Close();
                server.Close();
            }
        }

        [Fact]
        public void LongCommandArrivesWholeAndLaterCommandsOnTheSameConnectionAreAnswered()
        {
            var received = new BlockingCollection<string>();
            var replies = new BlockingCollection<string>();
            var server = new SystemServer(cmd => { received.Add(cmd); return true; });
            Assert.True(server.StartServer("127.0.0.1", 47313));
            var client = new SystemClient(status => { if (status.Length > 0) replies.Add(status); });
            try
            {
                Assert.True(client.Connect("127.0.0.1", 47313));
                string title = SystemCommand.COMMAND_FILENAME + " Conveyor_Line_Four_Morning_Shift_Inspection";
                Assert.True(client.SendCommand(title + "\n"));
                Assert.True(replies.TryTake(out _, 5000));
                Assert.True(client.SendCommand(SystemCommand.COMMAND_START + "\n"));
                Assert.True(replies.TryTake(out _, 5000));
                // Waiting for each reply before the next send fixes the order of the received
                // commands.
                Assert.Equal(new[] { title, SystemCommand.COMMAND_START }, received.ToArray());
                client.Close();
                // After Close a send must fail, and the finally block calls Close a second time.
                Assert.False(client.SendCommand(SystemCommand.COMMAND_STOP + "\n"));
            }
            finally
            {
                client.Close();
                server.Close();
            }
        }
    }
}
