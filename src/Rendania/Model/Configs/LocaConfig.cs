/*
 * Lists the available languages with their flags, codes, culture and display data, and names the
 * language code used as the fallback.
 */
using System;
using TMPro;
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Loca")]
    public class LocaConfig : SO
    {
        public LanguageConfig[] languages;
        [Header("Texts")]
        public string           fallbackLoca   = "en";
    }

    [Serializable]
    public class LanguageConfig
    {
        public bool           isActive;
        public bool           isExperimental;
        public bool           isCommunity;
        public string         code;
        public string         column;
        public string         culture;
        public string         displayName;
        public string communityText = "(community translation)";
        public bool   hasPercentageSpace;
        public bool   canUseRomanNumbers = true;
        /// <summary>
        /// May be left null; the attribute marks that as allowed for this font override.
        /// </summary>
        [AllowedNull]
        public TMP_FontAsset forcedFont;
    }
}
