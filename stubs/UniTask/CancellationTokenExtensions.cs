// Stand-in for Cysharp's CancellationTokenExtensions.AddTo: a subscription that is disposed when the token is cancelled.
using System;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    public static class CancellationTokenExtensions
    {
        public static CancellationTokenRegistration AddTo(this IDisposable disposable, CancellationToken cancellationToken)
            => cancellationToken.Register(disposable.Dispose);
    }
}
