/*
 * Runs ServerOnlineAPI and LoggingService against a local HttpListener that answers one request
 * per AnswerAsync call with a chosen status and body. Each test starts the client call first, then
 * lets the listener take and answer the request, then awaits the client task, so the listener can
 * inspect what was sent and the client sees the reply. The tests cover parsing launcher data, the
 * posted system info JSON, and an HTTP 500 failing both calls.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Dranonix;
using Newtonsoft.Json.Linq;
using Xunit;

public class PortalTests
{
    [Fact]
    public async Task GetLauncherInfoAsyncReadsVersionsAndServersFromThePortal()
    {
        using (var portal = new PortalListener())
        {
            // Not awaited here: the request stays pending until AnswerAsync replies, so awaiting
            // it first would never finish.
            Task<LauncherInfo> call = new ServerOnlineAPI { Url = portal.Url }.GetLauncherInfoAsync();
            await portal.AnswerAsync(200, "{\"Version\":\"1.0.1\",\"VersionGame\":\"2.3\",\"Servers\":["
                + "{\"Id\":\"1\",\"OnlinePlayers\":12,\"MaxPlayers\":500},{\"Id\":\"2\",\"OnlinePlayers\":7,\"MaxPlayers\":300}]}");
            LauncherInfo info = await call;

            Assert.Equal("1.0.1", info.Version);
            Assert.Equal("2.3", info.VersionGame);
            Assert.Equal(2, info.Servers.Count);
            // Comparing tuples checks a server's id, online players and maximum players in one
            // assertion.
            Assert.Equal(("1", 12, 500), (info.Servers[0].Id, info.Servers[0].OnlinePlayers, info.Servers[0].MaxPlayers));
            Assert.Equal(("2", 7, 300), (info.Servers[1].Id, info.Servers[1].OnlinePlayers, info.Servers[1].MaxPlayers));
        }
    }

    [Fact]
    public async Task LogSystemInfoAsyncPostsTheMachineNameAndOs()
    {
        using (var portal = new PortalListener())
        {
            SystemInfo systemInfo = SystemInfo.GetSystemInfo();
            // An empty 200 reply is enough, since LogSystemInfoAsync only checks the status.
            Task call = new LoggingService { Url = portal.Url }.LogSystemInfoAsync(systemInfo);
            (string method, string body) = await portal.AnswerAsync(200, "");
            await call;

            Assert.Equal("POST", method);
            JObject sent = JObject.Parse(body);
            Assert.Equal(Environment.MachineName, (string)sent["MachineName"]);
            Assert.Equal(Environment.OSVersion.ToString(), (string)sent["OSVersion"]);
        }
    }

    [Fact]
    public async Task AServerErrorThrowsFromBothCalls()
    {
        using (var portal = new PortalListener())
        {
            Task<LauncherInfo> infoCall = new ServerOnlineAPI { Url = portal.Url }.GetLauncherInfoAsync();
            await portal.AnswerAsync(500, "");
            // The 500 status makes EnsureSuccessStatusCode throw HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => infoCall);

            Task logCall = new LoggingService { Url = portal.Url }.LogSystemInfoAsync(SystemInfo.GetSystemInfo());
            await portal.AnswerAsync(500, "");
            await Assert.ThrowsAsync<HttpRequestException>(() => logCall);
        }
    }

    private sealed class PortalListener : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public PortalListener()
        {
            // Port 0 lets the OS choose a free loopback port; the probe is stopped so HttpListener
            // can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
        }

        public string Url { get; }

        /// <summary>
        /// Waits for exactly one request, reads its whole body, then sends the status and body and
        /// closes the response so the client's call completes.
        /// </summary>
        public async Task<(string method, string body)> AnswerAsync(int status, string body)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            string received = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
            byte[] answer = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            await context.Response.OutputStream.WriteAsync(answer, 0, answer.Length);
            context.Response.Close();
            return (context.Request.HttpMethod, received);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
