namespace Rendania.Tutorial.Model
{
    /// <summary>
    /// Tutorial phase determine when given trigger should fire. It also acts like tutorial part counter,
    /// so we can continue tutorial from wherever we left.
    /// </summary>
    public enum TutorialPhase
    {
        // tut1       
        None = 0,
        /// <summary>
        /// Controllers compare phases numerically to clamp parts, so a new phase must lie inside
        /// its part's bounds. The gaps leave room for such additions.
        /// </summary>
        CameraControl = 10,
        Impatience = 20,
        Reputation = 30,
        ReputationPick = 35,
        TimeControl = 40,
        Wood = 50,
        Tut1End = 100,

        // tut2
        Tut2Input = 205,
        ResolveLow = 210,
        ResolveHigh = 220,
        Needs = 230,
        NeedsMany = 235,
        Moodlets = 240,
        Farm = 250,
        Tut2Goal = 260,
        Tut2End = 300,

        // tut3
        WorldIntro = 305,
        CapitalGoal = 310,
        CapitalUpgrade = 320,
        CycleIntro = 330,

        CyclePreFinish = 340,

        EmbarkIntro = 360,
        EmbarkCaravans = 370,
        EmbarkDifficulty = 380,
        EmbarkPoints = 390,
        WorldCTA = 395,
        WorldEnd = 400,

        // bounds of the tutorial parts as the tutorial services name them: the first game (from its loading on), the
        // second game, the world map's tutorial
        IntroStart = None,
        /// <summary>
        /// Aliases share the bound values. Enum.ToString on a shared value may print either name,
        /// for example in the phase log.
        /// </summary>
        WaitingAfterIntro = Tut1End,
        WorldEnd1 = Tut1End,
        BonfiresIntro = Tut2End,
        Tut2Start = Tut2End,
        BonfiresEnd = Tut2End,
        TrainerIntro1 = WorldEnd,
        CraftingEnd = WorldEnd,
    }
}
