/*
 * Console commands to read, add, remove, fill, empty, trim and list goods in storage. Names are
 * matched ignoring case against a good's Name or its console id, then turned into the settings
 * Name before storage is touched. Add and remove take only positive amounts.
 */
using Rendania.Model;
using Rendania.Services;
using QFSW.QC;
using System;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class GoodsRuntimeTools : Serviceable
	{
		[Command("good.get", "Returns the amount of the given good in storage.")]
		public static int GetGoodAmount(string goodName)
		{
			Assert.IsTrue(IsValidGood(goodName), goodName + " does not exist in settings!");

			return StorageService.GetStorage().GetAmount(GetValidGoodName(goodName));
		}

		[Command("good.add", "Adds the given amount of a good to storage.")]
		public static void AddGood(string goodName, int amount)
		{
			Assert.IsTrue(IsValidGood(goodName), goodName + " does not exist in settings!");
			// Negative amounts are refused here rather than treated as removal.
			Assert.IsTrue(amount > 0, "For removing gooods use good.remove instead!");

			StorageService.GetStorage().Store(new Good(GetValidGoodName(goodName), amount));
		}

		[Command("good.remove", "Removes the given amount of a good from storage.")]
		public static void RemoveGood(string goodName, int amount)
		{
			Assert.IsTrue(IsValidGood(goodName), goodName + " does not exist in settings!");
			Assert.IsTrue(amount > 0, "For adding gooods use good.add instead!");

			RemoveGoodByName(GetValidGoodName(goodName), amount);
		}

		static void RemoveGoodByName(string goodName, int amount)
		{
			// Checks that storage holds the whole amount, reporting how much is there, before
			// removing it.
			Assert.IsTrue(StorageService.GetStorage().IsAvailable(new Good(goodName, amount)),
				$"Only {StorageService.GetStorage().GetAmount(goodName)} of {goodName} in storage!");

			StorageService.GetStorage().Remove(new Good(goodName, amount));
		}

		[Command("good.add-all", "Adds 777 of every good to storage.")]
		public static void AddAllGoods()
		{
			foreach (var good in Settings.Goods)
			{
				// Each good gets 777 added on top of what is already stored.
				StorageService.GetStorage().Store(new Good(good.Name, 777));
			}
		}

		[Command("good.remove-all", "Removes every good from the main storage.")]
		public static void RemoveAllGoods()
		{
			// The empty and trim commands work on the main storage, while the single-good commands
			// go through GetStorage.
			var storage = StorageService.Main;
			foreach (var good in Settings.Goods)
			{
				var amount = storage.GetAmount(good.Name);
				// Only goods that are present are removed, so no zero-amount removal is issued.
				if (amount > 0)
				{
					storage.Remove(new Good(good.Name, amount));
				}
			}
		}

		[Command("good.normalize-all", "Cuts every good in the main storage down to a random amount between 30 and 90.")]
		public static void NormalizeAllGoods()
		{
			var storage = StorageService.Main;
			foreach (var good in Settings.Goods)
			{
				// A fresh target is rolled for each good. With a target of 50, 80 stored drops to
				// 50, while 40 stored gives max(0, -10) = 0 and stays.
				var wanted = RNG.Int(30, 90);
				var amount = storage.GetAmount(good.Name);
				var toRemove = Mathf.Max(0, amount - wanted);
				if (toRemove > 0)
				{
					storage.Remove(new Good(good.Name, toRemove));
				}
			}
		}

		[Command("good.list", "Lists the names of all goods.")]
		public static string ListGoods()
		{
			string goods = "Goods:";

			foreach (var good in Settings.Goods)
			{
				goods += $"\n{good.Name}";
			}

			return goods;
		}

		static bool IsValidGood(string goodName) => GetGood(goodName) != null;

		/// <summary>
		/// Array.Find returns the first good matching either field, or null when none does.
		/// </summary>
		static GoodModel GetGood(string goodName)
		{
			return Array.Find(Settings.Goods, g => g.Name.ToLower() == goodName.ToLower() ||
				g.consoleId.ToLower() == goodName.ToLower());
		}

		static string GetValidGoodName(string goodName) => GetGood(goodName).Name;
	}
}
