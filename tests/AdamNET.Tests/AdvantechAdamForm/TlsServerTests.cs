/*
 * Starts a TlsServer on a background task and plays the module over a TLS client on ServicePort.
 * It checks that a set-password request and a check-password request each reach the module with
 * their data, and that the result byte the module sends back ends up in the CmdProcessContext.
 * Each context is queued with SetResponser before the module connects, and the server is stopped
 * in finally even when an assertion fails.
 */
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class TlsServerTests
    {
        // Plays the module: connects to the utility's TLS server, asks what to do, reads the
        // password packet and reports the given result code.
        private static string PlayModule(byte result)
        {
            using (var client = new TcpClient("127.0.0.1", TlsServer.ServicePort))
            using (var ssl = new SslStream(client.GetStream(), false, (a, b, c, d) => true))
            {
                ssl.AuthenticateAsClient("module");
                // The frames here are a command byte and two header bytes, followed by a payload.
                // The connect request has no payload, and the result below carries one byte after
                // 0, 1.
                ssl.Write(new byte[] { (byte)TlsCmd.CmdTlsConnect, 0, 0 });
                var buffer = new byte[64];
                // A single Read of up to 64 bytes is taken as the whole reply.
                int read = ssl.Read(buffer, 0, buffer.Length);
                ssl.Write(new byte[] { (byte)TlsCmd.CmdResult, 0, 1, result });
                // For example, a set-password reply gives "02:old\0new\0": the command byte in
                // hex, then the payload after the three header bytes.
                return buffer[0].ToString("X2") + ":" + Encoding.ASCII.GetString(buffer, 3, read - 3);
            }
        }

        [Fact]
        public void PasswordExchangeReachesTheModuleAndReportsItsResult()
        {
            var server = new TlsServer();
            Task.Factory.StartNew(server.ServiceThread);
            try
            {
                // Waits up to 100 × 50 ms, which is 5 s, for the server to start.
                for (int i = 0; i < 100 && !server.IsStarted; i++)
                    Thread.Sleep(50);
                Assert.True(server.IsStarted);

                var change = new CmdProcessContext(TlsCmdResponserType.CmdSetPasswordResponser);
                change.SetData(new object[] { "old", "new" });
                server.SetResponser(ref change);
                // The old and new passwords each arrive NUL-terminated, under command 02.
                Assert.Equal("02:old\0new\0", PlayModule((byte)TlsTransationResult.ProcessSuccess));
                // Waits up to 3 s for the server to record the module's result.
                Assert.True(change.WaitForFinish(3000));
                Assert.Equal((int)TlsTransationResult.ProcessSuccess, change.GetErrorCode());

                var check = new CmdProcessContext(TlsCmdResponserType.CmdCheckPasswordResponser);
                check.SetData(new object[] { "secret" });
                server.SetResponser(ref check);
                // The check-password request sends the single password under command 01.
                Assert.Equal("01:secret\0", PlayModule((byte)TlsTransationResult.PasswordNotMatch));
                Assert.True(check.WaitForFinish(3000));
                Assert.Equal((int)TlsTransationResult.PasswordNotMatch, check.GetErrorCode());
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
