// Stand-in for Unity's Addressables (UnityEngine.AddressableAssets, UnityEngine.ResourceManagement.AsyncOperations):
// there are no asset bundles here; a reference's key (its AssetGUID) is a path that UnityEngine.Resources loads,
// and the handle completes on the main thread at the next frame, as Addressables does.
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None = 0,
        Succeeded = 1,
        Failed = 2
    }

    // The state of one load, shared by the copies of its handle.
    internal sealed class LoadOperation<T>
    {
        public readonly TaskCompletionSource<T> Source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        public T Result;
        public AsyncOperationStatus Status;
        public Exception Exception;
        public Action<AsyncOperationHandle<T>> Completed;
        public bool Released;
    }

    public struct AsyncOperationHandle<TObject>
    {
        readonly LoadOperation<TObject> operation;

        internal AsyncOperationHandle(LoadOperation<TObject> operation) => this.operation = operation;

        internal LoadOperation<TObject> Operation => operation;

        public bool IsValid() => operation != null && !operation.Released;

        LoadOperation<TObject> Valid
            => IsValid() ? operation : throw new Exception("Attempting to use an invalid operation handle");

        public TObject Result => Valid.Result;
        public AsyncOperationStatus Status => Valid.Status;
        public bool IsDone => Valid.Status != AsyncOperationStatus.None;
        public Exception OperationException => Valid.Exception;

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (IsDone) value(this);
                else Valid.Completed += value;
            }
            remove => Valid.Completed -= value;
        }

        internal void Complete(TObject result, Exception exception)
        {
            var op = operation;
            op.Result = result;
            op.Exception = exception;
            op.Status = exception == null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            if (exception == null)
                op.Source.TrySetResult(result);
            else
                op.Source.TrySetException(exception);
            var handlers = op.Completed;
            op.Completed = null;
            handlers?.Invoke(this);
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    public class InvalidKeyException : Exception
    {
        public InvalidKeyException(object key, Type type)
            : base($"No Asset found with for Key={key} of Type={type}")
        {
            Key = key;
            Type = type;
        }

        public object Key { get; }
        public Type Type { get; }
    }

    [Serializable]
    [JsonConverter(typeof(AssetReferenceConverter))]
    public class AssetReference
    {
        [SerializeField] string m_AssetGUID = "";
        object handle;

        public AssetReference() { }

        public AssetReference(string guid) => m_AssetGUID = guid ?? "";

        // The key: here, the path of the asset under the Resources folder.
        public virtual string AssetGUID => m_AssetGUID;

        interface IHandle
        {
            void Release();
        }

        sealed class Holder<T> : IHandle
        {
            public AsyncOperationHandle<T> Handle;
            /// <summary>
            /// Releasing only marks the handle invalid in this stub and unloads nothing, whereas
            /// Addressables lowers the asset's reference count and can unload it.
            /// </summary>
            public void Release() => Handle.Operation.Released = true;
        }

        public virtual AsyncOperationHandle<TObject> LoadAssetAsync<TObject>()
        {
            if (handle != null)
            {
                Debug.LogError($"Attempting to load AssetReference that has already been loaded. Handle is exposed through getter OperationHandle");
                return default;
            }
            var result = new AsyncOperationHandle<TObject>(new LoadOperation<TObject>());
            handle = new Holder<TObject> { Handle = result };
            var key = m_AssetGUID;
            FrameLoop.Post(() =>
            {
                if (!result.IsValid())
                    return;
                var asset = string.IsNullOrEmpty(key) ? null : Resources.Load(key, typeof(TObject));
                if (asset is TObject loaded)
                    result.Complete(loaded, null);
                else
                    result.Complete(default, new InvalidKeyException(key, typeof(TObject)));
            });
            return result;
        }

        public virtual void ReleaseAsset()
        {
            if (handle == null)
            {
                Debug.LogWarning("Cannot release a null or unloaded asset.");
                return;
            }
            ((IHandle)handle).Release();
            handle = null;
        }

        public override string ToString() => "[" + m_AssetGUID + "]";
    }

    // In the data files a reference is its key (a Resources path), or {"m_AssetGUID": key}.
    sealed class AssetReferenceConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(AssetReference).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            var key = token.Type switch
            {
                JTokenType.String => (string)token,
                JTokenType.Object => (string)(token["m_AssetGUID"] ?? token["AssetGUID"]),
                _ => null
            };
            return key == null ? null : Activator.CreateInstance(objectType, key);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            => writer.WriteValue(((AssetReference)value).AssetGUID);
    }
}
