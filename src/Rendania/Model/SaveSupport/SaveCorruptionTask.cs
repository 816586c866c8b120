using System;
using Cysharp.Threading.Tasks;

namespace Rendania.Model.SaveSupport
{
    // A save file that could not be read, waiting for the player to decide what to do with it.
    public class SaveCorruptionTask
    {
        public string filePath;
        public string fileDisplayNameKey;
        public bool backupExist;
        public DateTime backupDate;
        public SaveCorruptionDecision decision;
        /// <summary>
        /// Code waiting on the player awaits this source; completing it resumes that code.
        /// </summary>
        public UniTaskCompletionSource completionSource;
    }
}
