// Stand-in for the product's version server: on 127.0.0.1 and the port given to it, it answers a
// POST of .../version.php with the reply given to it (the newest version, then '|' and the store
// URLs, one for each upgrade channel).
//   VersionServer PORT REPLY   or   VersionServer PORT @FILE
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class VersionServer
{
    // The reply to each request; a test may change it.
    public static string Reply = "";
    // Requests answered so far.
    public static int Requests;

    public static HttpListener start(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(() => serve(listener));
        return listener;
    }

    static void serve(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            HttpListenerRequest request = context.Request;
            bool version = request.HttpMethod == "POST" && request.Url.AbsolutePath.EndsWith("/version.php");
            string reply = Reply;
            byte[] body = Encoding.UTF8.GetBytes(version ? reply : "not found");
            context.Response.StatusCode = version ? 200 : 404;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            Interlocked.Increment(ref Requests);
            Console.WriteLine("version server: " + request.HttpMethod + " " + request.Url.AbsolutePath + " -> " + (version ? reply : "404"));
        }
    }

    public static void Main(string[] args)
    {
        Reply = args[1].StartsWith("@") ? File.ReadAllText(args[1].Substring(1)).Trim() : args[1];
        start(int.Parse(args[0]));
        Console.WriteLine("version server: listening on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
