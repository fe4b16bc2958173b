/*
 * One recycled row of an infinite list. While the scroll view has momentum, it checks whether its
 * background sprite is still inside the panel, and when the row leaves view it asks the populator
 * to recycle rows. Clicks are forwarded with the ButtonHelper index and the data index the row is
 * currently bound to.
 */
using UnityEngine;

public class InfiniteItemBehavior : MonoBehaviour
{

	public UISprite backgroundSprite;
	public UIPanel panel;
	public InfiniteListPopulator listPopulator;

	public int itemNumber;
	private int itemDataIndex;

	public UIButton button;

	private bool isVisible = true;

	//---------------------------------------------------
	void Start ()
	{
		transform.localScale=new Vector3(1f,1f,1f);

		if(button!=null)
		{
			EventDelegate.Add(button.onClick, ButtonClick);
		}
	}
	
	void Update ()
	{
		// Visibility is checked only while the scroll view is moving.
		if (Mathf.Abs (listPopulator.draggablePanel.currentMomentum.y) > 0f) {
			CheckVisibilty ();
		}
	}

	public bool verifyVisibility ()
	{
		return panel.IsVisible (backgroundSprite);
	}

	//------------------------------------------------
	public void ButtonClick ()
	{
		Transform _btn=UIButton.current.transform;
		int btnId=0;

		ButtonHelper _helper=_btn.GetComponent<ButtonHelper>();
		if(_helper!=null)
		{
			// Without a ButtonHelper, btnId stays 0, so the click reaches ButtonClickObject_0.
			btnId=_helper.index;
		}

		listPopulator.itemClicked(this.transform, btnId, itemDataIndex);
	}

	public void SetItemDataIndex (int _value)
	{
		itemDataIndex = _value;
	}

	public int GetItemDataIndex ()
	{
		return itemDataIndex;
	}

	//------------------------------------------------
	private void CheckVisibilty ()
	{
		bool isNowVisible = panel.IsVisible (backgroundSprite);
		// Only a change of state acts; becoming visible again just records the new state.
		if (isNowVisible != isVisible) {
			isVisible = isNowVisible;

			if (!isVisible) {
				StartCoroutine (listPopulator.ItemIsInvisible (itemNumber));
			}
		}
	}
}
