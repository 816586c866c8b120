/*
 * Sets up AWS Cognito credentials for the US East 1 region and makes sure the meta account has
 * both a locally generated game id and a Cognito identity id. OnLoading creates the credentials
 * and starts the id check without waiting for it. The id check writes both ids into
 * MetaStateService.Account and raises IsReady when it is done. OnDestroy disposes the credentials.
 */
using System;
using Amazon;
using Amazon.CognitoIdentity;
using Cysharp.Threading.Tasks;
using UniRx;

namespace Rendania.Services.AWS
{
  public class CognitoService : MetaService, IIdentityService
  {
    public CognitoAWSCredentials Credentials { get; private set; }

    /// <summary>
    /// Turns true only at the end of EnsureId, which can finish after loading has returned, so code
    /// that needs the ids should watch this flag.
    /// </summary>
    public ReactiveProperty<bool> IsReady { get; } = new ReactiveProperty<bool>();

    public string Id => MetaStateService.Account.gameId;

    public RegionEndpoint Region => RegionEndpoint.USEast1;

    protected override IService[] GetDependencies() =>
      new IService[]
      {
        MetaStateService
      };

    protected override UniTask OnLoading()
    {
      try
      {
        CreateCredentials();
        // This call is not awaited, so loading continues without waiting for the ids, and any
        // failure inside EnsureId stays in the forgotten task rather than reaching this catch.
        EnsureId().Forget();
      }
      catch (Exception e)
      {
        Log.Warning("Failed to load cognito service!");
        Log.Exception(e);
      }

      return base.OnLoading();
    }

    private void CreateCredentials()
    {
      Credentials = new CognitoAWSCredentials(
        "<IDENTITY_POOL_ID>", // Identity pool ID
        RegionEndpoint.USEast1 // Region  
      );
    }

    private async UniTask EnsureId()
    {
      // The GUID is created only when the account has none, so an existing game id is kept.
      if (MetaStateService.Account.gameId.IsNone())
        MetaStateService.Account.gameId = Guid.NewGuid().ToString();

      // The identity id is requested only when none is stored, which avoids a network call on
      // later loads.
      if (MetaStateService.Account.cognitoId.IsNone())
        MetaStateService.Account.cognitoId = await Credentials.GetIdentityIdAsync().AsUniTask();

      IsReady.Value = true;
    }

    public override void OnDestroy()
    {
      try
      {
        Credentials?.Dispose();
      }
      catch (Exception e)
      {
        Log.Exception(e);
      }

      base.OnDestroy();
    }
  }
}
