/*
 * Copies every Unity log message into Player.log under the profile's persistent data path. This
 * runs only in experimental builds outside the editor that have no separate experimental app. At
 * loading, the previous run's log is first moved to Player-prev.log, then the path is stored, then
 * the handler subscribes to Application.logMessageReceived.
 */
using System.IO;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Rendania.Services
{
	public class ExperimentalLogsService : Service, IExperimentalLogsService
	{
		private const string LogFile = "Player.log";
		private const string PrevLogFile = "Player-prev.log";

		private string path;

		//	--- Init

		protected override UniTask OnLoading()
		{
			if (!Serviceable.Build.isExperimental || Serviceable.Build.HasSeparateExperimentalApp() || Application.isEditor)
			{
				return base.OnLoading();
			}

			CreatePrev();
			PreparePath();
			Subsribe();

			return base.OnLoading();
		}

		//	--- Operations

		private void CreatePrev()
		{
			// The old copy is deleted first because File.Move fails when the destination already
			// exists.
			if (File.Exists(GetPrevLogPath()))
			{
				File.Delete(GetPrevLogPath());
			}

			if (File.Exists(GetLogPath()))
			{
				File.Move(GetLogPath(), GetPrevLogPath());
			}
		}

		private void PreparePath()
		{
			path = GetLogPath();
		}

		private void Subsribe()
		{
			Application.logMessageReceived += Log;
		}

		public void Log(string logString, string stackTrace, LogType type)
		{
			try
			{
				// Only the message text is appended, without the stack trace or type. Write errors
				// are swallowed so the log callback never throws.
				File.AppendAllText(path, logString + System.Environment.NewLine);
			}
			catch
			{
				// ignore
			}
		}

		private string GetLogPath()
		{
			return Path.Combine(Serviceable.ProfilesService.GetPersistentDataPath(), LogFile);
		}

		private string GetPrevLogPath()
		{
			return Path.Combine(Serviceable.ProfilesService.GetPersistentDataPath(), PrevLogFile);
		}
	}
}
