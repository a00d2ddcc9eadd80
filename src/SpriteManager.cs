using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Batches the quads of every sprite of one sheet into a single mesh on its own GameObject. The
/// sheet's animations are set on the manager and shared by its sprites.
/// </summary>
public class SpriteManager : MonoBehaviour
{
	public Vector2 SpriteUvSize = new Vector2(0.25f, 0.25f);
	public UVAnimation[] animations = new UVAnimation[0];

	protected ArrayList activeBlocks = new ArrayList();
	protected ArrayList activeBillboards = new ArrayList();
	protected ArrayList playingAnimations = new ArrayList();

	protected Vector3[] vertices = new Vector3[0];
	protected Vector2[] UVs = new Vector2[0];
	protected Color[] colors = new Color[0];
	protected int[] triIndices = new int[0];
	protected Mesh mesh;

	protected bool vertCountChanged = false;
	protected bool uvsChanged = false;
	protected bool colorsChanged = false;
	protected bool updateBounds = false;
	public bool autoUpdateBounds = false;

	bool mAnimationsLoaded = false;
	// Removed sprites are handed out again, so whoever still holds one gets it back when its
	// client asks for a sprite anew.
	Stack<Sprite> mFreeSprites = new Stack<Sprite>();

	/// <summary>
	/// One quad of the sheet, following its client's transform.
	/// </summary>
	public class Sprite
	{
		public delegate void AnimCompleteDelegate(Sprite sprite);

		public Transform clientTransform;
		public Vector3 v1, v2, v3, v4;			// corners around the client
		public int mv1, mv2, mv3, mv4;			// their indices in the manager's vertices
		public int drawLayer = 0;
		public bool hidden = false;

		internal SpriteManager m_manager;
		internal bool billboarded;
		internal float width, height;
		internal Vector2 lowerLeftUV, uvDimensions;
		internal Color color = Color.white;

		internal List<UVAnimation> m_animations = new List<UVAnimation>();
		internal UVAnimation m_curAnim;
		UVAnimInstance m_animInstance = new UVAnimInstance();
		float m_timeSinceLastFrame;
		int m_plays;
		AnimCompleteDelegate m_animCompleteDelegate;

		public UVAnimation CurAnim { get { return m_curAnim; } }

		/// <summary>
		/// Puts the corners at the client's position and scale; a hidden sprite collapses to a point.
		/// </summary>
		public void Transform()
		{
			Vector3 scale = clientTransform.lossyScale;
			float w = hidden ? 0 : width * 0.5f * scale.x;
			float h = hidden ? 0 : height * 0.5f * scale.y;
			v1 = new Vector3(-w, h, 0);
			v2 = new Vector3(-w, -h, 0);
			v3 = new Vector3(w, -h, 0);
			v4 = new Vector3(w, h, 0);
			if (m_manager != null)
			{
				Vector3 pos = clientTransform.position;
				m_manager.vertices[mv1] = pos + v1;
				m_manager.vertices[mv2] = pos + v2;
				m_manager.vertices[mv3] = pos + v3;
				m_manager.vertices[mv4] = pos + v4;
			}
		}

		public void AddAnimation(UVAnimation anim)
		{
			m_animations.Add(anim);
		}

		public UVAnimation FindAnim(string name)
		{
			return m_animations.Find(a => a.name == name);
		}

		public void SetAnimCompleteDelegate(AnimCompleteDelegate del)
		{
			m_animCompleteDelegate = del;
		}

		public void PlayAnim(UVAnimation anim)
		{
			m_curAnim = anim;
			m_animInstance.Reset();
			m_timeSinceLastFrame = 0;
			m_plays++;
			SetLowerLeftUV(anim.frames[0]);
			UnpauseAnim();
		}

		/// <summary>
		/// Leaves the animation running when it is already the one playing.
		/// </summary>
		public void PlayOrContinueAnim(UVAnimation anim)
		{
			if (m_curAnim != anim || !IsPlaying)
			{
				PlayAnim(anim);
			}
		}

		public void PlayOrContinueAnim(string name)
		{
			UVAnimation anim = FindAnim(name);
			if (anim != null)
			{
				PlayOrContinueAnim(anim);
			}
		}

		public void PauseAnim()
		{
			if (m_manager != null)
			{
				m_manager.playingAnimations.Remove(this);
			}
		}

		public void UnpauseAnim()
		{
			if (m_curAnim != null && m_manager != null && !IsPlaying)
			{
				m_manager.playingAnimations.Add(this);
			}
		}

		bool IsPlaying
		{
			get { return m_manager != null && m_manager.playingAnimations.Contains(this); }
		}

