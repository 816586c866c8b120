/*
 * Signs the streamer in to Twitch, calls the Helix API and keeps the channel's IRC chat connected.
 * Loading builds the request queue and tries a login with the token kept in prefs. A fresh login
 * gets a token from the local mock server or through the browser, stores it, and validation then
 * fetches the broadcaster and starts the chat. Every Helix call is queued on TwitchRequestsManager
 * and awaited through its request's task. The chat runs as one background loop per login, stopped
 * through chatCancellation; chatStatus, chatClient and chatWriter are shared between that loop and
 * WriteToChat.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using Rendania.Services.Auth;
using Rendania.Services.Twitch.Networking;
using UniRx;
using UnityEngine;

namespace Rendania.Services.Twitch {

// The streamer's Twitch account: login (the browser's OAuth code flow, or the local mock server in debug builds),
// the Helix calls (users, polls, chatters) queued through TwitchRequestsManager, and the channel's IRC chat.
public class TwitchService : Service, ITwitchService {

  /// <summary>
  /// Prefs key of the token, kept as JSON: StoreToken writes it, TryAutoLogin reads it and
  /// ClearToken deletes it.
  /// </summary>
  private const string TokenKey = "TwitchToken";

  public long LastHelpResponse { get; set; }

  public Subject<StreamMSG> OnChatMSG { get; } = new();

  public ReactiveProperty<bool> IsLoggedIn { get; } = new(false);
  public ReactiveProperty<TwitchErrorTask> ErrorTask { get; } = new();

  public TwitchAuthToken Token { get; private set; }
  public TwitchUser Broadcaster { get; private set; }

  private TwitchConfig Config => Settings.twitchConfig;

  private TwitchRequestsManager requestsManager;

  /// <summary>
  /// None until a chat loop starts; Connecting on each attempt until the server's 001 welcome, then
  /// Connected; Disconnected while waiting to retry; DisconnectChat sets it back to None.
  /// </summary>
  private ChatConnectionStatus chatStatus = ChatConnectionStatus.None;
  private CancellationTokenSource chatCancellation;
  private TcpClient chatClient;
  private StreamWriter chatWriter;
  /// <summary>
  /// Set when a connection drops, to now plus secondsToTimeoutChat; GetTimeToNextChatReonnect
  /// counts down to it.
  /// </summary>
  private DateTime nextChatReconnect;

  protected override IService[] GetDependencies() => new IService[] {
    PrefsService,
    TimeService,
    RXService,
    TwitchPrefsService
  };

  protected override UniTask OnLoading() {
    // Built before TryAutoLogin because ValidateToken enqueues its request on it.
    requestsManager = new TwitchRequestsManager(destroyDisposables, ErrorTask, LogOut);
    TryAutoLogin();
    return base.OnLoading();
  }

  public override void OnDestroy() {
    DisconnectChat();
    base.OnDestroy();
  }

  #region Login

  private void TryAutoLogin() {
    // Auto login needs Twitch active in the config, the player's auto-login setting on, and a
    // stored token.
    if (!Config.isActive || !TwitchPrefsService.AutoLogin.Value || !PrefsService.HasKey(TokenKey))
      return;

    Token = JSON.FromJson<TwitchAuthToken>(PrefsService.GetString(TokenKey));
    // A token that is missing or past its expiry is deleted from prefs so the next start skips it;
    // a live one is still checked against the API, without waiting for the answer.
    if (Token == null || Token.expireDate <= TimeService.UtcNow) {
      Log.Info("[TW] Stored token expired");
      ClearToken();
      return;
    }

    ValidateToken().Forget();
  }

  public async UniTask LogIn() {
    if (IsLoggedIn.Value)
      return;

    // The token is stored before ValidateToken runs.
    Token = Config.UseLocalServer ? await LogInToLocalServer() : await LogInThroughBrowser();
    StoreToken();
    await ValidateToken();
  }

  private async UniTask<TwitchAuthToken> LogInToLocalServer() {
    var clientRequest = new TwitchGetRequest<TwitchResponse<LocalClientData>>(Config.localServerUrl + "units/clients", DestroyToken);
    requestsManager.Enqueue(clientRequest);
    // The mock server's first registered client is used; First throws when the list is empty.
    var client = (await clientRequest.task.Task).data.First();

    var token = await new TwitchLocalAuth(requestsManager, DestroyToken).LogIn(client);
    token.clientId = client.id;
    return token;
  }

  // OAuth authorization code flow: the browser signs the streamer in and comes back to the redirect url,
  // where a listener takes the code (and answers with the config's success page); the code buys the token.
  private async UniTask<TwitchAuthToken> LogInThroughBrowser() {
    // 32 hex digits ("N" format); sent with the authorize url and compared on the redirect, so a
    // callback that does not carry it yields no code.
    var state = Guid.NewGuid().ToString("N");
    var code = await WaitForAuthCode(state);

    var request = new TwitchEmptyPostRequest<TwitchAuthToken>(
      GetTokenUrl() + $"?client_id={Config.clientId}&client_secret={Config.clientSecret}&code={code}&grant_type=authorization_code&redirect_uri={Uri.EscapeDataString(Config.authRedirectURL)}",
      DestroyToken);
    requestsManager.Enqueue(request);

    var token = await request.task.Task;
    // Absolute expiry from the relative one: 14400 seconds at 12:00 UTC gives 16:00 UTC, which
    // TryAutoLogin compares against later.
    token.expireDate = TimeService.UtcNow + TimeSpan.FromSeconds(token.secondsToExpire);
    token.clientId = Config.clientId;
    return token;
  }

  private async UniTask<string> WaitForAuthCode(string state) {
    using var listener = new HttpListener();
    listener.Prefixes.Add(Config.authRedirectURL);
    listener.Start();
    // Destroying the service stops the listener, which ends the pending GetContextAsync with an
    // exception instead of leaving it waiting.
    using var stop = DestroyToken.Register(() => listener.Stop());

    Application.OpenURL(Config.GetAuthUrl()
                        + $"?client_id={Config.clientId}&redirect_uri={Uri.EscapeDataString(Config.authRedirectURL)}"
                        + $"&response_type=code&scope={string.Join("+", Config.GetScopes())}&state={state}");

    // Every request to the redirect url gets the success page. One with the matching state and a
    // code returns the code, one with an error parameter throws, and any other request leaves the
    // loop listening.
    while (true) {
      var context = await listener.GetContextAsync();
      var query = context.Request.QueryString;
      var code = query["state"] == state ? query["code"] : null;

      var page = Encoding.UTF8.GetBytes(Config.GetSuccessHTML());
      context.Response.ContentType = "text/html; charset=utf-8";
      context.Response.ContentLength64 = page.Length;
      await context.Response.OutputStream.WriteAsync(page, 0, page.Length);
      context.Response.Close();

      if (code != null)
        return code;
      if (query["error"] != null)
        throw new Exception($"[TW] Authorization refused: {query["error_description"]}");
    }
  }

  // The token endpoint stands beside the authorize one.
  private string GetTokenUrl() => new Uri(new Uri(Config.GetAuthUrl()), "token").ToString();

  public async UniTask ValidateToken() {
    var request = new TwitchGetRequest<TwitchResponse<TwitchUser>>(Config.GetAPIUrl("users"), DestroyToken);
    requestsManager.Enqueue(request);

    // Helix Get Users with no query returns the token's own user. Broadcaster is set before
    // IsLoggedIn, so IsActive being true means Broadcaster is not null.
    Broadcaster = (await request.task.Task).data.First();
    Log.Info($"[TW] Logged in as {Broadcaster.login}");
    IsLoggedIn.Value = true;
    ConnectChat();
  }

  public void LogOut() {
    Log.Info("[TW] Log out");
    // The chat stops first so its loop no longer uses the token that is cleared next.
    DisconnectChat();
    ClearToken();
    Broadcaster = null;
    IsLoggedIn.Value = false;
  }

  private void StoreToken() => PrefsService.SetString(TokenKey, JSON.ToJson(Token));

  private void ClearToken() {
    Token = null;
    PrefsService.DeleteKey(TokenKey);
  }

  public bool IsActive() => Config.isActive && IsLoggedIn.Value;

  public bool CanUsePolls() => IsActive() && Broadcaster.IsPartner();

  #endregion

  #region Helix

  public async UniTask<TwitchPollData> CreatePoll(string title, string[] options, int secDuration) {
    // The body's fields are those of Helix Create Poll; each choice is an object holding only its
    // title.
    var body = new Dictionary<string, object> {
      { "broadcaster_id", Broadcaster.id },
      { "title", title },
      { "choices", options.Select(o => new Dictionary<string, string> { { "title", o } }).ToArray() },
      { "duration", secDuration },
      { "channel_points_voting_enabled", TwitchPrefsService.ChannelPointsVotingEnabled.Value },
      { "channel_points_per_vote", TwitchPrefsService.ChannelPointPerVote.Value }
    };
    var request = new TwitchPostRequest<TwitchResponse<TwitchPollData>>(Config.GetAPIUrl("polls"), body, DestroyToken);
    requestsManager.Enqueue(request);

    return (await request.task.Task).data.First();
  }

  public async UniTask<TwitchPollData> GetPollStatus(string id) {
    var request = new TwitchGetRequest<TwitchResponse<TwitchPollData>>(
      Config.GetAPIUrl($"polls?broadcaster_id={Broadcaster.id}&id={id}"),
      DestroyToken);
    requestsManager.Enqueue(request);

    var poll = (await request.task.Task).data.First();
    if (Config.ShouldLogDebug())
      Log.Info($"[TW] Poll {id}: {JSON.ToJson(poll)}");
    return poll;
  }

  /// <summary>
  /// Follows the cursor page by page: 250 chatters with maxChattersPerPage 100 take three requests,
  /// and the last answer has no cursor.
  /// </summary>
  public async UniTask<List<TwitchChatter>> GetAllChatters() {
    var chatters = new List<TwitchChatter>();
    string cursor = null;
    do {
      var after = cursor == null ? "" : $"&after={cursor}";
      var request = new TwitchGetRequest<TwitchResponse<TwitchChatter>>(
        Config.GetAPIUrl($"chat/chatters?broadcaster_id={Broadcaster.id}&moderator_id={Broadcaster.id}&first={Config.maxChattersPerPage}{after}"),
        DestroyToken);
      requestsManager.Enqueue(request);

      var response = await request.task.Task;
      chatters.AddRange(response.data);
      // A missing pagination object or an empty cursor ends the loop.
      cursor = response.pagination?.cursor;
    } while (!string.IsNullOrEmpty(cursor));

    return chatters;
  }

  #endregion

  #region Chat

  public ChatConnectionStatus GetChatStatus() => chatStatus;

  /// <summary>
  /// Counts down only while Disconnected, clamped at 0 once the time has passed; in any other state
  /// it is 0.
  /// </summary>
  public float GetTimeToNextChatReonnect()
    => chatStatus == ChatConnectionStatus.Disconnected
      ? Mathf.Max(0f, (float)(nextChatReconnect - TimeService.UtcNow).TotalSeconds)
      : 0f;

  public void WriteToChat(string msg) {
    // Lines are dropped silently while the chat is blocked by the config or not Connected.
    if (Config.blockWritingToChat || chatStatus != ChatConnectionStatus.Connected)
      return;

    SendChatLine($"PRIVMSG #{Broadcaster.login} :{msg}");
  }

  private void ConnectChat() {
    // The old loop is cancelled first, so only one loop runs; the linked source is cancelled by a
    // logout or by the service's destroy token.
    DisconnectChat();
    chatCancellation = CancellationTokenSource.CreateLinkedTokenSource(DestroyToken);
    RunChat(chatCancellation.Token).Forget();
  }

  private void DisconnectChat() {
    // Cancelling before CloseChat means the read failure that the close causes is seen as a
    // cancellation, so RunChat returns instead of logging and retrying.
    chatCancellation?.Cancel();
    chatCancellation = null;
    CloseChat();
    chatStatus = ChatConnectionStatus.None;
  }

  // Connects, reads until the connection drops or stays silent too long, then waits and connects again.
  private async UniTaskVoid RunChat(CancellationToken token) {
    // ReadChat only ends by throwing or by cancellation. Each failure closes the socket, marks
    // Disconnected and waits secondsToTimeoutChat before the next attempt.
    while (!token.IsCancellationRequested) {
      try {
        chatStatus = ChatConnectionStatus.Connecting;
        await ReadChat(token);
      } catch (Exception e) {
        if (token.IsCancellationRequested)
          return;
        Log.Warning($"[TW][CHAT] Connection lost: {e.Message}");
      }

      CloseChat();
      chatStatus = ChatConnectionStatus.Disconnected;
      nextChatReconnect = TimeService.UtcNow + TimeSpan.FromSeconds(Config.secondsToTimeoutChat);
      try {
        // The true argument makes the delay ignore Unity's time scale, so the game's pausing does
        // not hold back a reconnect.
        await UniTask.Delay(TimeSpan.FromSeconds(Config.secondsToTimeoutChat), true, PlayerLoopTiming.Update, token);
      } catch (OperationCanceledException) {
        return;
      }
    }
  }

  private async UniTask ReadChat(CancellationToken token) {
    chatClient = new TcpClient();
    await chatClient.ConnectAsync(Config.chatUrl, Config.chatPort);
    var stream = new SslStream(chatClient.GetStream());
    // The server's certificate is checked against the chat host name by SslStream's default
    // validation.
    await stream.AuthenticateAsClientAsync(Config.chatUrl);
    var reader = new StreamReader(stream);
    // Twitch's IRC lines end in CRLF; AutoFlush sends each line as soon as it is written.
    chatWriter = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true };

    // Twitch IRC login order: PASS with the token, then NICK, then JOIN. The status stays
    // Connecting until HandleChatLine sees 001.
    SendChatLine($"PASS oauth:{Token.token}");
    SendChatLine($"NICK {Broadcaster.login}");
    SendChatLine($"JOIN #{Broadcaster.login}");

    while (!token.IsCancellationRequested) {
      var line = await ReadLine(reader, token);
      // A debug mode fails after every read, to exercise the reconnect path.
      if (DebugModes.TwitchChatProblems)
        throw new IOException("Debug exception.");
      // A null line means the server closed the stream; as an IOException it goes down RunChat's
      // lost-connection path.
      if (line == null)
        throw new IOException("Chat closed the connection");

      HandleChatLine(line);
    }
  }

  private async UniTask<string> ReadLine(StreamReader reader, CancellationToken token) {
    // Each line gets its own timeout, so a chat that stays silent longer than secondsToTimeoutChat
    // counts as lost.
    using var timeout = CancellationTokenSource.CreateLinkedTokenSource(token);
    timeout.CancelAfter(TimeSpan.FromSeconds(Config.secondsToTimeoutChat));
    try {
      return await reader.ReadLineAsync(timeout.Token);
    } catch (OperationCanceledException) when (!token.IsCancellationRequested) {
      throw new TimeoutException($"No chat message for {Config.secondsToTimeoutChat} s");
    }
  }

  // ":user!user@user.tmi.twitch.tv PRIVMSG #channel :text"
  private void HandleChatLine(string line) {
    if (Config.ShouldLogDebug())
      Log.Info($"[TW][CHAT] {line}");

    if (line.StartsWith("PING")) {
      // The payload is echoed back: "PING :tmi.twitch.tv" is answered with "PONG :tmi.twitch.tv".
      SendChatLine("PONG" + line.Substring(4));
      return;
    }

    // At most four parts, so the text keeps its spaces: the example above gives the prefix,
    // PRIVMSG, #channel and ":text".
    var parts = line.Split(new[] { ' ' }, 4);
    if (parts.Length < 2)
      return;

    var command = parts[1];
    if (command == "001") {
      chatStatus = ChatConnectionStatus.Connected;
      Log.Info("[TW][CHAT] Connected");
      return;
    }

    if (command != "PRIVMSG" || parts.Length < 4)
      return;

    var user = parts[0].TrimStart(':').Split('!')[0];
    var content = parts[3].StartsWith(":") ? parts[3].Substring(1) : parts[3];
    OnChatMSG.OnNext(new StreamMSG(command, user, content.Trim()));
  }

  private void SendChatLine(string line) {
    try {
      // No writer means no connection and nothing is sent; write errors are only logged, and the
      // reading loop notices the dropped connection.
      chatWriter?.WriteLine(line);
    } catch (Exception e) {
      Log.Warning($"[TW][CHAT] Write failed: {e.Message}");
    }
  }

  private void CloseChat() {
    chatWriter = null;
    // Disposing the client closes the stream, so a pending read fails.
    chatClient?.Dispose();
    chatClient = null;
  }

  #endregion

}

}
