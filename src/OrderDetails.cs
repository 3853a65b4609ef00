/*
 * Tags a queued order with its kind. Each subclass sets type in its constructor and keeps the
 * runtime data together with the static detail for that item. Callers can check Type before
 * casting to the matching subclass.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

using Lanretor.AssetLocation;

public class OrderData {
    protected OrderType type;

    public OrderData() {}

    public OrderType Type { get { return type; } }

    /// <summary>
    /// Only resets the type to None; the data and detail references stay in place.
    /// </summary>
    public void Destroy() {
        type = OrderType.None;
    }
}
    
public class DrinkOrderData : OrderData {
    CupData data;
    CupDetail cupDetail;

    /// <summary>
    /// Setting type here is what lets a caller tell a drink order apart from a plain OrderData.
    /// </summary>
    public DrinkOrderData(CupData data, CupDetail detail) {
        type = OrderType.Cup;
        this.data = data;
        this.cupDetail = detail;
    }

    public CupData Data { get { return data; } }
    public CupDetail CupDetail { get { return cupDetail; } }
}

public class SnackOrderData : OrderData {
    SnackDetail detail;
    SnackData data;

    public SnackOrderData(SnackData data, SnackDetail detail) {
        type = OrderType.Snack;
        this.data = data;
        this.detail = detail;
    }

    public SnackDetail Detail { get { return detail; } }
    public SnackData Data { get { return data; } }
}

public class BoosterOrderData : OrderData {
    BoosterDetail detail;
    BoosterData data;
    public BoosterOrderData(BoosterData data, BoosterDetail detail) {
        type = OrderType.Booster;
        this.data = data;
        this.detail = detail;
    }

    public BoosterDetail Detail { get { return detail; } }
    public BoosterData Data { get { return data; } }
}
