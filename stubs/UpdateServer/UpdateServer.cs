// Stand-in for the maker's update and licence server, which cannot be had here. It listens on 127.0.0.1 only:
//   UpdateServer PORT VERSION
// GET /latest-version answers VERSION, GET /download/VERSION serves that version's download,
// and every licence request (GET /license...) is refused.
using System.Net;
using System.Text;

namespace UpdateServer
{
    public static class StandInServer
    {
        public static async Task Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out int port))
            {
                Console.WriteLine("usage: UpdateServer PORT VERSION");
                return;
            }
            using HttpListener listener = Start(port, args[1]);
            Console.WriteLine("Serving version " + args[1] + " on http://127.0.0.1:" + port + "/");
            await Task.Delay(Timeout.Infinite);
        }

        public static HttpListener Start(int port, string version)
        {
            HttpListener listener = new();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
                    {
                        return;
                    }
                    Answer(context, version);
                }
            });
            return listener;
        }

        static void Answer(HttpListenerContext context, string version)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            int status = 200;
            string text;
            if (path == "latest-version")
                text = version;
            else if (path == "download/" + version)
                text = "C# to C++ Converter " + version + " (download served by the stand-in update server)";
            else if (path == "license")
            {
                status = 403;
                text = "refused";
            }
            else
            {
                status = 404;
                text = "not found";
            }
            byte[] body = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
