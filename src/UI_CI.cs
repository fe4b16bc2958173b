/*
 * Shows the global logo on a black camera background with the other logo hidden, then loads the
 * LogIn scene after 1.5 seconds plus addDelay.
 */
using System.Collections;
using UnityEngine;

public class UI_CI : MonoBehaviour
{
    public GameObject ci_global;
    public GameObject ci_chn;

	void Start ()
	{
		Camera.main.backgroundColor = Color.black;

        this.ci_global.SetActive(true);
        this.ci_chn.SetActive(false);

        float addDelay = 0f; //(경우에 따른 딜레이 조정...)
        StartCoroutine(NextScene(addDelay));
	}

    IEnumerator NextScene(float _addDelay)
    {
        yield return new WaitForSeconds(1.5f +_addDelay);

        Application.LoadLevel("LogIn");
    }
}
