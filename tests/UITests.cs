/*
 * Exercises the widget classes on bare GameObjects without booting the app: buttons and their
 * listeners, colour and image buttons, label buttons, sprite animations alone and in a set, the
 * recycling grid, and hyperlinks. Each test resets the frame clock, then drives the widgets with
 * UICamera.Touch and Frame steps. Atlas gives each sprite a width of 10 per character of its name,
 * so a width in an assertion tells which sprite was applied.
 */
using System.Collections.Generic;
using Game.Extension.Utils;
using UnityEngine;
using Xunit;

public class UITests
{
    /// <summary>
    /// Makes the protected OnClick callable, so the test can click after the object is destroyed.
    /// </summary>
    class Btn : UITapButtonEx { public void Click() { OnClick(); } }

    /// <summary>
    /// Records the value that the link hands over.
    /// </summary>
    class Source : HyperLinkSource { public string got; protected override void OnLinkTo(HyperLink l, string v) { got = v; } }

    static UIAtlas Atlas(params string[] names)
    {
        UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        // For example, "prs" gets width 30.
        foreach (string n in names) atlas.spriteList.Add(new UISpriteData { name = n, width = 10 * n.Length });
        return atlas;
    }

    static UISpriteAnimationEx Anim(GameObject parent, string prefix, UIAtlas atlas)
    {
        UISpriteAnimationEx a = UnityUtils.AddComponentAsChild<UISpriteAnimationEx>(prefix, parent);
        a.GetComponent<UISprite>().atlas = atlas;
        a.namePrefix = prefix;
        // In the traces below, each 0.1 s step advances one frame.
        a.framesPerSecond = 10;
        return a;
    }

    static UIGridItem Item(UIGridEx grid, int n)
    {
        // Returns null when no live item currently holds that index.
        return System.Array.Find(grid.GetComponentsInChildren<UIGridItem>(), i => i.index == n);
    }

    [Fact]
    public void ButtonEventsReachListenersWhileEnabled()
    {
        Frame.Reset();
        var go = new GameObject("B");
        Btn b = go.AddComponent<Btn>();
        b.param = 7;
        var log = new List<string>();
        // Both click listeners run, in the order they were added.
        b._ClickListener += p => log.Add("c" + p);
        b._ClickListener += p => log.Add("C" + p);
        b._PressListener += (d, p) => log.Add("p" + d + p);
        b._DoubleClickListener += p => log.Add("d" + p);
        b._DragListener += (v, p) => log.Add("g" + v.y + p);
        b._DropListener += (o, p) => log.Add("o" + o.name + p);
        // A plain touch gives press down, press up and click: "pTrue7 pFalse7 c7 C7", with
        // parameter 7 passed to each.
        UICamera.Touch(go);
        UICamera.Touch(go, "OnDoubleClick");
        UICamera.Touch(go, "OnDrag", new Vector2(0f, 3f));
        UICamera.Touch(go, "OnDrop", go);
        b._IsEnable = false;
        // While disabled, the touch logs nothing, and deactivating the object leaves it disabled.
        UICamera.Touch(go);
        go.SetActive(false);
        Assert.False(b._IsEnable);
        go.SetActive(true);
        UICamera.Touch(go, "OnDoubleClick");
        // After Destroy and a frame, a direct click adds nothing. The final "d7" comes from the
        // double click after reactivation.
        Object.Destroy(go);
        Frame.Step();
        b.Click();
        Assert.Equal("pTrue7 pFalse7 c7 C7 d7 g37 oB7 d7", string.Join(" ", log));
    }

    [Fact]
    public void ColorButtonStates()
    {
        Frame.Reset();
        var go = new GameObject("C");
        UISprite s = go.AddComponent<UISprite>();
        UIColorButtonEx b = go.AddComponent<UIColorButtonEx>();
        b.hoverColor = Color.black;
        b.pressColor = Color.clear;
        // Press shows pressColor, a click leaves the hover colour, hover off returns to white, and
        // disabling tints to (0, 1, 1).
        UICamera.Touch(go, "OnPress", true);
        Assert.Equal(Color.clear, s.color);
        UICamera.Touch(go);
        Assert.Equal(Color.black, s.color);
        UICamera.Touch(go, "OnHover", false);
        Assert.Equal(Color.white, s.color);
        b._IsEnable = false;
        UICamera.Touch(go);
        Assert.Equal(new Color(0f, 1f, 1f), s.color);
    }

