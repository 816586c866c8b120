/*
 * Icons, names and descriptions for hub categories. Population and institutions have an icon, name
 * and description; decorations have only a name and description.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Hubs")]
    public class HubsConfig : SO
    {
        public Sprite populationIcon;
        public LocaText populationName;
        public LocaText populationDesc;
        public Sprite institutionsIcon;
        public LocaText institutionsName;
        public LocaText institutionsDesc;
        public LocaText decorationsName;
        public LocaText decorationsDesc;
    }
}
