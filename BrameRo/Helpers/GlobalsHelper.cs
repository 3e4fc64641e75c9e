/*
 * Builds every host-specific path from the current HostIdentifier, so it must run after that
 * identifier changes. For "abc" the remote file is "abc/abc.db" under the blob container URI, and
 * the local files are "abc.db" and "abc.json" in the save folder.
 */
using System.IO;

namespace BrameRo.Helpers
{
    public static class GlobalsHelper
    {
        /*
         * Method to set globals
         */
        public static void SetGlobals()
        {
            Globals.RemoteDBFilePath = Path.Combine(Globals.DefaultBlobContainerURI, Globals.CustomUserSettings.HostIdentifier + "/" + Globals.CustomUserSettings.HostIdentifier + ".db");
            Globals.DefaultSongDbName = Globals.CustomUserSettings.HostIdentifier + ".db";
            Globals.DefaultSongDbPath = Path.Combine(Globals.DefaultSaveDirectory, Globals.DefaultSongDbName);
            Globals.LocalDbJSONPath = Path.Combine(Globals.DefaultSaveDirectory, Globals.CustomUserSettings.HostIdentifier + ".json");
        }
    }
}
