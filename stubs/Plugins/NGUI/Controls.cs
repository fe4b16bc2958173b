// Stands in for NGUI: the interactive parts (UIButton, UIToggle, UIProgressBar, UISlider, UIInput, UITextList,
// UIScrollView, UIDragScrollView, SpringPanel, UIPlayAnimation, UICamera); events run through EventDelegate lists.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected virtual void OnClick()
	{
		if (current != null || !enabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			mIsActive = value;
			if (current != null) return;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;

	public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			if (current != null || !enabled || !gameObject.activeInHierarchy) return;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public static UIInput selection;
	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			if (current != null) return;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}

	public void Submit()
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = null;
	}
}

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 100;
	public List<string> paragraphs = new List<string>();

	public void Add(string text)
	{
		paragraphs.Add(text);
		if (paragraphs.Count > paragraphHistory) paragraphs.RemoveAt(0);
		Show();
	}

	public void Clear()
	{
		paragraphs.Clear();
		Show();
	}

	void Show()
	{
		if (textLabel != null) textLabel.text = string.Join("\n", paragraphs);
	}
}

public class UIScrollView : MonoBehaviour
{
	public Vector3 currentMomentum = Vector3.zero;
	Vector3 mMoved = Vector3.zero;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		mMoved += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
	}

	public void Drag(Vector2 delta)
	{
		currentMomentum = delta;
		MoveRelative(delta);
	}

	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		MoveRelative(-mMoved);
	}

	// NGUI re-applies its scroll bars here; this stand-in has none.
	public void UpdatePosition()
	{
	}

	void LateUpdate()
	{
		currentMomentum = Vector3.Lerp(currentMomentum, Vector3.zero, RealTime.deltaTime * 9f);
		if (currentMomentum.sqrMagnitude < 0.0001f) currentMomentum = Vector3.zero;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled) scrollView.Drag(delta);
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		float ms = Mathf.Round(Mathf.Min(RealTime.deltaTime, 1f) * 1000f);
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Pow(1f - 0.001f * strength, ms));
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
	}
}

public class UIPlayAnimation : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	// No clip plays here, so the animation is over as soon as it is triggered.
	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onFinished);
	}
}

public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
	public bool useMouse = true;
	public bool useTouch = true;
}
