/*
 * Lists the search modes, with fixed numeric values from 0 to 5.
 */
namespace BrameRo.Models
{
    public enum SearchBy
    {
        All = 0,
        Artist = 1,
        Title = 2,
        Both = 3,
        Duets = 4,
        Favorites = 5
    }
}
