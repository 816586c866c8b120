/*
 * Groups need models into families, each with one reference need and an optional array of further
 * needs.
 */
using System;
using UnityEngine;

namespace Rendania.Model.Configs {
    [CreateAssetMenu(menuName = "Rendania/Configs/Needs")]
    public class NeedsConfig : SO {
        public NeedFamily[] needsMatrix;
    }

    [Serializable]
    public class NeedFamily {
        public NeedModel referenceNeed;
        [AllowedNull] public NeedModel[] needs;
    }
}
