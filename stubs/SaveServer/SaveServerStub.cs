// Stand-in for the game's remote save server: on 127.0.0.1, POST /evol?user_id=ID keeps the JSON body in a file per user in its data folder; GET /evol?user_id=ID returns it (empty body when there is none).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class SaveServerStub
{
    public string Url;

    readonly string dataFolder;
    HttpListener listener;
    Thread thread;

    SaveServerStub(string dataFolder)
    {
        this.dataFolder = dataFolder;
    }

    public static SaveServerStub Start(string dataFolder)
    {
        Directory.CreateDirectory(dataFolder);
        var server = new SaveServerStub(dataFolder);
        for (int attempt = 0; ; attempt++)
        {
            // Ask the system for a free port, then bind the listener to it (retry if taken meanwhile).
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try
            {
                listener.Start();
            }
            catch (HttpListenerException)
            {
                listener.Close();
                if (attempt >= 10)
                {
                    throw;
                }
                continue;
            }
            server.listener = listener;
            server.Url = "http://127.0.0.1:" + port + "/evol";
            break;
        }
        server.thread = new Thread(server.Serve) { IsBackground = true, Name = "SaveServerStub" };
        server.thread.Start();
        return server;
    }

    public void Stop()
    {
        listener.Close();
        thread.Join();
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return; // listener closed by Stop
            }
            try
            {
                Handle(context);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("SaveServerStub: " + e.Message);
                context.Response.Abort();
            }
        }
    }

    void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var response = context.Response;
        string userId = request.QueryString["user_id"];
        byte[] body = new byte[0];
        if (request.Url.AbsolutePath != "/evol")
        {
            response.StatusCode = 404;
        }
        else if (string.IsNullOrEmpty(userId))
        {
            response.StatusCode = 400;
        }
        else if (request.HttpMethod == "POST")
        {
            string json;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                json = reader.ReadToEnd();
            }
            string file = FileFor(userId);
            File.WriteAllText(file + ".tmp", json);
            File.Move(file + ".tmp", file, true);
        }
        else if (request.HttpMethod == "GET")
        {
            string file = FileFor(userId);
            if (File.Exists(file))
            {
                body = File.ReadAllBytes(file);
            }
        }
        else
        {
            response.StatusCode = 405;
        }
        response.ContentType = "application/json";
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    // Letters, digits and '-' stay; any other character becomes _xxxx (its code in hex), so distinct ids keep distinct files.
    string FileFor(string userId)
    {
        var name = new StringBuilder();
        foreach (char c in userId)
        {
            if (c < 128 && (char.IsLetterOrDigit(c) || c == '-'))
            {
                name.Append(c);
            }
            else
            {
                name.Append('_').Append(((int)c).ToString("x4"));
            }
        }
        string safe = name.ToString();
        if (safe.Length > 100)
        {
            safe = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(userId)));
        }
        return Path.Combine(dataFolder, safe + ".json");
    }
}
