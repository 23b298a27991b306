// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UISlider): they keep their state; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public bool isVisible = true;

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    /// <summary>Corners around the centre (NGUI's default pivot): bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            Vector3 p = transform.position;
            float x = width / 2f, y = height / 2f;
            return new[] { p + new Vector3(-x, -y, 0f), p + new Vector3(-x, y, 0f), p + new Vector3(x, y, 0f), p + new Vector3(x, -y, 0f) };
        }
    }

    /// <summary>True when the visibility changed.</summary>
    public bool UpdateVisibility(bool visibleByPanel)
    {
        bool changed = isVisible != visibleByPanel;
        isVisible = visibleByPanel;
        return changed;
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    public float fillAmount = 1f;

    /// <summary>Takes the size of the sprite's entry in the atlas.</summary>
    public void MakePixelPerfect()
    {
        UISpriteData data = atlas == null ? null : atlas.spriteList.Find(s => s.name == spriteName);
        if (data != null)
        {
            width = data.width;
            height = data.height;
        }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    float sliderValue;

    public float value
    {
        get { return sliderValue; }
        set { sliderValue = Mathf.Clamp01(value); }
    }
}
