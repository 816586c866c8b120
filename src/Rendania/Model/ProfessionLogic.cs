/*
 * Serializable profession logic kinds: None is zero and the rest are spaced by ten, with 20, 50
 * and 70 unassigned.
 */
using System;

namespace Rendania.Model
{
    [Serializable]
    public enum ProfessionLogic
    {
        None = 0,
        Clerk = 10,
        Builder = 30,
        Farmer = 40,
        WorkshopWorker = 60,
        Miner = 80,
        FireKeeper = 90,
        Gatherer = 100,
        Forager = 110,
        CollectorWorker = 120,
        Scout = 130,
        BlightFighter = 140,
        Geologist = 150,
        RainCatcherWorker = 160,
    }
}