    [Fact]
    public void ImageButtonStates()
    {
        Frame.Reset();
        var go = new GameObject("I");
        UISprite s = go.AddComponent<UISprite>();
        s.atlas = Atlas("n", "hv", "prs", "dis_");
        UIImageButtonEx b = go.AddComponent<UIImageButtonEx>();
        b.normalSprite = "n";
        b.hoverSprite = "hv";
        b.pressedSprite = "prs";
        b.disabledSprite = "dis_";
        // The same states as sprites: press "prs", click "hv", hover off "n", disabled "dis_",
        // each checked through its width.
        UICamera.Touch(go, "OnPress", true);
        Assert.Equal("prs30", s.spriteName + s.width);
        UICamera.Touch(go);
        Assert.Equal("hv20", s.spriteName + s.width);
        UICamera.Touch(go, "OnHover", false);
        Assert.Equal("n10", s.spriteName + s.width);
        b._IsEnable = false;
        Assert.Equal("dis_40", s.spriteName + s.width);
        // With greyWhenDisabled set, the disabled button is also tinted (0, 1, 1).
        b.greyWhenDisabled = true;
        b._IsEnable = false;
        Assert.Equal(new Color(0f, 1f, 1f), s.color);
    }

    [Fact]
    public void LabelButtonText()
    {
        Frame.Reset();
        UILabelButtonEx b = new GameObject("L").AddComponent<UILabelButtonEx>();
        b._ClickListener += p => b.SetTextContent("Go");
        // The first click goes through with no text label set. Once textLabel is set, the
        // listener's text lands on it.
        UICamera.Touch(b.gameObject);
        b.textLabel = b.gameObject.AddComponent<UILabel>();
        UICamera.Touch(b.gameObject);
        Assert.Equal("Go", b.textLabel.text);
    }

    [Fact]
    public void SpriteAnimationFrames()
    {
        Frame.Reset();
        // "idle" lacks the prefix and never shows in the trace; the frames cycle through run1,
        // run22 and run333.
        UISpriteAnimationEx a = Anim(new GameObject("A"), "run", Atlas("run333", "run1", "idle", "run22"));
        UISprite s = a.GetComponent<UISprite>();
        a.delayStartTime = 0.2f;
        int wraps = 0;
        a._OnceFinishedListener += () => wraps++;
        string seen = "";
        // Nothing shows for the first three steps under the 0.2 s delay. Then come run22, run333
        // and run1, as the wrap count reaches 1. With loop off from the eighth step, the animation
        // stays on run333 and the count reaches 2.
        for (int i = 0; i < 10; ++i)
        {
            a.loop = i < 7;
            Frame.Step(0.1f);
            seen += " " + s.spriteName + wraps;
        }
        Assert.Equal(" 0 0 0 run220 run3330 run11 run221 run3331 run3332 run3332", seen);
        // Reset shows the first frame, run1 (width 40); 0.25 s later, in 0.1 s steps, it is on
        // run22.
        a.Reset();
        Assert.Equal("run140", s.spriteName + s.width);
        Frame.Run(0.25f, 0.1f);
        Assert.Equal("run22", s.spriteName);
    }

    [Fact]
    public void SpriteAnimationSetInTurn()
    {
        Frame.Reset();
        var root = new GameObject("Set");
        root.SetActive(false);
        UISpriteAnimationExSet set = root.AddComponent<UISpriteAnimationExSet>();
        set.spriteAnimations = new[] { Anim(root, "a", Atlas("a1", "a2")), Anim(root, "b", Atlas("b1", "b2")) };
        root.SetActive(true);
        set.ResetAnimations();
        int done = 0;
        set._OnAnimationFinished += () => done++;
        // The two animations play in turn: "a" for two steps, "b" for three. After that,
        // GameObject.Find, which only finds active objects, finds neither, and finished has fired
        // once.
        set.StartAnimations();
        string seen = "";
        for (int i = 0; i < 8; ++i)
        {
            Frame.Step(0.1f);
            seen += " " + (GameObject.Find("a") ? "a" : "") + (GameObject.Find("b") ? "b" : "") + done;
        }
        Assert.Equal(" a0 a0 b0 b0 b0 1 1 1", seen);
    }

