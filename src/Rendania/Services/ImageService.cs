/*
 * Downloads images by URL as sprites and keeps them in an in-memory dictionary keyed by URL for
 * the life of the service. A request is served from the cache first. If the same URL is already
 * downloading, the request waits for that download; otherwise it starts one itself. Any exception
 * on the way is logged and becomes a null result, so callers must handle null.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Networking;

namespace Rendania.Services
{
    public class ImageService : Service, IImageService
    {
        /// <summary>
        /// Entries are never removed, so each URL is downloaded at most once after a successful
        /// load.
        /// </summary>
        readonly Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();
        /// <summary>
        /// URLs whose download has started but not yet finished. Concurrent callers use it to wait
        /// instead of downloading twice.
        /// </summary>
        readonly HashSet<string> inProgress = new HashSet<string>();

        public async UniTask<Sprite> GetImage(string url)
        {
            if (DebugModes.Assertions)
            {
                Assert.IsFalse(string.IsNullOrWhiteSpace(url));
            }

            try
            {
                return await GetSprite(url);
            }
            catch (System.Exception ex)
            {
                Debug.LogError($"Failed to load image from {url}");
                Debug.LogException(ex);
                return null;
            }
        }

        private async UniTask<Sprite> GetSprite(string url)
        {
            // Try to get cached version
            if (IsCachedInRuntime(url))
            {
                return GetFromRuntimeCache(url);
            }

            // If in progress, just wait until it's finished
            if (IsInProgress(url))
            {
                return await GetFromCacheWhenReady(url);
            }

            // If not present in cache, and not loading - fetch manually
            return await GetFromWeb(url);
        }

        private async UniTask<Sprite> GetFromWeb(string url)
        {
            // Marked before the first await so that a second caller for the same URL, arriving
            // during the download, sees it and waits.
            MarkAsInProgress(url);
            try
            {
                Sprite sprite = await GetTextureFromWeb(url);
                AddToRuntimeCache(url, sprite);
            }
            finally
            {
                // The finally block clears the mark even when the download throws, so waiters stop
                // waiting.
                MarkAsFinished(url);
            }

            // Reached only when the download succeeded. A thrown exception skips this line and
            // reaches GetImage's catch.
            return GetFromRuntimeCache(url);
        }

        private async UniTask<Sprite> GetTextureFromWeb(string url)
        {
            using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(url))
            {
                await request.SendWebRequest();
                return CreateSprite(((DownloadHandlerTexture)request.downloadHandler).texture);
            }
        }

        private async UniTask<Sprite> GetFromCacheWhenReady(string url)
        {
            // Polled on each Update until the URL is cached or no longer in progress, and
            // cancelled by the controller token. If the first download failed, the URL is not
            // cached, the lookup below throws, and GetImage returns null.
            await UniTask.WaitUntil(() => IsCachedInRuntime(url) || !IsInProgress(url), PlayerLoopTiming.Update, Serviceable.Controller.GetToken());
            return GetFromRuntimeCache(url);
        }

        private Sprite CreateSprite(Texture2D texture)
        {
            // The pivot sits at the centre and the scale is 100 pixels per unit. For example, a
            // 256×128 texture becomes a sprite 2.56 by 1.28 units.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
        }

        private bool IsCachedInRuntime(string url)
        {
            return cache.ContainsKey(url);
        }

        private void AddToRuntimeCache(string url, Sprite sprite)
        {
            cache[url] = sprite;
        }

        private Sprite GetFromRuntimeCache(string url)
        {
            return cache[url];
        }

        private bool IsInProgress(string url)
        {
            return inProgress.Contains(url);
        }

        private void MarkAsInProgress(string url)
        {
            inProgress.Add(url);
        }

        private void MarkAsFinished(string url)
        {
            inProgress.Remove(url);
        }
    }
}
