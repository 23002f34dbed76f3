// Stand-in for the site's diagnostics upload endpoint (<site>/RapidPad/Diagnostics), which the
// setup program's error view posts its log package to. It listens on this machine only, saves
// each posted package into a folder and prints one line per upload.
//   mono DiagnosticsReceiver.exe [prefix, default http://localhost:8765/] [folder, default diagnostics]
using System;
using System.IO;
using System.Net;

namespace DiagnosticsReceiver
{
    public static class Program
    {
        public const string UploadPath = "/RapidPad/Diagnostics";

        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://localhost:8765/";
            var folder = Path.GetFullPath(args.Length > 1 ? args[1] : "diagnostics");
            Directory.CreateDirectory(folder);

            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Listening on " + prefix + ", saving to " + folder);

            for (var count = 1; ; )
            {
                var context = listener.GetContext();
                if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != UploadPath)
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    continue;
                }

                var file = Path.Combine(folder, string.Format("diagnostics-{0}.zip", count++));
                using (var target = File.Create(file))
                    context.Request.InputStream.CopyTo(target);

                Console.WriteLine("Received {0} bytes ({1}) into {2}", new FileInfo(file).Length, context.Request.ContentType, file);
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }
    }
}
