/*
 * Awake sets up a vertical scroll view clipped to 600 by 400 and a grid of shop item prefabs 100
 * high, then listens for "Activate.Shop". Each activation reloads the items and focus ids before
 * grid.Create, since the grid's fill callback reads both by item index. Buy, called from a clicked
 * item, goes on only for RMB items and writes the platform's answer into the Result label.
 */
using System.Collections.Generic;
using Game.Data;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// The shop: "Activate.Shop" lists the items of its category in the grid, marking those it focuses on. An item
/// priced in real money is bought through the platform's Pay, and the shop shows the answer.
/// </summary>
public class ShopInterface : GameLayerInterface
{
    private List<ShopItemData> items;
    private List<uint> focused;
    private UIScrollViewEx view;
    private UIGridEx grid;

    private void Awake()
    {
        view = GetComponentInChildren<UIScrollViewEx>();
        view.movement = UIScrollView.Movement.Vertical;
        view.panel.baseClipRegion = new Vector4(0f, 0f, 600f, 400f);
        grid = UnityUtils.AddComponentAsChild<UIGridEx>("Grid", view.gameObject);
        grid._GridItemPrefab = "GUI/Widget/ShopGridItem";
        grid._Movement = UIScrollView.Movement.Vertical;
        grid.cellHeight = 100f;
        grid._BoundWidget = view.transform.Find("Bound").GetComponent<UIWidget>();
        grid._OnFillGridItem = item => item.GetComponent<ShopGridItem>().Set(items[item.index], focused.Contains(items[item.index].id));
        InterfaceManager.AddEventHandler("Activate.Shop", OnActivate);
    }

    private void OnDestroy()
    {
        InterfaceManager.RemoveEventHandler("Activate.Shop", OnActivate);
    }

    private void OnActivate(HashParameters parameters)
    {
        items = DataManager._Get.GetShopItems(parameters.Get<SHOP_ITEM_CATEGORY>("category"));
        // focusOnList wins when given; otherwise the list holds just focusOn, or 0 without it, so
        // focusOn 7 marks only item 7.
        focused = parameters.Get("focusOnList", new List<uint> { parameters.Get("focusOn", 0u) });
        SetLabelText(_CachedTransform.Find("Result").GetComponent<UILabel>(), "");
        grid.Create(view, items.Count);
    }

    public void Buy(ShopItemData item)
    {
        if (item.moneyType != SHOP_MONEY_TYPE.RMB)
        {
            return;
        }
        // Buys a quantity of one, passing the id as int.
        GlobalMonoSingleton<AppManager>._Get._PlatformSDK.Pay(item.name, (int)item.id, 1, answer =>
            SetLabelText(_CachedTransform.Find("Result").GetComponent<UILabel>(),
                string.Format(Localization.Localize(answer.Get<bool>("result") ? "UI_SHOP_PAID" : "UI_SHOP_UNPAID"), item.name)));
    }
}
