/*
 * Writes an object as indented JSON to a temp file in the target's directory, then rotates files:
 * the old backup and any legacy temp or backup files are deleted, the current main file becomes
 * the backup, and the temp file is moved into the main path. Reads turn a file back into the
 * requested type, and the backup path is always built from the main file name without its
 * extension plus the backup suffix. Save, load and copy retry on any exception by calling
 * themselves with one fewer retry, rethrowing at zero, so the default of 3 gives up to four
 * attempts.
 */
using System.IO;
using Newtonsoft.Json;

namespace Rendania.Services
{
  public static class JsonIO
  {
    /// <summary>
    /// Old-format names, used only to find and delete leftovers in the save directory.
    /// </summary>
    private const string Legacy_TempFileName = "temp_save.json";
    private const string Legacy_BackupFileSufix = "_Backup.json";

    /// <summary>
    /// The temp name is fixed per directory, not derived from the main file name.
    /// </summary>
    private const string TempFileName = "temp_save.save";
    private const string BackupFileSufix = "_Backup.save";

    public static void SaveToFile(object obj, string path, int retries = 3)
    {
      try
      {
        // When this debug switch is on, every attempt throws, so the retries run out and the
        // exception reaches the caller.
        if (DebugModes.IOException)
          throw new IOException("Debug exception.");

        ExecuteSaveToFile(obj, path);
      }
      catch
      {
        if (retries <= 0)
          throw;

        retries--;
        SaveToFile(obj, path, retries);
      }
    }

    private static void ExecuteSaveToFile(object obj, string path)
    {
      var fileName = Path.GetFileName(path);
      var path_dir = Path.GetDirectoryName(path);

      string path_tempFile = Path.Combine(path_dir, TempFileName);
      // For ".../MetaSave.save" the backup is ".../MetaSave_Backup.save" in the same directory.
      string path_backupFile = Path.Combine(path_dir, GetBackupNameFor(fileName));

      // Paths to legacy files most be cleaned from dir
      string path_tempFile_legacy = Path.Combine(path_dir, Legacy_TempFileName);
      string path_backupFile_legacy = Path.Combine(path_dir, GetLegacyBackupNameFor(fileName));

      EnsureDirectory(path_dir);
      WriteToTemp(obj, path_tempFile);
      // The old backup must be gone before the main file is moved onto its name, because File.Move
      // fails when the destination already exists.
      RemovePrevBackup(path_backupFile);
      RemoveLegacyFiles(path_tempFile_legacy, path_backupFile_legacy);
      // The temp file is complete before the main file is touched, so until this step the previous
      // save remains in place.
      RenamePrevToBackup(path, path_backupFile);
      RenameTempToMain(path_tempFile, path);
    }

    private static void EnsureDirectory(string directoryPath)
    {
      Directory.CreateDirectory(directoryPath);
    }

    private static void WriteToTemp(object obj, string tempFilePath)
    {
      var serializer = new JsonSerializer()
      {
        Formatting = Formatting.Indented,
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
      };
      // CreateText overwrites a leftover temp file, and the using declaration closes it when this
      // method returns, before the moves run.
      using var file = File.CreateText(tempFilePath);
      serializer.Serialize(file, obj);
    }

    private static void RemovePrevBackup(string backupPath)
    {
      File.Delete(backupPath);
    }

    private static void RemoveLegacyFiles(string legacyTempFilePath, string legacyBackupPath)
    {
      if (File.Exists(legacyTempFilePath))
        File.Delete(legacyTempFilePath);

      if (File.Exists(legacyBackupPath))
        File.Delete(legacyBackupPath);
    }

    private static void RenamePrevToBackup(string mainPath, string backupPath)
    {
      // On the first save there is no main file yet, so no backup is made.
      if (!File.Exists(mainPath))
        return;

      File.Move(mainPath, backupPath);
    }

    private static void RenameTempToMain(string tempPath, string mainPath)
    {
      File.Move(tempPath, mainPath);
    }

    private static string GetBackupNameFor(string fileName)
    {
      return Path.GetFileNameWithoutExtension(fileName) + BackupFileSufix;
    }

    private static string GetLegacyBackupNameFor(string fileName)
    {
      return Path.GetFileNameWithoutExtension(fileName) + Legacy_BackupFileSufix;
    }

    public static T GetFromBackupFile<T>(string path)
    {
      return GetFromFile<T>(GetBackupPath(path));
    }

    public static T GetFromFile<T>(string path, int retries = 3)
    {
      try
      {
        return ExecuteGetFromFile<T>(path);
      }
      catch
      {
        if (retries <= 0)
          throw;

        retries--;
        return GetFromFile<T>(path, retries);
      }
    }

    /// <summary>
    /// A missing or unparsable file throws here, which GetFromFile retries and finally rethrows.
    /// </summary>
    private static T ExecuteGetFromFile<T>(string path)
    {
      using var file = File.OpenText(path);
      var serializer = new JsonSerializer();
      var obj = serializer.Deserialize(file, typeof(T));

      return (T)obj;
    }

    public static void CopyToFile(string sourcePath, string destinationPath, int retries = 3)
    {
      try
      {
        ExecuteCopyToFile(sourcePath, destinationPath);
      }
      catch
      {
        if (retries <= 0)
          throw;

        retries--;
        CopyToFile(sourcePath, destinationPath, retries);
      }
    }

    private static void ExecuteCopyToFile(string sourcePath, string destinationPath)
    {
      Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
      // The destination directory is created first, and an existing destination file is
      // overwritten.
      File.Copy(sourcePath, destinationPath, overwrite: true);
    }

    public static bool BackupExist(string path)
    {
      return File.Exists(GetBackupPath(path));
    }

    public static System.DateTime GetBackupDate(string path)
    {
      // GetLastWriteTime does not throw for a missing file but returns a fixed placeholder time,
      // so callers should check BackupExist first.
      return File.GetLastWriteTime(GetBackupPath(path));
    }

    private static string GetBackupPath(string path)
    {
      var fileName = Path.GetFileName(path);
      return Path.Combine(Path.GetDirectoryName(path), GetBackupNameFor(fileName));
    }
  }
}
