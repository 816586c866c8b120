/*
 * Empty asset type; its instances act as tags that goods and effects reference.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Tag")]
    public class ModelTag : SO
    {
    }
}
