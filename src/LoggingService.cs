/*
 * Posts a SystemInfo as a UTF-8 JSON body to Url through the HttpClient shared with
 * ServerOnlineAPI; a non-success status fails the returned task with HttpRequestException.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Dranonix
{
    public class LoggingService
    {
        public string Url { get; set; } = "https://portal.example/api/systeminfo";

        public async Task LogSystemInfoAsync(SystemInfo systemInfo)
        {
            var content = new StringContent(JsonConvert.SerializeObject(systemInfo), Encoding.UTF8, "application/json");
            using (HttpResponseMessage response = await ServerOnlineAPI.Client.PostAsync(Url, content))
            {
                response.EnsureSuccessStatusCode();
            }
        }
    }
}
