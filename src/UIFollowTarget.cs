/*
 * Keeps this UI object over a point in the world. Every frame, the point is the target's position
 * plus extraPos, or the fixed targetPos when there is no target. The point is converted to
 * viewport coordinates, and the children are shown only while it lies strictly inside the view.
 * While visible, the object is placed at the viewport offset from the centre, scaled by
 * GameManager's screen size. Each change of visibility toggles the children and, if scaleAni is
 * set, starts a scale-up coroutine.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to any object will make it follow the specified target in screen coordinates.
/// </summary>

[AddComponentMenu("NGUI/Examples/Follow Target")]
public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
	public Vector3 targetPos;
    public Camera gameCamera;

    public Vector3 extraPos = Vector3.zero;

    /// <summary>
    /// These defaults are replaced in Start with GameManager's screen size.
    /// </summary>
    private int screenWidth = 800;
    private int screenHeight = 1280;

    private Transform mTrans;

    private bool mIsVisible = false;

	public bool scaleAni = false;	// 스케일 에니 할 것인지의 여부

    void Awake()
    {
        mTrans = transform;
    }

    void Start()
    {
        if (gameCamera == null)
            gameCamera = Camera.main;

        screenWidth = GameManager.Instance.screenWidth; // 가로
        screenHeight = GameManager.Instance.screenHeight; // 세로

        SetVisible(false);
    }

    void OnEnable()
    {
        SetVisible(false);
    }

    void SetVisible(bool val)
    {
        mIsVisible = val;

		// The scale animation starts on every visibility change, including when the object is
		// hidden.
		if (scaleAni) {
			StartCoroutine (Show ());
		} 

        for (int i = 0, imax = mTrans.childCount; i < imax; ++i)
            mTrans.GetChild(i).gameObject.SetActive(val);
		
    }

	/// <summary>
	/// 위치가 정해진 팝업의 스케일을 조정하는 작업
	/// </summary>
	/// <returns>The show.</returns>
	private System.Collections.IEnumerator Show()
	{
		mTrans.localScale = Vector3.zero;

		while (mTrans.localScale != Vector3.one) 
		{
			// Scale grows by 10 per second, so going from zero to one takes about 0.1 seconds.
			// MoveTowards lands exactly on one, which ends the loop.
			mTrans.localScale = Vector3.MoveTowards (mTrans.localScale, Vector3.one, Time.deltaTime * 10f);

			yield return null;
		}

		mTrans.localScale = Vector3.one;
	}

	void Update()
    {
        if (target != null)
        {
            targetPos = target.position + extraPos;
        }
            // Figure out the viewport position of the target
            Vector3 pos = gameCamera.WorldToViewportPoint(targetPos);

            // The inequalities are strict, so a point exactly on the viewport edge counts as
            // outside.
            bool isVisible = pos.z > 0f && (pos.x > 0f && pos.x < 1f) && (pos.y > 0f && pos.y < 1f);

            // 대상이 카메라뷰에 들어왔으면
            if (mIsVisible != isVisible)
            {
                SetVisible(isVisible);
            }

            if (mIsVisible)
            {
                // For example, pos.x 0.75 with a width of 800 gives x = (0.75 - 0.5) * 800 = 200.
                mTrans.localPosition = new Vector3((pos.x - 0.5f) * screenWidth, (pos.y - 0.5f) * screenHeight, 0f);
            }
    }
}
