/*
 * Wraps Newtonsoft with one shared settings object. Properties that would form a reference loop
 * are skipped instead of raising an error.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json;

namespace Rendania
{
    public static class JSON
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        /// <summary>
        /// Checks the token only before starting. Deserialization then runs synchronously on the
        /// calling thread, and the task returned is already complete.
        /// </summary>
        public static UniTask<T> FromJsonAsync<T>(string json, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            return UniTask.FromResult(FromJson<T>(json));
        }
    }
}
