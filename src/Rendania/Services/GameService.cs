/*
 * Base for game-scoped services that lets them defer work until every game service has loaded.
 */
using System;

namespace Rendania.Services {
public abstract class GameService : Service, IGameService {

    protected void AddServicesLoadingCallback(Action callback) {
        Serviceable.GameServices.AddLoadingCallback(callback);
    }

}
}
