/*
 * Holds plain data for one song request: who asked, the show code, the song's artist and title,
 * and when it was made.
 */
using System;

namespace BrameRo.Models
{
    public class ShowRequestModel
    {
        public string UserName { get; set; }
        public string ShowCode { get; set; }
        public string Artist { get; set; }
        public string Title { get; set; }
        public DateTime TimeStamp { get; set; }

        public ShowRequestModel()
        {

        }
    }
}
