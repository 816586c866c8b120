/*
 * Tweens the directional light's intensity and shadow strength to fire-mode values when fire mode
 * turns on, and back to the values captured at Start when it turns off.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

namespace Rendania.View.Cameras
{
    public class LightAnimator : GameMB
    {
        [SerializeField]
        private float changeSpeed = 1f;

        [SerializeField]
        private Ease changeEase = Ease.Linear;

        [SerializeField]
        private Light dirLight;

        [SerializeField]
        private float fireModeIntensity;

        [SerializeField]
        private float fireModeShadowsStrenght;

        private float initialIntensity;
        private float initialShadows;

        void Start()
        {
            initialIntensity = dirLight.intensity;
            initialShadows = dirLight.shadowStrength;
            Subscribe();
        }

        private void Subscribe()
        {
            // Two filtered subscriptions split the stream into on and off events; AddTo ends them
            // with this component.
            ModeService.FireMode.Where(isOn => isOn).Subscribe(_ => OnFireModeStart()).AddTo(this);
            ModeService.FireMode.Where(isOn => !isOn).Subscribe(_ => OnFireModeEnd()).AddTo(this);
        }

        private void OnFireModeStart()
        {
            // Duration is 1 / changeSpeed seconds, so 2 gives 0.5 s; these start tweens use
            // DOTween's default ease, and only the end tweens apply changeEase.
            dirLight.DOIntensity(fireModeIntensity, 1 / changeSpeed);
            dirLight.DOShadowStrength(fireModeShadowsStrenght, 1 / changeSpeed);
        }

        private void OnFireModeEnd()
        {
            dirLight.DOIntensity(initialIntensity, 1 / changeSpeed).SetEase(changeEase);
            dirLight.DOShadowStrength(initialShadows, 1 / changeSpeed).SetEase(changeEase);
        }

        void EditorSetUp()
        {
            EnsureComponent(dirLight, out dirLight);
        }
    }
}
