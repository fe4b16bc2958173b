/*
 * On enable, sets the scale to (8, 7.5, 7) and grows every axis 6 per second until x reaches 10,
 * about a third of a second, then deactivates itself.
 */
using UnityEngine;

public class Screen_effect : MonoBehaviour
{
    Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }

    void OnEnable()
    {
        myTransform.localScale = new Vector3(8,7.5f,7);
    }
    
    void Update()
    {
        if(myTransform.localScale.x<10)
        {
            myTransform.localScale += Vector3.one* Time.deltaTime*6;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
