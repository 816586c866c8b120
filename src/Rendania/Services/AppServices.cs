/*
 * Builds the application-wide services, keeps them in one list in creation order, loads them
 * together and tells listeners when loading ends. CreateServices must run before Load, because
 * Load hands the list that CreateServices fills to a ServicesLoader, which waits until every
 * listed service reports Loaded. Each service is reachable both through its typed property and
 * through that list. When loading finishes, Loaded turns true and the callbacks queued by
 * AddInitCallback run. Destroy calls OnDestroy on the listed services in the order they were
 * created.
 */
namespace Rendania.Services
{
  using System;
  using System.Collections.Generic;
  using Rendania.Controller;
  using Rendania.Model.Configs;
  using Rendania.Services.Twitch;
  using Cysharp.Threading.Tasks;
  using DevSave = Rendania.Services.DevSaves;

  public class AppServices : IServices
  {
    /// <summary>
    /// False until LoadingCompleted runs. No code here sets it back to false, and Destroy does not
    /// reset it either.
    /// </summary>
    public bool Loaded { get; private set; }

    public IExperimentalLogsService ExperimentalLogsService { get; private set; }
    public IRXService RXService { get; private set; }
    public ITimeService TimeService { get; private set; }
    public IPopupsService PopupsService { get; private set; }
    public IPrefabsService PrefabsService { get; private set; }
    public IPrefsService PrefsService { get; private set; }
    public IRichTextService RichTextService { get; private set; }
    
    public IPlatformService PlatformService { get; private set; }
    public IClientPrefsService ClientPrefsService { get; private set; }
    public IBackableService BackableService { get; private set; }
    public ITextsService TextsService { get; private set; }
    public IInputService InputService { get; private set; }
    public ITooltipsService TooltipsService { get; private set; }
    public IBlackboardService BlackboardService { get; private set; }

    public IImageService ImageService { get; private set; }
    /// <summary>
    /// DevSavesService exposes this field read-only. It is assigned only in CreateServices.
    /// </summary>
    DevSave.IDevSavesService devSaveService;
    public DevSave.IDevSavesService DevSavesService => devSaveService;
    public IProfilesService ProfilesService { get; private set; }
    public ISavesIOService SavesIOService { get; private set; }
    public ICorsairService CorsairService { get; private set; }
    public ITwitchService TwitchService { get; private set; }
    public ITwitchChattersService TwitchChattersService { get; private set; }
    public ITwitchPrefsService TwitchPrefsService { get; private set; }
    public ITwitchChatService TwitchChatService { get; private set; }
    public ITwitchPollService TwitchPollService { get; private set; }

    /// <summary>
    /// The order of the Add calls is the order in which the loader starts each service's Load and
    /// the order in which Destroy calls OnDestroy. It does not make one service wait for another,
    /// because the loader starts every load without awaiting it. Each call appends to the list, so
    /// a second call would leave the first set in the list as well.
    /// </summary>
    public void CreateServices(BuildData build)
    {
      ExperimentalLogsService = new ExperimentalLogsService();
      allServices.Add(ExperimentalLogsService);
      RXService = new RXService();
      allServices.Add(RXService);
      TimeService = new TimeService();
      allServices.Add(TimeService);
      PopupsService = new PopupsService();
      allServices.Add(PopupsService);
      PrefabsService = new PrefabsService();
      allServices.Add(PrefabsService);
      PrefsService = new PrefsService();
      allServices.Add(PrefsService);
      RichTextService = new RichTextService();
      allServices.Add(RichTextService);
      
      // The platform service is the only one here built from the build data. The factory picks it,
      // so its concrete type depends on the BuildData passed in.
      PlatformService = PlatformFactory.Create(build);
      allServices.Add(PlatformService);
      ClientPrefsService = new ClientPrefsService();
      allServices.Add(ClientPrefsService);
      BackableService = new BackableService();
      allServices.Add(BackableService);
      TextsService = new TextsService();
      allServices.Add(TextsService);
      InputService = new InputService();
      allServices.Add(InputService);
      TooltipsService = new TooltipsService();
      allServices.Add(TooltipsService);
      BlackboardService = new BlackboardService();
      allServices.Add(BlackboardService);
      ImageService = new ImageService();
      allServices.Add(ImageService);
      devSaveService = new DevSave.DevSavesServiceFactory().Create();
      allServices.Add(devSaveService);
      ProfilesService = new ProfilesService();
      allServices.Add(ProfilesService);
      SavesIOService = new SavesIOService();
      allServices.Add(SavesIOService);
      CorsairService = new CorsairService();
      allServices.Add(CorsairService);
      TwitchService = new TwitchService();
      allServices.Add(TwitchService);
      TwitchChattersService = new TwitchChattersService();
      allServices.Add(TwitchChattersService);
      TwitchPrefsService = new TwitchPrefsService();
      allServices.Add(TwitchPrefsService);
      TwitchPollService = new TwitchPollService();
      allServices.Add(TwitchPollService);
      TwitchChatService = new TwitchChatService();
      allServices.Add(TwitchChatService);
    }
    
    /// <summary>
    /// Initialized when the object is constructed, so it already exists when CreateServices adds to
    /// it even though it is declared below.
    /// </summary>
    private readonly List<IService> allServices = new List<IService>();

    /// <summary>
    /// Completes only after every service created by CreateServices reports Loaded. Then
    /// LoadingCompleted flips Loaded and fires the queued callbacks.
    /// </summary>
    public async UniTask Load()
    {
      await new ServicesLoader(allServices).Load();
      LoadingCompleted();
    }

    /// <summary>
    /// A multicast delegate that collects callbacks registered before loading ends. It is never
    /// cleared after it is invoked.
    /// </summary>
    private Action loadingCallback;

    /// <summary>
    /// Public, so it can also be invoked from outside Load. Every call logs and invokes all the
    /// callbacks queued so far again.
    /// </summary>
    public void LoadingCompleted()
    {
      Log.Info("[Loading] Main Services loading completed!");
      Loaded = true;
      loadingCallback?.Invoke();
    }

    /// <summary>
    /// A callback registered after loading runs at once, synchronously, inside this call. One
    /// registered earlier waits for LoadingCompleted. This way each callback runs exactly once,
    /// whichever side of the load it arrives on.
    /// </summary>
    public void AddInitCallback(Action callback)
    {
      if (Loaded)
      {
        callback();
        return;
      }

      loadingCallback += callback;
    }

    /// <summary>
    /// Loaded is left as it is and the list is not cleared, so properties still return the
    /// destroyed services afterwards.
    /// </summary>
    public void Destroy()
    {
      allServices.ForEach(s => s.OnDestroy());
    }
  }
}
