// Stand-in for UniRx's ReactiveProperty<T>: a value that pushes itself to each new subscriber, then every change;
// the notifications hand on to System.Reactive's BehaviorSubject<T>.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T> { }

    [Serializable]
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        static readonly IEqualityComparer<T> comparer = EqualityComparer<T>.Default;

        /// <summary>
        /// UniRx marks this field [SerializeField], so Unity saves it and copies it on Instantiate;
        /// here it has no such mark, so Serializer skips it.
        /// </summary>
        T value;
        [NonSerialized] BehaviorSubject<T> subject;
        [NonSerialized] bool isDisposed;

        public ReactiveProperty() : this(default) { }

        public ReactiveProperty(T initialValue) => value = initialValue;

        BehaviorSubject<T> Subject => subject ??= new BehaviorSubject<T>(value);

        public T Value
        {
            get => value;
            set
            {
                if (comparer.Equals(this.value, value))
                    return;
                SetValueAndForceNotify(value);
            }
        }

        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            if (!isDisposed)
                subject?.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null)
                throw new ArgumentNullException(nameof(observer));
            if (isDisposed)
            {
                observer.OnCompleted();
                return System.Reactive.Disposables.Disposable.Empty;
            }
            return Subject.Subscribe(observer);
        }

        public void Dispose()
        {
            if (isDisposed)
                return;
            isDisposed = true;
            subject?.OnCompleted();
        }

        public override string ToString() => value == null ? "(null)" : value.ToString();
    }
}
