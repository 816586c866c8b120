/*
 * Streams news entries and lets callers publish or remove them. The two PublishNews overloads
 * differ only by a description string.
 */
using Rendania.Services.Monitors;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Services
{
    public interface INewsService : IGameService
    {
        IObservable<List<Model.News>> News { get; }

        /// <summary>
        /// The Info severity and null icon and broadcaster defaults are bound at each call site
        /// made through this interface type.
        /// </summary>
        void PublishNews(string content,
            AlertSeverity severity = AlertSeverity.Info,
            Sprite icon = null,
            IBroadcaster broadcaster = null);
        void PublishNews(string content,
            string description,
            AlertSeverity severity = AlertSeverity.Info,
            Sprite icon = null,
            IBroadcaster broadcaster = null);
        void RemoveNews(Model.News news);
    }
}
