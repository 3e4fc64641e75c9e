using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BrameRo.Models;
using Xamarin.Essentials;

namespace BrameRo.Helpers
{
    public class ApiHelper
    {
        /*
         * Method to Download a Show's Database
         */
        public static async Task<bool> DownloadShowAsync(string hostIdentifier)
        {
            // All spaces are removed and the code is lower-cased, so "My Show" and "myshow" are
            // the same host.
            hostIdentifier = hostIdentifier.ToLower().Replace(" ", "").Trim();
            if (!ShowCodeHelper.CheckValidTextShowCode(hostIdentifier))
            {
                return false;
            }
            // The save folder must exist before the settings file is written into it.
            if (!Directory.Exists(Globals.DefaultSaveDirectory))
            {
                Directory.CreateDirectory(Globals.DefaultSaveDirectory);
            }
            // The settings file is rewritten only when the host changes.
            if (Globals.CustomUserSettings.HostIdentifier != hostIdentifier)
            {
                Globals.CustomUserSettings.HostIdentifier = hostIdentifier;
                Globals.CustomUserSettings.SaveCustomUserSettings();
            }
            // Must run after HostIdentifier is set, because every path it builds comes from it.
            GlobalsHelper.SetGlobals();
            bool localFileExists = CheckLocalFileExists();
            // Only full internet access counts as online; limited or captive portal access is
            // treated as offline.
            bool isOnline = Connectivity.NetworkAccess == NetworkAccess.Internet;
            bool startWithLocalFile = false;
            bool remoteFileExist = false;
            string whichDBIsNewer = "remote";
            try
            {
                if (isOnline)
                {
                    remoteFileExist = CheckRemoteFileExist(Globals.RemoteDBFilePath);
                }

                // Offline with no local file leaves startWithLocalFile false and whichDBIsNewer
                // "remote", which then fails because remoteFileExist is false.
                if (localFileExists && isOnline == false)
                {
                    startWithLocalFile = true;
                }

                if (remoteFileExist)
                {
                    // Fetches the remote JSON and may rewrite the local JSON, before the database
                    // itself is downloaded.
                    whichDBIsNewer = WhichIsNewerDB(hostIdentifier);
                }

                // && binds tighter than ||, so this is startWithLocalFile || (isOnline &&
                // whichDBIsNewer == "local").
                if (startWithLocalFile || isOnline && whichDBIsNewer == "local")
                {   // Deserialize songs from the local database
                    Globals.SongList = ProtobufHelpers.ReadSerializedFile<List<OnlineSong>>(Globals.DefaultSongDbPath);
                    // A corrupt or unreadable local database gives a null song list.
                    return Globals.SongList != null;
                }
                else if (whichDBIsNewer == "remote")
                {
                    if (remoteFileExist)
                    {
                        // A failed download also drops the local JSON, which already holds the
                        // remote date, so the next try downloads again.
                        if (await DownloadDBAsync(hostIdentifier))
                        {
                            return true;
                        }
                        File.Delete(Globals.LocalDbJSONPath);
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /*
         * Method to Download a Database from the remote host
         */
        public static async Task<bool> DownloadDBAsync(string hostIdentifier)
        {

            // Only lower-cased here, unlike DownloadShowAsync; the URL used comes from
            // RemoteDBFilePath, not from this argument.
            hostIdentifier = hostIdentifier.ToLower();
            Globals.CustomUserSettings.HostIdentifier = hostIdentifier;
            try
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    await client.DownloadFileTaskAsync(Globals.RemoteDBFilePath, Globals.DefaultSongDbPath);
                }
                Globals.SongList = ProtobufHelpers.ReadSerializedFile<List<OnlineSong>>(Globals.DefaultSongDbPath);
                return Globals.SongList != null;
            }
            catch
            {
                return false;
            }
        }

        /*
         * Method to check if the remote host file exists
         */
        public static bool CheckRemoteFileExist(string remoteHostFile)
        {
            var request = System.Net.WebRequest.Create(remoteHostFile);
            request.Method = "GET";
            // A non-success HTTP status comes back as a response instead of an exception, so 404
            // gives false here.
            using (var response = OnlineChecks.GetResponseNoException(request as System.Net.HttpWebRequest))
            {
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /*
         * Method to check if the Host file exists on the device
         */
        public static bool CheckLocalFileExists()
        {
            if (File.Exists(Globals.DefaultSongDbPath))
            {
                return true;
            }
            return false;
        }

        /*
         * Method to Check and see which file is newer
         */
        public static string WhichIsNewerDB(string HostIdentifier)
        {
            DateTime remoteUploadDate = JSONHelper.ReadRemoteJSON().UploadDate;
            // With no local JSON or no local database the remote date is saved first, and the
            // remote database is then treated as newer.
            if (!File.Exists(Globals.LocalDbJSONPath) || !CheckLocalFileExists())
            {
                JSONHelper.WriteNewJSON(remoteUploadDate);
                return "remote";
            }
            else
            {
                DateTime localUploadDate = JSONHelper.ReadLocalJSON().UploadDate;
                // An equal date counts as local, so an unchanged upload does not download again.
                if (localUploadDate >= remoteUploadDate)
                {
                    return "local";
                }
                else
                {
                    // The local JSON gets the new date before the database is downloaded.
                    JSONHelper.WriteNewJSON(remoteUploadDate);
                    return "remote";
                }
            }
        }
    }
}
