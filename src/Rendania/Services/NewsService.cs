/*
 * Keeps the news list in the saved preferences and mirrors it through a reactive property. Loading
 * points the property at that same list, and each publish or removal changes the list in place.
 * Each change then forces a notification, because the property still holds the same list object
 * and setting it again would not count as a change.
 */
using Cysharp.Threading.Tasks;
using Rendania.Services.Monitors;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // The settlement's news: what happened, shown until the player dismisses it. The news in force are kept in the
    // game state (their broadcaster and icon are not saved).
    public class NewsService : GameService, INewsService
    {
        /// <summary>
        /// Subscribers get the current list at once and then the same list object after each
        /// change, so it is a live list, not a snapshot.
        /// </summary>
        public IObservable<List<Model.News>> News => news;

        private readonly ReactiveProperty<List<Model.News>> news = new ReactiveProperty<List<Model.News>>(new List<Model.News>());

        private List<Model.News> Active => Serviceable.StateService.Prefs.activeNews;

        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.StateService,
            Serviceable.GameTimeService
        };

        protected override UniTask OnLoading()
        {
            news.Value = Active;
            return UniTask.CompletedTask;
        }

        public void PublishNews(string content,
            AlertSeverity severity = AlertSeverity.Info,
            Sprite icon = null,
            IBroadcaster broadcaster = null)
            => PublishNews(content, null, severity, icon, broadcaster);

        /// <summary>
        /// The shorter overload passes a null description.
        /// </summary>
        public void PublishNews(string content,
            string description,
            AlertSeverity severity = AlertSeverity.Info,
            Sprite icon = null,
            IBroadcaster broadcaster = null)
        {
            Active.Add(new Model.News(content, description, Serviceable.GameTimeService.UnscaledTime, icon, broadcaster));
            news.SetValueAndForceNotify(Active);
        }

        public void RemoveNews(Model.News toRemove)
        {
            // Removing news that isn't in the list changes nothing, but the listeners are still
            // notified.
            Active.Remove(toRemove);
            news.SetValueAndForceNotify(Active);
        }
    }
}
