/*
 * Label asset whose string form is the text of its localized display name.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Label")]
    public class LabelModel : SO
    {
        public LocaText displayName;

        public override string ToString() => displayName.Text;
    }
}
