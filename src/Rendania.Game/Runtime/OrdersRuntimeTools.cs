using Rendania.Model.Orders;
using Rendania.Services;
using Rendania.Services.Orders;

namespace Rendania.Tools.Runtime
{
	public class OrdersRuntimeTools : Serviceable
	{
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
