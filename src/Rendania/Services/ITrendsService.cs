/*
 * Declares trend queries per good and per goods category: int array trends, current amounts, and
 * averages over a float period.
 */
namespace Rendania.Services {
public interface ITrendsService : IService {

  int[] GetGoodTrend(string goodName);
  int[] GetGoodsCategoryTrend(string categoryName);
  int GetGoodAmount(string goodName);
  int GetCategoryAmount(string categoryName);

  int GetGoodAverageAmount(string name, float periodAverageTime);
  int GetCategoryAverageAmount(string name, float periodAverageTime);

}
}
