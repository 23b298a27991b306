using System;
using System.Collections;
using System.Collections.Generic;
using Game.Extension.Utils;
using UnityEngine;

/// <summary>
/// Loads the assets a level names and makes its objects. Actors and effects are blank placeholder
/// objects with a collider for touches, so asset bundles play no part; an effect can be made only once its
/// asset has been preloaded.
/// </summary>
public class ObjectManager : TSingleton<ObjectManager>
{
    private readonly HashSet<string> loaded = new HashSet<string>();
    private MonoExtension loader;

    /// <summary>
    /// Loads the assets over the next frame, then calls onComplete.
    /// </summary>
    public void Preload(List<string> list, Action onComplete)
    {
        if (null == loader)
        {
            loader = new GameObject("_ObjectLoader").AddComponent<MonoExtension>();
        }
        loader.StartCoroutine(Load(list, onComplete));
    }

    private IEnumerator Load(List<string> list, Action onComplete)
    {
        yield return null;
        loaded.UnionWith(list);
        onComplete();
    }

    public Boss CreateWorldBoss(uint id, Vector3 position, Quaternion rotation)
    {
        return CreateActor<Boss>(id, position, rotation);
    }

    public T CreateActor<T>(uint id, Vector3 position, Quaternion rotation) where T : Actor
    {
        T actor = new GameObject("Actor_" + id).AddComponent<T>();
        actor._CachedGameObject.AddComponent<BoxCollider>();
        actor._CachedTransform.position = position;
        actor._CachedTransform.rotation = rotation;
        return actor;
    }

    public Chest CreateChest(int id, Vector3 position, Quaternion rotation)
    {
        Chest chest = new GameObject("Chest_" + id).AddComponent<Chest>();
        chest._CachedGameObject.AddComponent<BoxCollider>();
        chest._CachedTransform.position = position;
        chest._CachedTransform.rotation = rotation;
        return chest;
    }

    public bool CreateObjectInstance<T>(string bundleName, string assetName, out T instance) where T : ObjectInstance
    {
        instance = loaded.Contains(assetName) ? new GameObject(assetName).AddComponent<T>() : null;
        return null != instance;
    }
}
