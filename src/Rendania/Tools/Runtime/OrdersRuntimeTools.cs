/*
 * Console command that lists every order name from settings, one per line after a header, built by
 * string concatenation.
 */
using Rendania.Model.Orders;
using Rendania.Services;
using Rendania.Services.Orders;
using QFSW.QC;

namespace Rendania.Tools.Runtime
{
	public class OrdersRuntimeTools : Serviceable
	{
		[Command("orders.list", "Lists the names of all orders.")]
		public static string ListOrders()
		{
			string orders = "Orders:";

			foreach (var order in Settings.orders)
			{
				orders += $"\n{order.Name}";
			}

			return orders;
		}
	}
}
