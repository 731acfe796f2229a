/*
 * Fetches launcher data with a GET to Url, throwing HttpRequestException on a non-success status
 * and otherwise deserializing the JSON body into LauncherInfo.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Dranonix
{
    public class ServerOnlineAPI
    {
        /// <summary>
        /// One HttpClient for the process, also used by LoggingService.
        /// </summary>
        internal static readonly HttpClient Client = new HttpClient();

        public string Url { get; set; } = "https://portal.example/api/launcher";

        public async Task<LauncherInfo> GetLauncherInfoAsync()
        {
            using (HttpResponseMessage response = await Client.GetAsync(Url))
            {
                response.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<LauncherInfo>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
