/*
 * Filters the shared song catalogue into an ordered result list, and builds a web search link for
 * a song's lyrics. SearchDB records the requested term and mode in static fields and rebuilds
 * SearchList from Globals.SongList or from the user's favorites. It orders the results by artist,
 * then title. The method returns nothing, so callers read SearchList, CurrentSearchTerm and
 * CurrentSearchBy after the call. GetGoogleLyricsLink stands apart and reads only the song it is
 * given.
 */
using BrameRo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;


namespace BrameRo
{
    public class Search
    {

        /// <summary>
        /// Replaced by a new list on each completed search, and cleared at the start of every call.
        /// </summary>
        public static List<OnlineSong> SearchList = new List<OnlineSong>();
        /// <summary>
        /// Holds the upper-cased form of the last term, not the caller's original text.
        /// </summary>
        public static string CurrentSearchTerm = "";
        public static SearchBy CurrentSearchBy = SearchBy.Both;

        public static void SearchDB(string searchTerm, SearchBy searchBy)
        {
            try
            {
                // Clearing and recording the mode and term come before any lookup that can throw,
                // so a failed search still leaves an empty list and the last request's settings.
                Search.SearchList.Clear();
                CurrentSearchBy = searchBy;
                searchTerm = searchTerm.ToUpper();
                CurrentSearchTerm = searchTerm;
                // Splits on spaces and drops empty pieces, so "abba  dancing" becomes ["ABBA",
                // "DANCING"]. A blank term gives no words, and the searchTerms[0] lookup then
                // throws as soon as a song is tested; the catch below logs it.
                String[] searchTerms = searchTerm.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (searchBy == SearchBy.Artist)
                {
                    // The first word narrows the full catalogue. The artist is upper-cased before
                    // comparing, so matching ignores case.
                    List<OnlineSong> matchingSongs = Globals.SongList.FindAll(s => s.Artist.ToUpper().Contains(searchTerms[0]));
                    if (searchTerms.Length > 1)
                    {
                        // cnt skips the first word, which is already applied. Each later word
                        // narrows the list again, so every word must appear, in any order; for
                        // "GEES BEE" an artist must contain both "GEES" and "BEE".
                        int cnt = 1;
                        foreach (string sTerm in searchTerms)
                        {
                            if (cnt > 1)
                            {
                                matchingSongs = matchingSongs.FindAll(s => s.Artist.ToUpper().Contains(sTerm));
                            }
                            cnt++;
                        }
                    }

                    // Sort songs by Artist and Title, then sort grouped results back into a flat list via LINQ
                    Search.SearchList = matchingSongs.OrderBy(t => t.Artist).ThenBy(t => t.Title).GroupBy(t => t.Artist).SelectMany(s => s).ToList();
                }
                else if (searchBy == SearchBy.Title)
                {
                    List<OnlineSong> matchingSongs = Globals.SongList.FindAll(s => s.Title.ToUpper().Contains(searchTerms[0].ToUpper()));

                    if (searchTerms.Length > 1) {
                        int cnt = 1;
                        foreach (string sTerm in searchTerms)
                        {
                            if (cnt > 1)
                            {
                                matchingSongs = matchingSongs.FindAll(s => s.Title.ToUpper().Contains(sTerm));
                            }
                            cnt++;
                        }
                    }

                    // Sort songs by Artist and Title, then sort grouped results back into a flat list via LINQ
                    Search.SearchList = matchingSongs.OrderBy(t => t.Artist).ThenBy(t => t.Title).GroupBy(t => t.Artist).SelectMany(s => s).ToList(); ;
                }
                else if (searchBy == SearchBy.All)
                {
                    // Sort songs by Artist and Title, then sort grouped results back into a flat list via LINQ
                    Search.SearchList = Globals.SongList.OrderBy(t => t.Artist).ThenBy(t => t.Title).GroupBy(t => t.Artist).SelectMany(s => s).ToList();
                }
                else if (searchBy == SearchBy.Duets)
                {
                    // Ignores the search term and keeps artists containing "&" or a lower-case "
                    // and ". This check is case-sensitive, so " AND " is not matched.
                    Search.SearchList = Globals.SongList.FindAll(d => d.Artist.Contains("&") || d.Artist.Contains(" and ")).OrderBy(t => t.Artist).ThenBy(t => t.Title).GroupBy(t => t.Artist).SelectMany(s => s).ToList();
                }
                else if (searchBy == SearchBy.Favorites)
                {
                    List<OnlineSong> songList = new List<OnlineSong>();
                    foreach (Favorite fav in Globals.CustomUserSettings.Favorites)
                    {
						// Favorites carry only an artist and a title, so each becomes a new
						// OnlineSong with DiscID "FAV". This branch reads neither the catalogue
						// nor the search term.
						songList.Add(new OnlineSong { DiscID = "FAV", Artist = fav.Artist, Title = fav.Title });
					}

					// Sort songs by Artist and Title, then sort grouped results back into a flat list via LINQ
					Search.SearchList = songList.OrderBy(t => t.Artist).ThenBy(t => t.Title).GroupBy(t => t.Artist).SelectMany(s => s).ToList();
                }
                else
                {
                    // This is the default branch, used for Both. Here a word may match in either
                    // the artist or the title.
                    List<OnlineSong> matchingSongs = Globals.SongList.FindAll(s => s.Artist.ToUpper().Contains(searchTerms[0]) || s.Title.ToUpper().Contains(searchTerms[0]));

                    if (searchTerms.Length > 1)
                    {
                        int cnt = 1;
                        foreach (string sTerm in searchTerms)
                        {
                            if (cnt > 1)
                            {
                                matchingSongs = matchingSongs.FindAll(s => s.Artist.ToUpper().Contains(sTerm) || s.Title.ToUpper().Contains(sTerm));
                            }
                            cnt++;
                        }
                    }

                    // Sort songs by Artist and Title, then sort grouped results back into a flat list via LINQ
                    Search.SearchList = matchingSongs.OrderBy(t => t.Artist).ThenBy(t => t.Title).GroupBy(t => t.Artist).SelectMany(s => s).ToList();
                }
                // An empty result is only logged, and SearchList stays an empty list.
                if (Search.SearchList.Count < 1)
                {
                    Console.WriteLine("Search Found No Matches");
                }
            }
            catch (Exception e) { Console.WriteLine("Error:SearchDB: " + searchTerm + ", " + searchBy.ToString() + "\r\n" + e?.ToString()); }
        }



        public static string GetGoogleLyricsLink(OnlineSong song)
        {
            string googleURL = "https://www.google.com/search?q=";
            String rawSearchText = "lyrics " + song.Artist + " " + song.Title;
            string searchTerm = "";
            // Keeps only letters, digits and whitespace, so "AC/DC" with "Back in Black" gives
            // "lyrics ACDC Back in Black".
            foreach (char c in rawSearchText)
            {
                if (Char.IsLetterOrDigit(c) || Char.IsWhiteSpace(c))
                {
                    searchTerm = searchTerm + c;
                }
            }
            searchTerm = searchTerm.Replace(" ", "+");
            // The whole prepared string is passed through HttpUtility.UrlEncode and appended to
            // the fixed search address.
            return googleURL + HttpUtility.UrlEncode(searchTerm);

        }

    }
}
