/*
 * What to do with a corrupted save: back it up or delete it.
 */
namespace Rendania.Model.SaveSupport
{
    public enum SaveCorruptionDecision
    {
        Backup,
        Delete,
    }
}
