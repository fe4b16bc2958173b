/*
 * FogOn resets the fog's scale, alpha and growth speed, shows it and emits one particle burst 4
 * units ahead. Alpha then falls by 5 per second, disabling the fog below 0.1 about 0.28 s after
 * starting from 1.5. Growth meanwhile slows by 40 per second and turns to shrinking after 0.2 s.
 */
using UnityEngine;

public class Ef_fog : MonoBehaviour {
	private Material mymaterial;
	private Transform myTransform;
	private Vector3 originScale;
	private ParticleEmitter pt;
	private int fogAlphaSpeed = 5;
	private float alphaValue = 2;
	private float scaleValue = 6;

	void Awake () {
		myTransform = transform;
		mymaterial = renderer.material;
		originScale = myTransform.localScale;

		pt = myTransform.GetChild(0).particleEmitter;
		// Moving the emitter under the fog's parent means disabling or scaling the fog does not
		// disable or scale the emitter.
		pt.transform.parent = myTransform.parent;
	}

	void Start () {

	}
	
	public void FogOn(){
		myTransform.localScale = originScale;
		alphaValue = 1.5f;
		scaleValue = 8;
		gameObject.SetActive(true);
		pt.transform.position = myTransform.position + myTransform.forward * 4;

		pt.Emit();
	}

	void Update () {
		alphaValue -= Time.deltaTime * fogAlphaSpeed;
		scaleValue -= Time.deltaTime * 40;

		Color color = new Color(0.5f, 0.5f, 0.5f, alphaValue);
		mymaterial.SetColor("_TintColor", color);

		if(color.a < 0.1f) gameObject.SetActive(false);

		myTransform.localScale += new Vector3(0.5f,1,0.5f) * scaleValue * Time.deltaTime * 3;
	}
}
