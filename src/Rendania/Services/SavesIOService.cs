/*
 * Reads JSON save files. When a read throws or yields null, it holds the caller until a decision
 * is made on the published corruption task. Observers of CorruptionTask see the pending task, and
 * the await ends when its completionSource is completed after the decision is set. A Backup
 * decision loads the backup copy. A Delete decision removes the file and returns default, so
 * callers must handle null.
 */
using Cysharp.Threading.Tasks;
using Debug = UnityEngine.Debug;
using Rendania.Model;
using Rendania.Model.SaveSupport;
using System;
using System.IO;
using UniRx;

namespace Rendania.Services
{
    public class SavesIOService : Service, ISavesIOService
    {
        public ReactiveProperty<SaveCorruptionTask> CorruptionTask { get; } =
            new ReactiveProperty<SaveCorruptionTask>();

        public async UniTask<T> Get<T>(string path, string fileDisplayNameKey)
        {
            try
            {
                var file = JsonIO.GetFromFile<T>(path);
                // A null result is handled the same way as a thrown read error.
                if (file != null)
                    return file;
                return await HandleCorruptionTask<T>(CreateSaveCorruptionTask(path, fileDisplayNameKey));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return await HandleCorruptionTask<T>(CreateSaveCorruptionTask(path, fileDisplayNameKey));
            }
        }

        private SaveCorruptionTask CreateSaveCorruptionTask(string path, string fileDisplayNameKey)
            => new SaveCorruptionTask
            {
                filePath = path,
                fileDisplayNameKey = fileDisplayNameKey,
                backupExist = JsonIO.BackupExist(path),
                backupDate = JsonIO.GetBackupDate(path),
                completionSource = new UniTaskCompletionSource(),
            };

        private async UniTask<T> HandleCorruptionTask<T>(SaveCorruptionTask task)
        {
            await WaitForDecision(task);
            switch (task.decision)
            {
                case SaveCorruptionDecision.Backup:
                    return LoadBackup<T>(task);
                case SaveCorruptionDecision.Delete:
                    return Delete<T>(task);
                default:
                    // Any other decision value throws, including an unset one.
                    throw new NotImplementedException(task.decision.ToString());
            }
        }

        private async UniTask WaitForDecision(SaveCorruptionTask task)
        {
            // The task stays published only for as long as the decision is pending, and it is
            // reset to null afterwards.
            CorruptionTask.Value = task;
            await task.completionSource.Task;
            CorruptionTask.Value = null;
        }

        private T LoadBackup<T>(SaveCorruptionTask task)
            => JsonIO.GetFromBackupFile<T>(task.filePath);

        private T Delete<T>(SaveCorruptionTask task)
        {
            // Only the main file is deleted; the backup is left in place, and the caller gets
            // default (null for reference types).
            File.Delete(task.filePath);
            return default;
        }
    }
}
