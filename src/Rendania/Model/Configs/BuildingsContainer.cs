/*
 * Asset type for building generation data; it declares no fields of its own.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Generation/Buildings")]
    public class BuildingsContainer : SO
    {
    }
}
