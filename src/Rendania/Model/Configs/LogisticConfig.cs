/*
 * Holds the maximum local storage distance, which is six by default.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Logistic Config")]
    public class LogisticConfig : SO
    {
        public float maxLocalStorageDistance = 6;
    }
}
