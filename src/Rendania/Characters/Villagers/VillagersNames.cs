/*
 * Two fixed pools of twenty male and twenty female first names, kept as public arrays for code
 * that chooses a name by gender.
 */
namespace Rendania.Characters.Villagers
{
    // names given to villagers of races that have no names of their own
    public static class VillagersNames
    {
        /// <summary>
        /// Indexed from zero to nineteen, so a random pick needs a range over the array's length.
        /// </summary>
        public static readonly string[] MaleNames =
        {
            "Aldric", "Bram", "Cedric", "Dorian", "Edmund", "Falk", "Gareth", "Hadric", "Ivo", "Jorin",
            "Kael", "Loric", "Merek", "Nolan", "Osric", "Perrin", "Roderic", "Stellan", "Tobin", "Wendel"
        };

        public static readonly string[] FemaleNames =
        {
            "Adela", "Brina", "Cerys", "Dalia", "Elin", "Freya", "Greta", "Hilde", "Isolde", "Jora",
            "Kira", "Liora", "Maren", "Nessa", "Odile", "Petra", "Rowena", "Sigrid", "Tamsin", "Wren"
        };
    }
}
