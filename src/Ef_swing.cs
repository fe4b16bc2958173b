/*
 * Plays a swing effect as a sprite-sheet animation by moving the material's texture offset tile by
 * tile. InitSwing stores the character index and hides the object. EfOn resets the clock, frame
 * and impact flag before each swing. Update advances the frame, calls Cha_Control.BulletShoot once
 * at impactFrame, and deactivates the object after the last tile.
 */
using UnityEngine;

public class Ef_swing : MonoBehaviour
{
	public int uvAnimationTileX = 4;
	public int uvAnimationTileY = 4;
	public int framesPerSecond = 20;
	public float speed = 3.0f;
	public int impactFrame = 1;
	private bool impact;
	public bool timetune;
	public bool ignoreSize;


	private int index;
	private float starttime;
	private int lastframe;
	private Vector2 size;
	private Vector2 offset;
	private float uIndex=0;
	private int vIndex=0;
	private Renderer myrenderer;
	private Material mymaterial;

	private Cha_Control script_cha;

	private int chaIndex;
	private int attackIndex;

	void Awake()
	{
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}
	void Start () 
	{
		starttime = 0.0f;
		lastframe = uvAnimationTileX * uvAnimationTileY;

		size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		mymaterial = renderer.material;
	}

	/// <summary>
	/// Starts at -1 so that frame 0 counts as new and its offset is applied.
	/// </summary>
	int oldindex = -1;

	float timeScale = 1.0f;
	public void TimeScale(float _value)
	{
		timeScale = _value;
	}

	public void InitSwing(int _chaIndex, Transform _cha)
	{
		chaIndex = _chaIndex;
		gameObject.SetActive(false);
	}

	public void EfOn(int _attackIndex)
	{
		gameObject.SetActive(true);
		renderer.enabled = false;
		attackIndex = _attackIndex;
		oldindex = -1;
		index = 0;

		starttime = 0.0f;

		timeScale = 1.0f;
		impact = false;
	}
	
	public void EfOff()
	{
		gameObject.SetActive(false);
	}

	void Update () 
	{
		// With timetune the clock runs on NGUI real time, which ignores both Time.timeScale and
		// TimeScale().
		if (!timetune)
			starttime += Time.deltaTime * timeScale;
		else
			starttime += RealTime.deltaTime;

		index = (int)(starttime * framesPerSecond);

		uIndex = index % uvAnimationTileX;
		vIndex = index / uvAnimationTileX;
		if (index != oldindex)
		{
			if (index >= lastframe)
			{
				starttime = 0.0f;
				oldindex = -1;
				gameObject.SetActive(false);
			}
			else
			{
				// Using >= together with the impact flag fires the shot exactly once per swing,
				// even if a slow frame skips past impactFrame.
				if (index >= impactFrame && !impact)
				{
					impact = true;
					script_cha.BulletShoot(chaIndex, attackIndex);
				}
			}

			// Rows count down from the top of the sheet: on a 4x4 sheet, index 5 gives u 1 and v
			// 1, so the offset is (0.25, 0.5).
			offset = Vector2.right * uIndex * size.x + Vector2.up * (1.0f - size.y - vIndex * size.y);
			mymaterial.mainTextureOffset = offset;
			if (!ignoreSize)
				mymaterial.mainTextureScale = size;
			
			oldindex = index;
		}
	}
}
