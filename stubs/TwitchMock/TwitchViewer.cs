// Stand-in for a viewer of the stream: a user of the Twitch stand-in (TwitchServer's units) who signs in with a user
// token of the registered client, as Twitch's chat clients do, joins the streamer's chat, writes in it and reads it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace TwitchMock
{
    public sealed class TwitchViewer : IDisposable
    {
        static readonly HttpClient http = new HttpClient();

        readonly TcpClient connection;
        readonly StreamReader reader;
        readonly StreamWriter writer;
        readonly string channel;
        readonly ConcurrentQueue<string> heard = new ConcurrentQueue<string>();
        readonly SemaphoreSlim pongs = new SemaphoreSlim(0);

        public TwitchViewer(string serverUrl, string authUrl, string chatHost, int chatPort, string login, string channel)
        {
            this.channel = "#" + channel;
            var client = Data(http.GetStringAsync(serverUrl + "units/clients").Result).First();
            var user = Data(http.GetStringAsync(serverUrl + "units/users").Result).First(u => (string)u["login"] == login);
            var answer = http.PostAsync($"{authUrl}?client_id={client["ID"]}&client_secret={client["Secret"]}&grant_type=user_token&user_id={user["id"]}&scope=chat:read+chat:edit", null).Result;
            var token = (string)JObject.Parse(answer.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result)["access_token"];

            connection = new TcpClient(chatHost, chatPort);
            var stream = new SslStream(connection.GetStream());
            stream.AuthenticateAsClient(chatHost);
            reader = new StreamReader(stream);
            writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true };
            writer.WriteLine($"PASS oauth:{token}");
            writer.WriteLine($"NICK {login}");
            writer.WriteLine($"JOIN {this.channel}");
            string line;
            while ((line = reader.ReadLine()) != null && !line.Contains(" JOIN "))
                if (line.Contains("Login authentication failed"))
                    throw new InvalidOperationException(line);
            new Thread(Read) { IsBackground = true }.Start();
        }

        static JToken[] Data(string page) => JObject.Parse(page)["data"].ToArray();

        // Writes a line in the chat; returns once the chat server has passed it on (its answer to a ping that follows).
        public void Say(string text)
        {
            lock (writer)
            {
                writer.WriteLine($"PRIVMSG {channel} :{text}");
                writer.WriteLine("PING :viewer");
            }
            pongs.Wait(TimeSpan.FromSeconds(5));
        }

        // The chat's lines read since the last call, as "user: text".
        public List<string> Heard()
        {
            var lines = new List<string>();
            while (heard.TryDequeue(out var line))
                lines.Add(line);
            return lines;
        }

        // ":user!user@user.tmi.twitch.tv PRIVMSG #channel :text"
        void Read()
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split(new[] { ' ' }, 4);
                    if (parts[0] == "PING")
                        lock (writer)
                            writer.WriteLine("PONG " + parts[1]);
                    else if (parts.Length > 1 && parts[1] == "PONG")
                        pongs.Release();
                    else if (parts.Length == 4 && parts[1] == "PRIVMSG")
                        heard.Enqueue($"{parts[0].TrimStart(':').Split('!')[0]}: {parts[3].Substring(1)}");
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Dispose() => connection.Dispose();
    }
}
