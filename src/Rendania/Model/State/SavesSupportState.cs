/*
 * Two support code strings and the meta currency rewards of the current run, with the rewards
 * starting empty.
 */
using System.Collections.Generic;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.State
{
    public class SavesSupportState
    {
        public string worldSupportCode;

        public string gameSupportCode;

        public List<MetaCurrency> currentRunRewards = new List<MetaCurrency>();
    }
}
