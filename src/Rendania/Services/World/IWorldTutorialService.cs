/*
 * Offers a single call that replays the tutorial on the world map.
 */
using Rendania.Model.State;
using Rendania.Tutorial;
using Rendania.Tutorial.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Services.World
{
    public interface IWorldTutorialService : IService
    {
        void ReplayTutorial();
    }
}
