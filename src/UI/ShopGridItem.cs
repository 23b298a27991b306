using Game.Data;
using UnityEngine;

/// <summary>
/// An item of the shop's list, made from the prefab GUI/Widget/ShopGridItem: its name, price and money, and a
/// "recommended" mark when the shop focuses on it. A click on it buys it.
/// </summary>
public class ShopGridItem : MonoExtension
{
    public ShopItemData _Data;

    public void Set(ShopItemData data, bool focused)
    {
        _Data = data;
        GameLayerInterface.SetLabelText(_CachedTransform.Find("Name").GetComponent<UILabel>(), data.name);
        GameLayerInterface.SetMoney(_CachedTransform.Find("Price").GetComponent<UILabel>(), data.price);
        GameLayerInterface.SetMoneySprite(_CachedTransform.Find("Money").GetComponent<UISprite>(), data.moneyType);
        Transform focus = _CachedTransform.Find("Focus");
        GameLayerInterface.SetLabelText(focus.GetComponent<UILabel>(), Localization.Localize("UI_SHOP_FOCUS"));
        focus.gameObject.SetActive(focused);
    }

    private void OnClick()
    {
        GetComponentInParent<ShopInterface>().Buy(_Data);
    }
}
