/*
 * Empty component class with no members, deriving from MB.
 */
namespace Rendania.Buildings {
public class HubView : MB {
}
}
