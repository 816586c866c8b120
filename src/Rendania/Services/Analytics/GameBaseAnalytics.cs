/*
 * Base for game analytics: subclasses subscribe in Init and add each subscription to disposables,
 * which Dispose releases together.
 */
using System;
using UniRx;

namespace Rendania.Services.Analytics
{
  public class GameBaseAnalytics : BaseAnalytics, IDisposable
  {
    protected readonly CompositeDisposable disposables = new CompositeDisposable();

    protected GameBaseAnalytics( IAnalyticsSender sender ) : base( sender )
    {
    }

    public virtual void Init()
    {
    }

    public void Dispose()
    {
      disposables.Dispose();
    }
  }
}
