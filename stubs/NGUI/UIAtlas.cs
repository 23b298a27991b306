// Stand-in for NGUI's UIAtlas. An atlas is a placeholder prefab `<path>.prefab` whose root (named as the file) has a UIAtlas; its sprite list is `<path>.txt`, lines `spriteName width height`.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    List<UISpriteData> sprites;

    public List<UISpriteData> spriteList
    {
        get
        {
            if (sprites == null)
            {
                sprites = new List<UISpriteData>();
                foreach (string prefab in Directory.GetFiles(Resources.root, name + ".prefab", SearchOption.AllDirectories))
                {
                    string list = Path.ChangeExtension(prefab, "txt");
                    foreach (string line in File.Exists(list) ? File.ReadAllLines(list) : new string[0])
                    {
                        string[] w = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
                        if (w.Length == 3)
                        {
                            sprites.Add(new UISpriteData { name = w[0], width = int.Parse(w[1]), height = int.Parse(w[2]) });
                        }
                    }
                }
            }
            return sprites;
        }
    }
}

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}
