// Stand-in for the game maker's voting bucket: the web storage at VotingConfig.bucketUrl from which the menu's voting
// panel reads the vote (VotingData.json) and its features' images. The bucket is not rebuilt: a small web server on
// that address serves the files of Bucket/ beside this one (copied beside the program).
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace VotingBucket
{
    public sealed class BucketServer : IDisposable
    {
        static readonly string folder = Path.Combine(AppContext.BaseDirectory, "VotingBucket", "Bucket");
        readonly HttpListener listener = new HttpListener();

        public BucketServer(string url)
        {
            listener.Prefixes.Add(url);
            try { listener.Start(); }
            catch (HttpListenerException) { return; } // another program on this machine (a second host) serves it already
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                var file = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
                if (File.Exists(file))
                {
                    var body = File.ReadAllBytes(file);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                    context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
