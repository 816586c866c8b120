/*
 * Supplies the wall-clock time as UTC milliseconds since the Unix epoch, with conversions both
 * ways. It also offers a frame budget check: the end of each frame records Environment.TickCount.
 * HasExceededFrameTime reports once 30 milliseconds have passed since that mark.
 */
using Cysharp.Threading.Tasks;
using System;
using UniRx;

namespace Rendania.Services
{
    public class TimeService : Service, ITimeService
    {
        public static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private const int TicksPerFrame = 30;
        private int frameStartTicks = 0;

        public DateTime UtcNow => DateTime.UtcNow;
        public DateTime Epoch => epoch;

        public long Time => Convert.ToInt64((DateTime.UtcNow - epoch).TotalMilliseconds);

        /// <summary>
        /// For example, a frame marked at tick 1000 exceeds its budget from tick 1030 on.
        /// </summary>
        public bool HasExceededFrameTime => Environment.TickCount - frameStartTicks >= TicksPerFrame;

        public long DateTimeToMs(DateTime d) => Convert.ToInt64((d - epoch).TotalMilliseconds);
        public DateTime MsToDateTime(long ms) => epoch.AddMilliseconds(ms);
        /// <summary>
        /// Converts to the device's local time zone, unlike MsToDateTime, which stays UTC.
        /// </summary>
        public DateTime MsToLocalDateTime(long ms) => epoch.AddMilliseconds(ms).ToLocalTime();

        protected override UniTask OnLoading()
        {
            Observable.EveryEndOfFrame().Subscribe(_ => UpdateTicks());
            return UniTask.CompletedTask;
        }

        private void UpdateTicks() => frameStartTicks = Environment.TickCount;
    }
}
