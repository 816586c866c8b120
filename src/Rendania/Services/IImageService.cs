/*
 * Loads a Sprite from a URL as an awaitable UniTask.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace Rendania.Services {
public interface IImageService : IService {
  UniTask<Sprite> GetImage(string url);
}
}
