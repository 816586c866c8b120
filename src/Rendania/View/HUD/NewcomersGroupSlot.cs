/*
 * Shows one newcomer group as comma-joined lists of race counts and goods, and calls back with the
 * group when its button is pressed. The button is enabled only if NewcomersService allows this
 * group's index.
 */
using System;
using System.Linq;
using Rendania.Model.State;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    // A group of newcomers: who they are and what they bring, and the button that takes them in.
    public class NewcomersGroupSlot : GameMB
    {
        [SerializeField]
        TMP_Text racesText = default;
        [SerializeField]
        TMP_Text goodsText = default;
        [SerializeField]
        Button pickButton = default;

        NewcomersGroup group;
        Action<NewcomersGroup> onPick;

        void Start()
        {
            pickButton.AddCallback(() => onPick(group));
        }

        public void SetUp(NewcomersGroup group, int index, Action<NewcomersGroup> onPick)
        {
            this.group = group;
            this.onPick = onPick;
            // Each race entry pairs the count with the name form that GetDisplayNameFor returns
            // for that count, e.g. 3 and the name for 3.
            racesText.text = string.Join(", ", group.races.Select(r => $"{r.Value} {Settings.GetRace(r.Key).GetDisplayNameFor(r.Value)}"));
            goodsText.text = string.Join(", ", group.goods.Select(g => $"{g.amount} {Settings.GetGood(g.name).displayName.Text}"));
            pickButton.interactable = NewcomersService.CanPickOption(index);
        }
    }
}
