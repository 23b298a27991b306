/*
 * Plays a list of sprite animations one after another by activating each animation's GameObject in
 * turn. When one raises its finished event, the previous one is deactivated at the end of the
 * frame and the next is shown. After the last one ends, _OnAnimationFinished fires once and is
 * cleared. Call ResetAnimations before StartAnimations to replay from the start.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
[AddComponentMenu("NGUI Extension/Sprite/UISpriteAnimationExSet")]
public class UISpriteAnimationExSet : MonoBehaviour
{
    public UISpriteAnimationEx[] spriteAnimations;

    private int currentIndex = 0;
    private UISpriteAnimationEx lastAnimation = null;
    public Action _OnAnimationFinished;

    void Awake()
    {
        for (int i = 0; i < spriteAnimations.Length; ++i)
        {
            // Subscribed for the component's lifetime and removed in OnDestroy.
            spriteAnimations[i]._OnceFinishedListener += OnSpriteAnimationFinished;
        }
    }

    void OnDestroy()
    {
        lastAnimation = null;

        for (int i = 0; i < spriteAnimations.Length; ++i)
        {
            spriteAnimations[i]._OnceFinishedListener -= OnSpriteAnimationFinished;
        }
    }

    public void ResetAnimations()
    {
        currentIndex = 0;
        lastAnimation = null;

        for (int i = 0; i < spriteAnimations.Length; ++i)
        {
            NGUITools.SetActive(spriteAnimations[i].gameObject, false);
        }
    }

    public void StartAnimations()
    {
        ShowNextAnimation();
    }

    private void ShowNextAnimation()
    {
        // Runs even when lastAnimation is null, and the coroutine then exits at once.
        StartCoroutine(DelayDeactive(lastAnimation));
        if (currentIndex < spriteAnimations.Length)
        {
            lastAnimation = spriteAnimations[currentIndex++];
            NGUITools.SetActive(lastAnimation.gameObject, true);
        }
    }

    private void OnSpriteAnimationFinished()
    {
        ShowNextAnimation();
    }

    private IEnumerator DelayDeactive(UISpriteAnimationEx spriteAnimation)
    {
        if(null == spriteAnimation)
        {
            yield break;
        }

        yield return new WaitForEndOfFrame();

        NGUITools.SetActive(spriteAnimation.gameObject, false);

        // Only the final animation's deactivation triggers the callback, because the index stops
        // advancing after the last one.
        if(currentIndex >= spriteAnimations.Length && spriteAnimation == lastAnimation && null != _OnAnimationFinished)
        {
            _OnAnimationFinished();
            _OnAnimationFinished = null;
        }
    }
}
