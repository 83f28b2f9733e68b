// Stand-in for UniRx: Observable.FromCoroutine with its own CancellationToken, run on the
// scene's frame loop, and Subscribe(onNext[, onCompleted]).
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public struct CancellationToken
    {
        readonly CancellationDisposable m_Source;
        internal CancellationToken(CancellationDisposable source) { m_Source = source; }
        public bool IsCancellationRequested => m_Source != null && m_Source.IsDisposed;
    }

    public sealed class CancellationDisposable : IDisposable
    {
        public bool IsDisposed { get; private set; }
        public CancellationToken Token => new CancellationToken(this);
        public void Dispose() => IsDisposed = true;
    }

    public static class Observable
    {
        public static IObservable<Unit> FromCoroutine(Func<CancellationToken, IEnumerator> coroutine) => new CoroutineObservable(coroutine);

        /// <summary>Starts the coroutine on subscribe; OnNext and OnCompleted when it ends uncancelled.</summary>
        sealed class CoroutineObservable : IObservable<Unit>
        {
            readonly Func<CancellationToken, IEnumerator> m_Coroutine;
            public CoroutineObservable(Func<CancellationToken, IEnumerator> coroutine) { m_Coroutine = coroutine; }

            public IDisposable Subscribe(IObserver<Unit> observer)
            {
                var cancel = new CancellationDisposable();
                Host.StartCoroutine(Run(observer, cancel.Token));
                // Dispose only sets the token; the coroutine keeps running unless it checks the
                // token itself, and only the final OnNext and OnCompleted are dropped. UniRx
                // instead stops stepping the coroutine once the subscription is disposed.
                return cancel;
            }

            IEnumerator Run(IObserver<Unit> observer, CancellationToken ct)
            {
                yield return m_Coroutine(ct);
                if (ct.IsCancellationRequested) yield break;
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            }
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext, null));
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) => source.Subscribe(new Observer<T>(onNext, onCompleted));

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> m_OnNext;
            readonly Action m_OnCompleted;
            public Observer(Action<T> onNext, Action onCompleted) { m_OnNext = onNext; m_OnCompleted = onCompleted; }
            public void OnNext(T value) => m_OnNext?.Invoke(value);
            public void OnCompleted() => m_OnCompleted?.Invoke();
            public void OnError(Exception error) => throw error;
        }
    }
}
