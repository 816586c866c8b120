/*
 * Publishes the current monitor alerts as a list stream and lets callers dismiss one alert.
 */
using Rendania.Services.Monitors;
using System;
using System.Collections.Generic;

namespace Rendania.Services
{
    public interface IMonitorsService : IService
    {
        IObservable<List<MonitorAlert>> Alerts { get; }

        void DismissAlert(MonitorAlert alert);
    }
}
