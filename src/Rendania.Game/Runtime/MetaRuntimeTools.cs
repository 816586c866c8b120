using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Goals;
using Rendania.Model.Meta;
using Rendania.Services;
using Rendania.Services.Meta;
using Rendania.WorldMap;
using QFSW.QC;
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class MetaRuntimeTools : Serviceable
	{
		static string PrintAllConsoleCommands()
		{
			StringBuilder sb = new StringBuilder();

			var commands = Assembly.GetExecutingAssembly()
			.GetTypes()
			.SelectMany(t => t.GetMethods())
			.Where(m => m.GetCustomAttributes(typeof(CommandAttribute), false).Length > 0)
			.Select(m => m.GetCustomAttribute<CommandAttribute>())
			.ToArray();

			foreach (var m in commands)
			{
				sb.AppendLine($"{m.Alias} {m.Description}");
			}

			string logs = sb.ToString();

			GUIUtility.systemCopyBuffer = logs;

			return logs;
		}

		public static void SetLevel(int level)
		{
			var rewards = Settings.metaConfig.levels;
			for (int i = MetaStateService.Level.level; i < rewards.Length && i < level; i++)
			{
				foreach (var reward in rewards[i].rewards)
				{
					reward.Consume();
				}
			}

			MetaStateService.Level.level = level;
			MetaStateService.RebuildEmbarkBonuses();
		}

		public static int GetLevel()
		{
			return MetaStateService.Level.level;
		}

		public static void SetFinishedDifficulty(int index)
		{
			MetaStateService.Stats.highestWonDifficulty = index;
		}

		public static void SetExp(int exp)
		{
			MetaStateService.Level.exp = exp;
		}

		public static string GetDistance()
		{
			Assert.IsTrue(GameController != null, "This does nothing outside the game!");
			Assert.IsTrue(StateService.Loaded, "State not loaded yet!");

			return $"Playing on a field {StateService.Conditions.worldMapField}, {StateService.Conditions.worldMapField.CubicDistanceTo(Vector3Int.zero)} fields from Capital.";
		}

		public static void GrantMetaReward(string metaReward)
		{
			Settings.GetMetaReward(metaReward).Consume();
		}

		public static void UnlockEverything(bool onlyMeta = false)
		{
			try
			{
				CompleteMetaProgress();
				SetFinishedDifficulty(25);

				if (!onlyMeta)
				{
					ApplyRewardsDuringGameplay();
				}
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
			}
		}

		public static void UnlockDecorations()
		{
			foreach (var building in Settings.Buildings)
			{
				if (building is DecorationModel)
				{
					GameContentService.Unlock(building);
				}
			}
		}

		public static bool IsBuildingUnlocked(string name)
		{
			return MetaConditionsService.IsUnlocked(Settings.GetBuilding(name));
		}

		static void CompleteMetaProgress()
		{
			foreach (var s in Settings.capitalStructures)
			{
				foreach (var upgrade in s.upgrades)
				{
					Unlock(upgrade);
				}
			}

			foreach (var level in Settings.metaConfig.levels)
			{
				foreach (var reward in level.rewards)
				{
					reward.Consume();
				}
			}

			for (int i = MetaStateService.Level.level; i < Settings.metaConfig.levels.Length; i++)
			{
				foreach (var reward in Settings.metaConfig.levels[i].rewards)
				{
					reward.Consume();
				}
			}

			foreach (var goal in MetaStateService.Goals.goals)
			{
				foreach (var reward in Settings.GetGoal(goal.model).rewards)
				{
					if (reward is not ExpMetaRewardModel)
						reward.Consume();
				}
			}

			MetaStateService.Level.level = Settings.metaConfig.levels.Length - 1;
		}

		static void Unlock(CapitalUpgradeModel model)
		{
			if (MetaStateService.Capital.unlockedUpgrades.Contains(model.Name))
				return;

			MetaStateService.Capital.unlockedUpgrades.Add(model.Name);
			MetaStateService.Capital.currentCycleUnlockedUpgrades.Add(model.Name);
			foreach (var reward in model.rewards)
			{
				reward.Consume();
			}
		}

		static void ApplyRewardsDuringGameplay()
		{
			if (GameController == null)
				return;

			foreach (var building in MetaStateService.Content.buildings)
			{
				GameContentService.Unlock(Settings.GetBuilding(building));
			}

			foreach (var building in Settings.Buildings)
			{
				GameContentService.Unlock(building);
			}
		}
	}
}
