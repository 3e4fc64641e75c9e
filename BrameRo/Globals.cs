using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Essentials;
using BrameRo.Models;

namespace BrameRo
{
    public static class Globals
    {
        //server info
        public static string BaseServerURI = Environment.GetEnvironmentVariable("BRAMERO_SERVER_URI") ?? "https://karaoke-server.example:443/";

        //Song Lists
        public static List<OnlineSong> SongList = new List<OnlineSong>();
        public static CustomUserSettings CustomUserSettings = new CustomUserSettings();

        //API URI paths
        public static string SongShowRequestURI = "api/ShowCustomer/PostSongRequest";
        /// <summary>
        /// Hosted databases are fetched from this storage container address.
        /// </summary>
        public static string DefaultBlobContainerURI = Environment.GetEnvironmentVariable("BRAMERO_BLOB_URI") ?? "https://songstorage.example/hostdbs/";

        //file names
        public static string RemoteDBFilePath = "";
        /// <summary>
        /// Settings are stored under a "evnenia" folder in the user's documents directory, which is
        /// created when it is missing, so the folder never falls back to the working directory.
        /// </summary>
        public static string DefaultSaveDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create), "evnenia");
        public static string DefaultSongDbName = "";
        public static string DefaultSongDbPath = "";
        public static string LocalDbJSONPath = "";

        public static string DefaultCustomerUserSettingsDbName = "settings.db";
        /// <summary>
        /// Field initializers run in text order, so DefaultSaveDirectory and the file name must
        /// stay declared above this line or it combines null values.
        /// </summary>
        public static string DefaultCustomerUserSettingsDbPath = Path.Combine(DefaultSaveDirectory, DefaultCustomerUserSettingsDbName);
    }
}
