/*
 * Short toast: each enable starts a 1.4 second timer, after which GameManager hides the
 * TOAST_SHORT popup. SetContextText writes to the txt_context label.
 */
using UnityEngine;
using System.Collections;

public class UIPopupToast_Short : MonoBehaviour
{
	float displayTime = 1.4f;

	void OnEnable()
	{
		StartCoroutine(Disable());
	}

	public void SetContextText(string _text)
	{
		Transform tf = transform.Find("txt_context");
		tf.GetComponent<UILabel>().text = _text;
	}

	IEnumerator Disable()
	{
		yield return new WaitForSeconds(displayTime);
		GameManager.Instance.CommonPopupDisable(GameManager.eCommonPopupType.TOAST_SHORT);
	}
}
