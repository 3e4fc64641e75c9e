/*
 * Posts a singer's song request for the current show as JSON to a fixed request address through
 * the shared RestService client, and reports the outcome as a bool rather than throwing on network
 * failures.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BrameRo.Models;
using Newtonsoft.Json;

namespace BrameRo.Helpers
{
    public static class ShowRequestHelper
    {
        /// <summary>
        /// The song is read before any try block, so a null song throws instead of returning false.
        /// </summary>
        public static async Task<bool> SubmitShowRequest(OnlineSong song, string singerName)
        {
            // The show code comes from the saved user settings, and the timestamp uses the
            // device's local time.
            var content = new StringContent(JsonConvert.SerializeObject(new ShowRequestModel()
            {
                ShowCode = Globals.CustomUserSettings.HostIdentifier,
                UserName = singerName,
                Artist = song.Artist,
                Title = song.Title,
                TimeStamp = DateTime.Now
            }), Encoding.UTF8, "application/json");

            // Prepares the shared client before each post.
            RestService.Instance.SetupNewRequest();

            HttpResponseMessage response = null;
            try
            {
                response = await RestService.Instance.Client.PostAsync(Globals.SongShowRequestURI, content);

            }
            catch (Exception e)
            {
                Console.WriteLine($"Error with ShowRequest {e}");
                return false;
            }

            // Any non-2xx status returns false, just like a network exception.
            if (response != null && response.IsSuccessStatusCode)
            {
                return true;
            }

            return false;

        }
    }
}