    [Fact]
    public void GridRecyclesItemsAsTheViewScrolls()
    {
        Frame.Reset();
        // A 300-unit clip with 100-unit cells over 20 items: after a 250-unit drag, items 0 to 6
        // have been filled, yet only five item objects exist.
        UIScrollViewEx view = new GameObject("View").AddComponent<UIScrollViewEx>();
        view.movement = UIScrollView.Movement.Vertical;
        view.panel.baseClipRegion = new Vector4(0f, 0f, 300f, 300f);
        UIGridEx grid = UnityUtils.AddComponentAsChild<UIGridEx>("Grid", view.gameObject);
        grid._GridItemPrefab = "GUI/Widget/GridItem";
        grid._Movement = UIScrollView.Movement.Vertical;
        grid._GridType = GRID_TYPE.FIXED;
        grid.arrangement = UIGrid.Arrangement.Vertical;
        grid.cellHeight = 100f;
        grid._BoundWidget = UnityUtils.AddComponentAsChild<UIWidget>("Bound", view.gameObject);
        string filled = "";
        grid._OnFillGridItem = item => filled += " " + item.index;
        grid.Create(view, 20);
        UICamera.Touch(Item(grid, 0).gameObject, "OnDrag", new Vector2(0f, 250f));
        Assert.Equal(" 0 1 2 3 4 5 6", filled);
        Assert.Equal(5, grid.GetComponentsInChildren<UIGridItem>().Length);

        // Selecting 11 and scrolling to 10 fills items 10 to 14 twice, once on the scroll and once
        // on refresh. Item 11 sits at 11 × -100 = -1100.
        grid.NotifyItemSelected(11);
        grid.ScrollTo(10);
        grid.RefreshGridItems();
        Frame.Step();
        Assert.Equal(" 0 1 2 3 4 5 6 10 11 12 13 14 10 11 12 13 14", filled);
        Assert.True(Item(grid, 11)._IsSelected);
        Assert.Equal(-1100f, Item(grid, 11).transform.localPosition.y);
        // Extending by 5 makes the bound 25 cells of 100, a height of 2500.
        grid.Extends(5);
        Assert.Equal(2500, grid._BoundWidget.height);

        // Sideways, two to a column: forward moves the content left, to the target's column.
        grid._Movement = UIScrollView.Movement.Horizontal;
        grid.maxPerLine = 2;
        grid.cellWidth = 100f;
        grid._ItemGaps = new Vector2(10f, 0f);
        // With 40 items, two per column and columns 100 + 10 apart, item 21 sits in column 10, row
        // 1: x = 10 × 110 = 1100, y = -100.
        grid.Create(view, 40);
        filled = "";
        grid.ScrollTo(21);
        Frame.Step();
        Assert.Equal(" 20 21 22 23 24 25 26 27", filled);
        Assert.Equal(new Vector3(1100f, -100f, 0f), Item(grid, 21).transform.localPosition);

        grid._GridType = GRID_TYPE.NORMAL;
        grid.maxPerLine = 0;
        grid._ItemGaps = Vector2.zero;
        // A normal grid of three items plus one added gives a bound of 4 × 100 = 400 and puts item
        // 3 at -300.
        grid.Create(view, 3);
        grid.AddGridItem(true, false);
        grid.RecalcBounds();
        grid.gameObject.AddComponent<RepositionUIGrid>();
        Assert.Equal(400, grid._BoundWidget.height);
        Assert.Equal(-300f, Item(grid, 3).transform.localPosition.y);
    }

    [Fact]
    public void HyperLinkReachesItsSource()
    {
        Frame.Reset();
        var go = new GameObject("Link");
        go.AddComponent<BoxCollider>();
        HyperLink link = go.AddComponent<HyperLink>();
        var source = new Source();
        // A touch before PrepareLink delivers nothing.
        UICamera.Touch(go);
        source.PrepareLink(link, "hero:3");
        UICamera.Touch(go);
        Assert.Equal("hero:3", source.got);
        source.got = null;
        // After links are disabled, an empty parameter set leaves them disabled, so the last touch
        // delivers nothing.
        source.Translate(HashParameters.Build("enableLink", false));
        source.Translate(new HashParameters());
        UICamera.Touch(go);
        Assert.Null(source.got);
    }
}
