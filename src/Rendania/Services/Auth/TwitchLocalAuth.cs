/*
 * Gets a Twitch auth token from a local server. LogIn first asks the server's units/users endpoint
 * for users and picks the first partner. It then posts the client credentials, that user's id and
 * the configured scopes to the auth URL. Both requests go through the shared requests manager
 * queue, are awaited through their completion tasks and are tied to the destroy token. The
 * returned token is given an absolute expiry time.
 */
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using Rendania.Model.Twitch;
using Rendania.Services.Twitch.Networking;

namespace Rendania.Services.Auth
{
  public class TwitchLocalAuth : Serviceable
  {
    private readonly TwitchRequestsManager requestsManager;
    private readonly CancellationToken      destroyToken;

    private TwitchConfig Config => Settings.twitchConfig;

    public TwitchLocalAuth(TwitchRequestsManager requestsManager, CancellationToken destroyToken)
    {
      this.requestsManager = requestsManager;
      this.destroyToken = destroyToken;
    }

    public async UniTask<TwitchAuthToken> LogIn(LocalClientData localClient)
    {
      TwitchUser user = await GetBroadcaster();
      return await GetTokenFor(user, localClient);
    }

    public async UniTask<TwitchUser> GetBroadcaster()
    {
      Log.Info($"[TW] Get local streamer id...");
      var req = new TwitchGetRequest<TwitchResponse<TwitchUser>>(
        Config.localServerUrl + "units/users",
        destroyToken);

      requestsManager.Enqueue(req);

      var resp = await req.task.Task;

      // First throws when no user in the response is a partner, so LogIn fails instead of
      // returning a token.
      return resp.data.First(d => d.IsPartner());
    }

    private async UniTask<TwitchAuthToken> GetTokenFor(TwitchUser user, LocalClientData localClient)
    {
      Log.Info($"[TW] Get local server token...");

      // Scopes are joined with "+", so scopes "a" and "b" become scope=a+b in the query string.
      var req = new TwitchEmptyPostRequest<TwitchAuthToken>(
        Config.GetAuthUrl() + $"?client_id={localClient.id}&client_secret={localClient.secret}&grant_type=user_token&user_id={user.id}&scope={string.Join("+", Config.GetScopes())}",
        destroyToken);

      requestsManager.Enqueue(req);

      var resp = await req.task.Task;

      // Turns the relative lifetime into an absolute UTC time; for example, 3600 seconds means one
      // hour from now.
      resp.expireDate = TimeService.UtcNow + System.TimeSpan.FromSeconds(resp.secondsToExpire);

      return resp;
    }
  }
}
