/*
 * Plays the intro timeline and then leaves for the game, either when the timer started in
 * StartIntro fires or when the back action is used. Both exits go through Finish, where isFinished
 * makes sure LoadGame runs only once.
 */
using Rendania.Services.Analytics;
using UniRx;
using UnityEngine;
using UnityEngine.Playables;

namespace Rendania.Intro
{
    public class IntroController : MB, IBackable
    {
        [SerializeField]
        private PlayableDirector director = null;

        [SerializeField]
        private float duration = 34;

        private bool isFinished = false;

        private void Start()
        {
            CallWhenMetaControllerReady(StartIntro);
        }

        private void StartIntro()
        {
            SendStartAnalytics();
            director.Play();
            // AddTo(this) ties the timer subscription to this component, so destroying the
            // component first means Finish is never called by the timer.
            RXService.Timer(duration, false)
                     .Subscribe(_ => Finish())
                     .AddTo(this);
        }

        private void Finish()
        {
            SendEndAnalytics();
            // The end event is sent before this guard, so a back press after the timer fired, or
            // the reverse, reports it again while the game load still happens once.
            if (isFinished)
            {
                return;
            }

            isFinished = true;
            Controller.LoadGame().Forget();
        }

        private void OnEnable()  => BackableService.Register(this);

        private void OnDisable() => BackableService.Unregister(this);

        void IBackable.Back() => Finish();

        private void SendStartAnalytics()
        {
            AnalyticsService.Funnel.IntroStarted();
        }

        private void SendEndAnalytics()
        {
            AnalyticsService.Funnel.IntroFinished();
        }

        private void Reset()
        {
            this.EnsureComponent(director, out director);
        }
    }
}
