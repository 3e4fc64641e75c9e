/*
 * Reads and writes the small JSON records that hold a database's upload date. The remote record
 * sits beside the remote database and the local one beside the local database. The remote copy is
 * downloaded to a temporary file, and writing a new local record removes that file. The last
 * records read are kept in static fields.
 */
using System;
using System.IO;
using BrameRo.Models;
using Newtonsoft.Json;

namespace BrameRo.Helpers
{
    public class JSONHelper
    {
        public static DBInfo localDBInfo = new DBInfo();
        public static DBInfo remoteDBInfo = new DBInfo();

        public static DBInfo ReadRemoteJSON()
        {
            // The temporary file takes the local JSON's name with a ".temp" extension, so
            // "abc.json" becomes "abc.temp".
            string tempFilePath = Path.ChangeExtension(Globals.LocalDbJSONPath, ".temp");
            try
            {
                Uri dbJSONURI = new Uri(Path.ChangeExtension(Globals.RemoteDBFilePath, ".json"));
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    client.DownloadFile(dbJSONURI, tempFilePath);
                }
                remoteDBInfo = JsonConvert.DeserializeObject<DBInfo>(File.ReadAllText(tempFilePath));
            }
            catch (Exception err)
            {
                System.Console.WriteLine(string.Format("Trouble Downloading JSON file: {0}", err));
            }
            // On any download or parse failure the previously held remoteDBInfo is returned. On a
            // first call that is a new DBInfo whose UploadDate is DateTime.MinValue.
            return remoteDBInfo;
        }

        public static DBInfo ReadLocalJSON()
        {
            localDBInfo = JsonConvert.DeserializeObject<DBInfo>(File.ReadAllText(Globals.LocalDbJSONPath));
            return localDBInfo;
        }

        public static void WriteNewJSON(DateTime uploadDate)
        {
            string tempFilePath = Path.ChangeExtension(Globals.LocalDbJSONPath, ".temp");
            string json = JsonConvert.SerializeObject(new DBInfo() { HostIdentifier = Globals.CustomUserSettings.HostIdentifier, UploadDate = uploadDate });
            File.WriteAllText(Globals.LocalDbJSONPath, json);
            // Removes the temporary remote copy left by ReadRemoteJSON; File.Delete does nothing
            // when the file is absent.
            File.Delete(tempFilePath);
        }

        // Determines which file is newer: Return two options: local or remote
        public static string WhichIsNewerDB()
        {
            return ApiHelper.WhichIsNewerDB(Globals.CustomUserSettings.HostIdentifier);
        }
    }
}
