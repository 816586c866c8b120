/*
 * Console commands for meta progression: listing commands, setting level, experience and highest
 * won difficulty, granting rewards and completing everything. A level change consumes the rewards
 * of the levels passed, then updates the target experience and rebuilds embark bonuses. Unlocking
 * everything chains CompleteMetaProgress, which unlocks capital upgrades, consumes level and goal
 * rewards and sets the top level, with ApplyRewardsDuringGameplay, which unlocks buildings only
 * while a game runs.
 */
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
		[Command("meta.print-commands", "Lists all console commands with their descriptions and copies the list to the clipboard.")]
		static string PrintAllConsoleCommands()
		{
			StringBuilder sb = new StringBuilder();

			// GetMethods without binding flags returns public methods only, so private commands
			// such as this one and property commands are not listed.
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

			// Copies the text to the system clipboard as well as returning it.
			GUIUtility.systemCopyBuffer = logs;

			return logs;
		}

		[Command("meta.set-level", "Sets the meta level, granting the rewards of the levels passed on the way.")]
		public static void SetLevel(int level)
		{
			var rewards = Settings.metaConfig.levels;
			// Consumes the rewards for indices from the current level up to the new one: at level
			// 2, setting 5 consumes levels 2, 3 and 4. Setting a lower level consumes nothing.
			for (int i = MetaStateService.Level.level; i < rewards.Length && i < level; i++)
			{
				foreach (var reward in rewards[i].rewards)
				{
					reward.Consume();
				}
			}

			MetaStateService.Level.level = level;
			// Math.Min keeps the index in range: with ten levels, setting 12 reads the expCeiling
			// of index 9, while level itself is stored as 12.
			MetaStateService.Level.targetExp = rewards[Math.Min(level, rewards.Length - 1)].expCeiling;
			MetaStateService.RebuildEmbarkBonuses();
		}

		[Command("meta.get-level", "Returns the meta level.")]
		public static int GetLevel()
		{
			return MetaStateService.Level.level;
		}

		[Command("meta.set-finished-difficulty", "Sets the highest difficulty won.")]
		public static void SetFinishedDifficulty(int index)
		{
			MetaStateService.Stats.highestWonDifficulty = index;
		}

		[Command("meta.set-exp", "Sets the experience of the current meta level.")]
		public static void SetExp(int exp)
		{
			// Experience is stored as given, not checked against targetExp.
			MetaStateService.Level.exp = exp;
		}

		[Command("meta.distance", "Returns the world map field of the current game and its distance from the Capital.")]
		public static string GetDistance()
		{
			// Needs a running game with its state loaded, since the field comes from the game's
			// conditions.
			Assert.IsTrue(GameController != null, "This does nothing outside the game!");
			Assert.IsTrue(StateService.Loaded, "State not loaded yet!");

			// The distance is the cubic distance from the field to the origin, which the message
			// calls the Capital.
			return $"Playing on a field {StateService.Conditions.worldMapField}, {StateService.Conditions.worldMapField.CubicDistanceTo(Vector3Int.zero)} fields from Capital.";
		}

		[Command("meta.grant-reward", "Grants the meta reward with the given name.")]
		public static void GrantMetaReward(string metaReward)
		{
			Settings.GetMetaReward(metaReward).Consume();
		}

		[Command("meta.unlock-everything", "Completes all meta progress, and unless only meta is asked, unlocks every building in the current game.")]
		public static void UnlockEverything(bool onlyMeta = false)
		{
			// Any exception is logged rather than thrown, so steps done before it stay applied.
			try
			{
				CompleteMetaProgress();
				// Stores 25 as the highest won difficulty index.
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

		[Command("meta.unlock-decorations", "Unlocks every decoration building.")]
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

		[Command("meta.is-building-unlocked", "Tells whether the building with the given name is unlocked in meta progress.")]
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

			// Consumes the rewards of levels from the current one to the last, after the loop
			// above has consumed every level's rewards.
			for (int i = MetaStateService.Level.level; i < Settings.metaConfig.levels.Length; i++)
			{
				foreach (var reward in Settings.metaConfig.levels[i].rewards)
				{
					reward.Consume();
				}
			}

			// Every goal is included, rewarded or not, and its completed and rewarded flags are
			// left as they are. Experience rewards are skipped.
			foreach (var goal in MetaStateService.Goals.goals)
			{
				foreach (var reward in Settings.GetGoal(goal.model).rewards)
				{
					if (reward is not ExpMetaRewardModel)
						reward.Consume();
				}
			}

			// The level ends at the last index of the level table.
			MetaStateService.Level.level = Settings.metaConfig.levels.Length - 1;
		}

		static void Unlock(CapitalUpgradeModel model)
		{
			// Returns early for an upgrade already unlocked, so its rewards are consumed only
			// once. New upgrades go into both the overall list and the current cycle list.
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
			// Outside a game there is nothing to unlock buildings in, so it returns.
			if (GameController == null)
				return;

			// Buildings from meta content are unlocked first, then every building in settings.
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
