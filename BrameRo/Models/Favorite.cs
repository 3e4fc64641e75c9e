/*
 * Keeps the user's favorite songs as artist and title pairs inside the settings object, and saves
 * the whole settings file after each change. Matching ignores case because it compares the
 * upper-cased artist and title.
 */
using System;

using ProtoBuf;

namespace BrameRo.Models
{
    [ProtoContract]

    [Serializable]
    public class Favorite
    {
        public Favorite()
        {
        }

        [ProtoMember(4)]
        public string Artist { get; set; }

        [ProtoMember(5)]
        public string Title { get; set; }


        /// <summary>
        /// Copies only Artist and Title from the song; DiscID is not kept.
        /// </summary>
        public static void AddFavorite(OnlineSong song)
        {
            Globals.CustomUserSettings.Favorites.Add(new Favorite
            {
                Artist = song.Artist,
                Title = song.Title
            });
            SaveFavorites();

        }

        public static bool RemoveFavorite(OnlineSong song)
        {
            // Finds the first entry whose artist and title match without regard to case, so "The
            // Band"/"Song" matches a stored "the band"/"SONG".
            int index = Globals.CustomUserSettings.Favorites.FindIndex(f =>
            {
                return f.Artist.ToUpper() == song.Artist.ToUpper() && f.Title.ToUpper() == song.Title.ToUpper();
            });

            Globals.CustomUserSettings.Favorites.RemoveAt(index);

            SaveFavorites();

            return true;
        }

        /// <summary>
        /// Settings are written as a whole, so this also saves ShowRequestName and HostIdentifier.
        /// </summary>
        public static void SaveFavorites()
        {
            Globals.CustomUserSettings.SaveCustomUserSettings();
        }

        public static void ClearFavorites()
        {
            Globals.CustomUserSettings.Favorites.Clear();
            SaveFavorites();
        }

        public static bool IsFavorite(OnlineSong song)
        {
            int index = Globals.CustomUserSettings.Favorites.FindIndex(f =>
            {
                return f.Artist.ToUpper() == song.Artist.ToUpper() && f.Title.ToUpper() == song.Title.ToUpper();
            });

            // FindIndex returns -1 when no entry matches.
            if (index >= 0)
            {
                return true;
            }
            return false;
        }
    }
}
