/*
 * Wraps a single audio clip as a Unity asset, so that sound sets and settings can refer to it.
 */
using UnityEngine;

namespace Rendania.Model.Sound
{
    [CreateAssetMenu(menuName = "Rendania/Sound/Sound")]
    public class SoundModel : SO
    {
        [SerializeField] AudioClip clip;

        public AudioClip Clip => clip;
    }
}
