using System.Collections.Generic;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// The names over the level's actors: "Activate.Name" puts a label with the name over its actor, shown while
/// the actor lives; the screen hides when no name is left.
/// </summary>
public class NameInterface : Interface
{
    private readonly Dictionary<UILabel, Actor> names = new Dictionary<UILabel, Actor>();

    private void Awake()
    {
        InterfaceManager.AddEventHandler("Activate.Name", OnActivate);
    }

    private void OnDestroy()
    {
        InterfaceManager.RemoveEventHandler("Activate.Name", OnActivate);
    }

    private void OnActivate(HashParameters parameters)
    {
        UILabel label = new GameObject("Name").AddComponent<UILabel>();
        label.transform.parent = _CachedTransform;
        label.text = parameters.Get<string>("name", null);
        names.Add(label, parameters.Get<Actor>("actor", null));
        Show(true);
    }

    private void Update()
    {
        foreach (KeyValuePair<UILabel, Actor> name in new List<KeyValuePair<UILabel, Actor>>(names))
        {
            if (null == name.Value || name.Value.IsDead())
            {
                names.Remove(name.Key);
                Destroy(name.Key.gameObject);
            }
            else
            {
                name.Key.transform.position = name.Value.GetPosition() + Vector3.up * 2f;
            }
        }
        if (0 == names.Count)
        {
            Show(false);
        }
    }
}
