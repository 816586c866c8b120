// Stand-in for the Twitch CLI's local mock API (`twitch mock-api start`) and for Twitch's chat server (IRC), which the
// game's debug builds sign in to and call (TwitchConfig's local urls): the registered units (`units/clients`,
// `units/users`), user tokens (`auth/authorize` with grant_type=user_token, kept in Tokens.json beside the program as the
// CLI keeps them in its database, so a token stays good across starts until it expires), and the mock Helix calls the game makes
// (`mock/users`, `mock/polls`, `mock/chat/chatters`); beside them, the chat on TwitchConfig's chat port. Its clients
// and users are the data of Units.json beside this file (copied beside the program). Polls run for their duration on
// the clock it is given; a viewer votes by writing a choice's title in the channel's chat while the poll is active,
// once per poll. The chatters are the users whose chat connection has joined the channel. The chat speaks TLS, as
// Twitch's does, with a certificate for localhost made once and kept beside the program; the process that starts the
// stand-in trusts it (OpenSSL's SSL_CERT_DIR names its folder), since the game checks the chat server's certificate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TwitchMock
{
    public sealed class TwitchServer : IDisposable
    {
        static readonly string dataFile = Path.Combine(AppContext.BaseDirectory, "TwitchMock", "Units.json");
        static readonly string tokensFile = Path.Combine(AppContext.BaseDirectory, "TwitchMock", "Tokens.json");
        static readonly string keyFile = Path.Combine(AppContext.BaseDirectory, "TwitchMock", "Chat.pfx");
        static readonly string trustedFolder = Path.Combine(AppContext.BaseDirectory, "TwitchMock", "Trusted");
        const int TokenSeconds = 86399;
        const int PingSeconds = 30;

        sealed class Units
        {
            public List<JObject> clients;
            public List<JObject> users;
        }

        sealed class Grant
        {
            public string user_id;
            public DateTime expires_at;
        }

        sealed class Choice
        {
            public string id;
            public string title;
            public int votes;
        }

        sealed class Poll
        {
            public string id;
            public string broadcaster_id;
            public string title;
            public List<Choice> choices;
            public int duration;
            public DateTime started_at;
            [JsonIgnore] public readonly HashSet<string> voters = new HashSet<string>();
        }

        sealed class ChatClient
        {
            public StreamWriter writer;
            public JObject user;
            public readonly HashSet<string> channels = new HashSet<string>();
        }

        readonly Units units = JsonConvert.DeserializeObject<Units>(File.ReadAllText(dataFile));
        readonly Dictionary<string, Grant> tokens = File.Exists(tokensFile)
            ? JsonConvert.DeserializeObject<Dictionary<string, Grant>>(File.ReadAllText(tokensFile))
            : new Dictionary<string, Grant>();
        readonly List<Poll> polls = new List<Poll>();
        readonly List<ChatClient> chatters = new List<ChatClient>();
        readonly object gate = new object();
        readonly Func<DateTime> clock;
        readonly HttpListener listener = new HttpListener();
        readonly TcpListener chat;
        static readonly X509Certificate2 certificate = TrustedCertificate();
        readonly Timer pings;

        public TwitchServer(string url, int chatPort, Func<DateTime> clock)
        {
            this.clock = clock;
            listener.Prefixes.Add(url);
            chat = new TcpListener(IPAddress.Loopback, chatPort);
            try
            {
                listener.Start();
                chat.Start();
            }
            catch (Exception e) when (e is HttpListenerException || e is SocketException)
            {
                listener.Close();
                return; // another program on this machine (a second host) serves it already
            }
            new Thread(ServeHttp) { IsBackground = true }.Start();
            new Thread(ServeChat) { IsBackground = true }.Start();
            // Pings go out every 30 seconds; Twitch's chat server pings only about every five
            // minutes.
            pings = new Timer(_ => Broadcast(c => true, "PING :tmi.twitch.tv"), null, PingSeconds * 1000, PingSeconds * 1000);
        }

        #region HTTP

        void ServeHttp()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                catch (InvalidOperationException) { return; }
                int status;
                object body;
                lock (gate)
                    (status, body) = Answer(context.Request);
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        (int, object) Answer(HttpListenerRequest request)
        {
            var query = request.QueryString;
            var get = request.HttpMethod == "GET";
            switch (request.Url.AbsolutePath.TrimEnd('/'))
            {
                case "/units/clients" when get:
                    return (200, Page(units.clients));
                case "/units/users" when get:
                    return (200, Page(units.users));
                case "/auth/authorize" when request.HttpMethod == "POST":
                    return IssueToken(query);
            }
            var caller = Caller(request);
            if (caller == null)
                return Error(401, "Unauthorized", "invalid access token");
            switch (request.Url.AbsolutePath.TrimEnd('/'))
            {
                case "/mock/users" when get:
                    return (200, Page(new[] { caller }));
                case "/mock/polls" when get:
                    var poll = polls.FirstOrDefault(p => p.id == query["id"] && p.broadcaster_id == query["broadcaster_id"]);
                    return poll == null ? Error(404, "Not Found", "poll not found") : (200, Page(new[] { Show(poll) }));
                case "/mock/polls" when request.HttpMethod == "POST":
                    return CreatePoll(caller, JObject.Parse(new StreamReader(request.InputStream).ReadToEnd()));
                case "/mock/chat/chatters" when get:
                    return Chatters(caller, query);
            }
            return Error(404, "Not Found", "no such endpoint");
        }

        static object Page<T>(IList<T> data) => new { data, pagination = new { }, total = data.Count };

        static (int, object) Error(int status, string error, string message) => (status, new { error, status, message });

        JObject User(string id) => units.users.FirstOrDefault(u => (string)u["id"] == id);

        JObject Caller(HttpListenerRequest request)
        {
            var authorization = request.Headers["Authorization"] ?? "";
            return authorization.StartsWith("Bearer ") ? UserOf(authorization.Substring(7)) : null;
        }

        // The user of a token issued and not expired.
        JObject UserOf(string token) => token != null && tokens.TryGetValue(token, out var grant) && grant.expires_at > clock() ? User(grant.user_id) : null;

        // A user token for a user, asked by a registered client.
        (int, object) IssueToken(System.Collections.Specialized.NameValueCollection query)
        {
            var client = units.clients.FirstOrDefault(c => (string)c["ID"] == query["client_id"] && (string)c["Secret"] == query["client_secret"]);
            if (client == null)
                return Error(400, "Bad Request", "invalid client");
            if (query["grant_type"] != "user_token")
                return Error(400, "Bad Request", "unsupported grant type");
            var user = User(query["user_id"]);
            if (user == null)
                return Error(400, "Bad Request", "invalid user");
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = new Grant { user_id = (string)user["id"], expires_at = clock().AddSeconds(TokenSeconds) };
            File.WriteAllText(tokensFile, JsonConvert.SerializeObject(tokens));
            return (200, new
            {
                access_token = token,
                refresh_token = Guid.NewGuid().ToString("N"),
                expires_in = TokenSeconds,
                scope = (query["scope"] ?? "").Split(new[] { ' ', '+' }, StringSplitOptions.RemoveEmptyEntries),
                token_type = "bearer"
            });
        }

        (int, object) CreatePoll(JObject caller, JObject body)
        {
            // Only the broadcaster, the title and at least two choices are checked. Twitch also
            // limits a poll to five choices and a duration of 15 to 1800 seconds; this stub
            // accepts any count and any duration, and it ignores the channel points fields.
            if ((string)body["broadcaster_id"] != (string)caller["id"])
                return Error(403, "Forbidden", "the token's user is not the broadcaster");
            var choices = (body["choices"] as JArray)?.Select(c => (string)c["title"]).ToList();
            if (choices == null || choices.Count < 2 || string.IsNullOrEmpty((string)body["title"]))
                return Error(400, "Bad Request", "a poll needs a title and at least two choices");
            var poll = new Poll
            {
                id = Guid.NewGuid().ToString(),
                broadcaster_id = (string)caller["id"],
                title = (string)body["title"],
                choices = choices.Select(title => new Choice { id = Guid.NewGuid().ToString(), title = title }).ToList(),
                duration = (int)body["duration"],
                started_at = clock()
            };
            polls.Add(poll);
            return (200, Page(new[] { Show(poll) }));
        }

        bool IsActive(Poll poll) => clock() < poll.started_at.AddSeconds(poll.duration);

        /// <summary>
        /// The only statuses are ACTIVE and COMPLETED, and a choice carries only its votes; Twitch
        /// also reports statuses such as TERMINATED and ARCHIVED, along with channel points votes.
        /// </summary>
        object Show(Poll poll) => new
        {
            poll.id, poll.broadcaster_id, poll.title, poll.choices, poll.duration, poll.started_at,
            status = IsActive(poll) ? "ACTIVE" : "COMPLETED"
        };

        (int, object) Chatters(JObject caller, System.Collections.Specialized.NameValueCollection query)
        {
            if (query["moderator_id"] != (string)caller["id"])
                return Error(403, "Forbidden", "the token's user is not the moderator");
            var broadcaster = User(query["broadcaster_id"]);
            if (broadcaster == null)
                return Error(400, "Bad Request", "invalid broadcaster");
            var all = chatters.Where(c => c.channels.Contains("#" + broadcaster["login"])).Select(c => c.user).Distinct()
                .Select(u => new { user_id = (string)u["id"], user_login = (string)u["login"], user_name = (string)u["display_name"] })
                .ToList();
            // There is no upper limit on first here; Twitch caps it at 1000.
            var first = int.TryParse(query["first"], out var f) ? f : 100;
            var after = int.TryParse(query["after"], out var a) ? a : 0;
            var next = after + first;
            // The last page has pagination null, while Twitch sends an empty object; the cursor is
            // an offset, so with first=2 and five chatters the cursors are "2" and "4".
            return (200, new
            {
                data = all.Skip(after).Take(first).ToList(),
                pagination = next < all.Count ? new { cursor = next.ToString() } : null,
                total = all.Count
            });
        }

        #endregion

        #region Chat

        static X509Certificate2 TrustedCertificate()
        {
            if (!File.Exists(keyFile))
            {
                using var key = RSA.Create(2048);
                var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var names = new SubjectAlternativeNameBuilder();
                names.AddDnsName("localhost");
                request.CertificateExtensions.Add(names.Build());
                using var made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10));
                Directory.CreateDirectory(trustedFolder);
                File.WriteAllText(Path.Combine(trustedFolder, "localhost.pem"), made.ExportCertificatePem());
                File.WriteAllBytes(keyFile, made.Export(X509ContentType.Pkcs12));
            }
            setenv("SSL_CERT_DIR", trustedFolder, 1);
            return X509CertificateLoader.LoadPkcs12FromFile(keyFile, null);
        }

        [DllImport("libc")]
        static extern int setenv(string name, string value, int overwrite);

        void ServeChat()
        {
            while (true)
            {
                TcpClient client;
                try { client = chat.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                new Thread(() => Talk(client)) { IsBackground = true }.Start();
            }
        }

        // One chat connection: PASS oauth:TOKEN, NICK login, then JOIN, PRIVMSG, PART, PING.
        void Talk(TcpClient connection)
        {
            var stream = new SslStream(connection.GetStream());
            var client = new ChatClient();
            string token = null;
            try
            {
                stream.AuthenticateAsServer(certificate);
                var reader = new StreamReader(stream);
                client.writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true };
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split(new[] { ' ' }, 2);
                    var argument = parts.Length > 1 ? parts[1] : "";
                    lock (gate)
                        switch (parts[0].ToUpperInvariant())
                        {
                            case "PASS":
                                token = argument.StartsWith("oauth:") ? argument.Substring(6) : argument;
                                break;
                            case "NICK":
                                var user = UserOf(token);
                                if (user == null || (string)user["login"] != argument.Trim().ToLowerInvariant())
                                {
                                    Send(client, ":tmi.twitch.tv NOTICE * :Login authentication failed");
                                    return;
                                }
                                client.user = user;
                                chatters.Add(client);
                                Send(client, $":tmi.twitch.tv 001 {user["login"]} :Welcome, GLHF!");
                                break;
                            case "JOIN" when client.user != null:
                                client.channels.Add(argument.Trim());
                                Send(client, $"{Prefix(client)} JOIN {argument.Trim()}");
                                break;
                            case "PART" when client.user != null:
                                client.channels.Remove(argument.Trim());
                                break;
                            case "PRIVMSG" when client.user != null:
                                var message = argument.Split(new[] { ' ' }, 2);
                                if (message.Length == 2 && client.channels.Contains(message[0]))
                                    Say(client, message[0], message[1].TrimStart(':'));
                                break;
                            case "PING":
                                Send(client, "PONG " + argument);
                                break;
                        }
                }
            }
            catch (IOException) { }
            catch (AuthenticationException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                lock (gate)
                    chatters.Remove(client);
                connection.Dispose();
            }
        }

        static string Prefix(ChatClient client) => $":{client.user["login"]}!{client.user["login"]}@{client.user["login"]}.tmi.twitch.tv";

        // The others in the channel read the line; while the channel's poll is active, a choice's title is a vote.
        void Say(ChatClient from, string channel, string text)
        {
            Broadcast(c => c != from && c.channels.Contains(channel), $"{Prefix(from)} PRIVMSG {channel} :{text}");
            var broadcaster = units.users.FirstOrDefault(u => "#" + u["login"] == channel);
            var poll = polls.LastOrDefault(p => p.broadcaster_id == (string)broadcaster?["id"] && IsActive(p));
            var choice = poll?.choices.FirstOrDefault(c => string.Equals(c.title, text.Trim(), StringComparison.OrdinalIgnoreCase));
            // Votes are counted from chat lines here, once per user per poll; on Twitch, viewers
            // vote in the poll itself and chat messages are not counted as votes.
            if (choice != null && poll.voters.Add((string)from.user["id"]))
                choice.votes++;
        }

        void Broadcast(Func<ChatClient, bool> to, string line)
        {
            lock (gate)
                foreach (var client in chatters.Where(to).ToList())
                    Send(client, line);
        }

        static void Send(ChatClient client, string line)
        {
            try { client.writer.WriteLine(line); }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        #endregion

        public void Dispose()
        {
            pings?.Dispose();
            listener.Close();
            chat.Stop();
        }
    }
}
