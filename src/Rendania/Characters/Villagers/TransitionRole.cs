namespace Rendania.Characters.Villagers
{
    // Held by a villager for the few frames of changing its profession: it takes no tasks and can't rest.
    public class TransitionRole : Role
    {
        private readonly string profession;

        public TransitionRole(string profession, Villager villager) : base(villager)
        {
            this.profession = profession;
        }

        /// <summary>
        /// If called anyway, it starts no task and only logs.
        /// </summary>
        public override void LookForNewTask() => LogInfo($"{this} takes no tasks while changing profession");

        /// <summary>
        /// Not ready and unable to rest, whatever isBusy says.
        /// </summary>
        public override bool IsReadyForTask() => false;

        public override bool CanRest() => false;

        public override string GetState() => $"{this} changing profession to {profession}";
    }
}
