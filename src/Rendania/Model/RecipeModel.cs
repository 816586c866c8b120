/*
 * Base for recipes. Each has a grade and tags, and subclasses report the name of the good they
 * produce.
 */
namespace Rendania.Model
{
    public abstract class RecipeModel : SO
    {
        public RecipeGradeModel grade;
        public ModelTag[] tags = new ModelTag[0];

        public abstract string GetProducedGood();

        public string GetGradeDescription() => grade.description.Text;
    }
}
