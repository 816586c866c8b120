/*
 * Pairs a trader with the callback invoked when an assault on it is picked.
 */
using System;
using Rendania.Model.Trade;

namespace Rendania.Services {

public class TraderAssaultRequest {
    public TraderModel trader;
    public Action onAssaultPicked;

    public TraderAssaultRequest(TraderModel trader, Action onAssaultPicked) {
        this.trader = trader;
        this.onAssaultPicked = onAssaultPicked;
    }
}

}