		/// <summary>
		/// Moves through the frames at the animation's frame rate. At the end it calls the completion
		/// delegate and returns false, unless that delegate played an animation again.
		/// </summary>
		public bool StepAnim(float deltaTime)
		{
			if (m_curAnim == null)
			{
				return false;
			}
			m_timeSinceLastFrame += deltaTime;
			float frameTime = 1.0f / m_curAnim.framerate;
			while (m_timeSinceLastFrame >= frameTime)
			{
				m_timeSinceLastFrame -= frameTime;
				Vector2 uv = lowerLeftUV;
				if (!m_animInstance.GetNextFrame(ref uv, m_curAnim))
				{
					int plays = m_plays;
					if (m_animCompleteDelegate != null)
					{
						m_animCompleteDelegate(this);
					}
					return m_plays != plays;
				}
				SetLowerLeftUV(uv);
			}
			return true;
		}

		public void SetColor(Color c)
		{
			color = c;
			if (m_manager != null)
			{
				m_manager.colors[mv1] = c;
				m_manager.colors[mv2] = c;
				m_manager.colors[mv3] = c;
				m_manager.colors[mv4] = c;
				m_manager.colorsChanged = true;
			}
		}

		internal void SetLowerLeftUV(Vector2 uv)
		{
			lowerLeftUV = uv;
			if (m_manager != null)
			{
				m_manager.UVs[mv1] = new Vector2(uv.x, uv.y + uvDimensions.y);
				m_manager.UVs[mv2] = uv;
				m_manager.UVs[mv3] = new Vector2(uv.x + uvDimensions.x, uv.y);
				m_manager.UVs[mv4] = uv + uvDimensions;
				m_manager.uvsChanged = true;
			}
		}
	}

	void Awake()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}
		if (GetComponent<MeshRenderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}
		mesh = new Mesh();
		filter.mesh = mesh;
	}

	/// <summary>
	/// Builds the frames of the sheet's animations, once.
	/// </summary>
	public void LoadAnimations()
	{
		if (mAnimationsLoaded)
		{
			return;
		}
		foreach (UVAnimation anim in animations)
		{
			anim.BuildFrames(SpriteUvSize);
		}
		mAnimationsLoaded = true;
	}

	public void AddAllAnimationsTo(Sprite sprite)
	{
		foreach (UVAnimation anim in animations)
		{
			sprite.AddAnimation(anim);
		}
	}

	public Sprite AddSprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 UVDimensions, bool billboarded)
	{
		Sprite sprite = mFreeSprites.Count > 0 ? mFreeSprites.Pop() : new Sprite();
		sprite.m_animations.Clear();
		sprite.m_curAnim = null;
		sprite.hidden = false;
		sprite.color = Color.white;
		sprite.clientTransform = client.transform;
		sprite.width = width;
		sprite.height = height;
		sprite.lowerLeftUV = lowerLeftUV;
		sprite.uvDimensions = UVDimensions;
		sprite.billboarded = billboarded;
		sprite.m_manager = this;
		if (billboarded)
		{
			activeBillboards.Add(sprite);
		}
		else
		{
			activeBlocks.Add(sprite);
		}
		RebuildArrays();
		return sprite;
	}

	public void RemoveSprite(Sprite sprite)
	{
		activeBlocks.Remove(sprite);
		activeBillboards.Remove(sprite);
		playingAnimations.Remove(sprite);
		sprite.m_manager = null;
		mFreeSprites.Push(sprite);
		RebuildArrays();
	}

	/// <summary>
	/// Gives each sprite four vertices and two triangles, drawn in drawLayer order.
	/// </summary>
	void RebuildArrays()
	{
		ArrayList sprites = new ArrayList(activeBlocks);
		sprites.AddRange(activeBillboards);
		sprites.Sort(new SpriteDrawLayerComparer());

		vertices = new Vector3[sprites.Count * 4];
		UVs = new Vector2[sprites.Count * 4];
		colors = new Color[sprites.Count * 4];
		triIndices = new int[sprites.Count * 6];
		for (int i = 0; i < sprites.Count; i++)
		{
			Sprite s = (Sprite)sprites[i];
			s.mv1 = i * 4;
			s.mv2 = i * 4 + 1;
			s.mv3 = i * 4 + 2;
			s.mv4 = i * 4 + 3;
			triIndices[i * 6 + 0] = s.mv1;
			triIndices[i * 6 + 1] = s.mv4;
			triIndices[i * 6 + 2] = s.mv3;
			triIndices[i * 6 + 3] = s.mv3;
			triIndices[i * 6 + 4] = s.mv2;
			triIndices[i * 6 + 5] = s.mv1;
			s.SetLowerLeftUV(s.lowerLeftUV);
			s.SetColor(s.color);
			s.Transform();
		}
		vertCountChanged = true;
		updateBounds = true;
	}
}
