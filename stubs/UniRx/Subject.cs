// Stand-in for UniRx's Subject<T>, handing on to System.Reactive's Subject<T>.
using System;

namespace UniRx
{
    public sealed class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error ?? throw new ArgumentNullException(nameof(error)));
        public void OnCompleted() => inner.OnCompleted();

        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer ?? throw new ArgumentNullException(nameof(observer)));

        public void Dispose() => inner.Dispose();
    }
}
