using UnityEngine;
using System.Collections.Generic;

using System;

/// <summary>
/// Basic sprite animation.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(UISprite))]
[AddComponentMenu("NGUI Extension/Sprite/UISpriteAnimationEx")]
public class UISpriteAnimationEx : MonoBehaviour
{
    [HideInInspector][SerializeField] private int mFPS = 30;
    [HideInInspector][SerializeField] private string mPrefix = string.Empty;
    [HideInInspector][SerializeField] private bool mLoop = true;   
    /// <summary>
    /// Only Reset sets this back to true once a non-looping run has ended.
    /// </summary>
    private bool mActive = true;
    private bool mIgnoreTimeScale = true; 
    private List<string> mSpriteNames = new List<string>();
    private UISprite mSprite;
    private float mDelta = 0f;
    private int mIndex = 0;


    public bool makePixelPerfect = false;

    private event Action onceFinishedEvent = null;
    public event Action _OnceFinishedListener
    {
        add { onceFinishedEvent += value; }
        remove { onceFinishedEvent -= value; }
    }

	/// <summary>
	/// Number of frames in the animation.
	/// </summary>

	public int frames { get { return mSpriteNames.Count; } }

	/// <summary>
	/// Animation framerate.
	/// </summary>

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

	/// <summary>
	/// Set the name prefix used to filter sprites from the atlas.
	/// </summary>

	public string namePrefix { get { return mPrefix; }
		// Changing the prefix rebuilds the frame list at once; assigning the same value does
		// nothing.
		set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } }
	}

    public bool loop { get { return mLoop; } set { mLoop = value; } }

	/// <summary>
	/// Whether the animation will ignore Time.timeScale. Disable if you want to pause the animation by setting Time.timeScale = 0
	/// </summary>

	public bool ignoreTime { get { return mIgnoreTimeScale; } set { mIgnoreTimeScale = value; } }

	/// <summary>
	/// Is the animation still playing?
	/// </summary>

	public bool isPlaying { get { return mActive;} }

	/// <summary>
	/// Get the sprite list when starting.
	/// </summary>

	void Start() { RebuildSpriteList(); }

    public float delayStartTime = 0f;
    private float elapsedTime = 0f;

	/// <summary>
	/// Advance the sprite animation process.
	/// </summary>

	void Update ()
	{
        // Nothing advances until delayStartTime seconds of scaled time have passed. Reset restarts
        // this delay.
        if (elapsedTime < delayStartTime)
        {
            elapsedTime += Time.deltaTime;
            return;
        }

        elapsedTime += Time.deltaTime;

		// With a single frame, zero fps or in edit mode, the sprite is left unchanged.
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
		{
            // Uses unscaled time by default, so the animation keeps playing while Time.timeScale
            // is 0.
            mDelta += mIgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
			float rate = 1f / mFPS;

			// At most one frame advances per Update. At 30 fps, a 0.1 s update moves one frame and
			// the remainder stays in mDelta for later updates.
			if (rate < mDelta)
			{
				mDelta = (rate > 0f) ? mDelta - rate : 0f;
                ++mIndex;

				// onceFinishedEvent fires at every wrap, looping or not. A non-looping animation
				// stops here and keeps showing its last frame.
				if (mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					mActive = loop;

                    if (null != onceFinishedEvent)
                    {
                        onceFinishedEvent();
                    }
				}

				if (mActive)
				{
                    mSprite.spriteName = mSpriteNames[mIndex];
					
					if (makePixelPerfect)
                    {
                        mSprite.MakePixelPerfect();
					}
				}
			}
		}
	}

    void OnDestroy()
    {
        if (null != mSpriteNames)
        {
            mSpriteNames.Clear();
            mSpriteNames = null;
        }

        onceFinishedEvent = null;
    }
	/// <summary>
	/// Rebuild the sprite list.
	/// </summary>

	void RebuildSpriteList ()
	{
        // Frames are all atlas sprites starting with the prefix, or every sprite when the prefix
        // is empty. They are sorted by name, so frame order follows the naming. The list is built
        // in Start and on prefix changes only.
        if (null == mSprite)
		{
			mSprite = GetComponent<UISprite>();
		}

		mSpriteNames.Clear();
        if (null != mSprite && null != mSprite.atlas)
		{
            List<UISpriteData> sprites = mSprite.atlas.spriteList;
			for (int i = 0, imax = sprites.Count; i < imax; i++)
			{
                UISpriteData sprite = sprites[i];
				if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}
			mSpriteNames.Sort();
		}
	}

	/// <summary>
	/// Reset the animation to the beginning.
	/// </summary>

	public void Reset()
	{
		// Restarts at frame 0 along with the start delay. The first frame is shown at once only if
		// the sprite has been found and frames exist.
		mActive = true;
		mIndex = 0;
        elapsedTime = 0f;

		if (mSprite != null && mSpriteNames.Count > 0)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
			mSprite.MakePixelPerfect();
		}
	}
}
