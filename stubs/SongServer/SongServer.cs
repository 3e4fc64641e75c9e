// Stand-in for the karaoke host's side: serves the hosts' song lists and their upload dates over
// HTTP on 127.0.0.1, publishes a song list from a plain text file, and takes song requests.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BrameRo.Helpers;
using BrameRo.Models;
using Newtonsoft.Json;

namespace SongServer
{
    public class SongServer
    {
        readonly string folder;
        readonly HttpListener listener = new HttpListener();

        public SongServer(string folder, int port)
        {
            this.folder = folder;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        static int Main(string[] args)
        {
            if (args.Length == 3 && args[0] == "serve")
            {
                var server = new SongServer(args[1], int.Parse(args[2]));
                server.Start();
                Console.WriteLine($"serving {args[1]} on http://127.0.0.1:{args[2]}/");
                Task.Delay(-1).Wait();
            }
            else if (args.Length == 4 && args[0] == "publish")
            {
                int count = Publish(args[1], args[2], args[3]);
                Console.WriteLine($"published {count} songs for {args[2].ToLower()}");
            }
            else
            {
                Console.WriteLine("usage: serve FOLDER PORT | publish FOLDER CODE LIST (one \"Artist|Title\" a line)");
                return 1;
            }
            return 0;
        }

        // Writes <code>/<code>.db from a list of "Artist|Title" lines, and <code>/<code>.json with
        // the upload date now.
        public static int Publish(string folder, string code, string listFile)
        {
            code = code.ToLower();
            var songs = File.ReadAllLines(listFile)
                .Select(line => line.Split('|'))
                .Where(parts => parts.Length == 2)
                .Select((parts, index) => new OnlineSong((index + 1).ToString(), parts[0].Trim(), parts[1].Trim()))
                .ToList();
            string showFolder = Directory.CreateDirectory(Path.Combine(folder, code)).FullName;
            ProtobufHelpers.WriteSerializedFile(songs, Path.Combine(showFolder, code + ".db"));
            File.WriteAllText(Path.Combine(showFolder, code + ".json"), JsonConvert.SerializeObject(new DBInfo { HostIdentifier = code, UploadDate = DateTime.Now }));
            return songs.Count;
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception) when (!listener.IsListening)
                    {
                        return;
                    }
                    Answer(context.Request, context.Response);
                }
            });
        }

        public void Stop()
        {
            listener.Close();
        }

        void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            string file = path.StartsWith("/hostdbs/") ? Path.Combine(folder, path.Substring("/hostdbs/".Length)) : null;
            if (request.HttpMethod == "POST" && path == "/api/ShowCustomer/PostSongRequest")
            {
                ShowRequestModel songRequest = null;
                try
                {
                    songRequest = JsonConvert.DeserializeObject<ShowRequestModel>(new StreamReader(request.InputStream).ReadToEnd());
                }
                catch (JsonException)
                {
                }
                if (songRequest?.ShowCode != null && songRequest.UserName != null)
                {
                    Console.WriteLine($"song request: show {songRequest.ShowCode}, singer {songRequest.UserName}: {songRequest.Artist} - {songRequest.Title} ({songRequest.TimeStamp})");
                    response.StatusCode = 200;
                }
                else
                {
                    response.StatusCode = 400;
                }
            }
            else if (request.HttpMethod == "GET" && File.Exists(file))
            {
                byte[] content = File.ReadAllBytes(file);
                response.ContentLength64 = content.Length;
                response.OutputStream.Write(content, 0, content.Length);
            }
            else
            {
                response.StatusCode = 404;
            }
            response.Close();
        }
    }
}
