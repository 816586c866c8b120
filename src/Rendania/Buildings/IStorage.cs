/*
 * Storage of goods by name that lets an owner id lock a good and later take it.
 */
using Rendania.Model;

namespace Rendania.Buildings {
public interface IStorage {
  Building Owner { get; }

  int GetAmount(string goodName);
  bool IsAvailable(Good good);
  void Store(Good good);
  void Lock(int owner, Good good);
  Good Take(int owner);
}
}
