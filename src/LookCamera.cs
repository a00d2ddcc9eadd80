/*
 * Owns one sprite in a SpriteManager found by object name, and keeps it following this object's
 * transform. The sprite is created on first read or on enable, removed on deactivation or destroy,
 * and replaced when ReloadSprite gets a different name.
 */
using UnityEngine;

using Sprite = SpriteManager.Sprite;	//akward but needed

public class LookCamera : MonoBehaviour
{
	public string SpriteManagerName;
	SpriteManager mSpriteMgr;
	Sprite mSprite; 
	
	public Sprite Sprite
	{
		get
		{
			if ( mSprite == null)
			{
				LoadSprite();
			}
			return mSprite;
		}
	}
	public Sprite ReloadSprite(string name)
	{
		// The same name returns the current sprite without reloading, even when that is null.
		if ( SpriteManagerName == name)
		{
			return mSprite;
		}

		// The old sprite is removed from its manager before the name changes, because mSpriteMgr
		// is replaced on the next load.
		if ( mSprite != null)
		{
			mSpriteMgr.RemoveSprite(mSprite);
			mSprite = null;
		}

		SpriteManagerName = name;
		LoadSprite();
		return mSprite;
	}

	private void LoadSprite()
	{
		if ( ! string.IsNullOrEmpty(SpriteManagerName))
		{
			GameObject goSprite = GameObject.Find(SpriteManagerName);
			if ( goSprite != null)
			{
				mSpriteMgr = goSprite.GetComponent<SpriteManager>();
				mSpriteMgr.LoadAnimations();
				// The sprite is added at unit size with the manager's UV size, and then given
				// every animation the manager has.
				mSprite = mSpriteMgr.AddSprite (gameObject, 1f, 1f, Vector2.zero, mSpriteMgr.SpriteUvSize, true);
				mSpriteMgr.AddAllAnimationsTo(mSprite);
				mSprite.Transform();
			}
			else
			{
				Debug.LogError( string.Format("SpriteManager '{0}' cannot be found in object '{1}'", SpriteManagerName, this));
			}
		}
	}

	void OnDisable()
	{
		// Only deactivating this object itself removes the sprite; disabling just the component,
		// or deactivating a parent, keeps it.
		if ( ! gameObject.activeSelf)
		{
			DestroySprite();
		}
	}

	void OnEnable()
	{
		if(gameObject.activeSelf && mSprite == null)
		{
			LoadSprite();
		}
	}

	void OnDestroy()
	{
		DestroySprite();
	}

	public void DestroySprite()
	{
		if (mSprite != null)
		{
			mSpriteMgr.RemoveSprite(mSprite);
			mSprite = null;
		}
	}

	
	void OnDrawGizmos() 
	{
		Stats.DrawQuad(transform);
	}
	
	
	void Start()
	{
	
	}
	
	void Update()
	{
		if (mSprite != null)
		{
			// Copies this object's current transform into the sprite each frame.
			mSprite.Transform();
		}
	}

	
}
