/*
 * Fills a race's detail view: icon, name, description, five stat values and one need slot per
 * entry in the race's needs. Show stores the race, then sets the icon, the need slots and the
 * texts. Need slots are reused or created by index, and any left over past the race's need count
 * go to HideRest.
 */
using System.Collections.Generic;
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    public class WikiRacePreview : MB
    {
        [SerializeField] TMP_Text nameText;
        [SerializeField] TMP_Text descText;

        [SerializeField] TMP_Text baseResolve;
        [SerializeField] TMP_Text breakInterval;
        [SerializeField] TMP_Text resilience;
        [SerializeField] TMP_Text demanding;
        [SerializeField] TMP_Text decadent;

        [SerializeField] Image icon;
        [SerializeField] List<NeedPreviewSlot> needsSlots;
        
        /// <summary>
        /// Replaced on every Show, and read by all the setup helpers.
        /// </summary>
        RaceModel Race;

        public void Show(RaceModel Race)
        {
            this.Race = Race;

            SetUpIcon();
            SetUpSlots();
            SetUpTexts();
        }

        void SetUpIcon()
        {
            icon.sprite = Race.icon;
        }
        
        void SetUpSlots()
        {
            var index = 0;
            foreach (var need in Race.needs) {
                // Slot i gets need i. A race with three needs uses slots 0 to 2, and HideRest
                // receives 3.
                this.GetOrCreate<NeedPreviewSlot>(needsSlots, index++).SetUp(need);
            }

            this.HideRest(needsSlots, index);
        }

        void SetUpTexts()
        {
            nameText.text = Race.displayName.Text;
            descText.text = Race.description.Text;
            // initialResolve is written with ToString, using the current culture's number format.
            baseResolve.text = Race.initialResolve.ToString();
            // needsInterval is passed to the rich-text service's GetMinSecTimer rather than
            // printed raw.
            breakInterval.text = MB.RichTextService.GetMinSecTimer(Race.needsInterval);
            resilience.text = Race.resilienceLabel.Text;
            demanding.text = Race.demandingLabel.Text;
            decadent.text = Race.decadentLabel.Text;
        }

        void EditorSetUp()
        {
            this.EnsureComponent(nameText, out nameText, "Name");
            this.EnsureComponent(descText, out descText, "Desc");

            // Each stat text is the Value child of its row under Stats. The need slots are passed
            // to EnsureArray.
            this.EnsureComponent(baseResolve, out baseResolve, "Stats/BaseResolve/Value");
            this.EnsureComponent(breakInterval, out breakInterval, "Stats/BreakInterval/Value");
            this.EnsureComponent(resilience, out resilience, "Stats/Resilience/Value");
            this.EnsureComponent(demanding, out demanding, "Stats/Demanding/Value");
            this.EnsureComponent(decadent, out decadent, "Stats/Decadent/Value");

            this.EnsureComponent(icon, out icon, "IconParent/Icon");
            this.EnsureArray(needsSlots, out needsSlots);
        }
    }
}
