/*
 * Decides what happens when something enters the cart's trigger, based on the in-game UI's
 * HitNpc() result. When it returns false, the cart only flinches: its material flashes red for 0.1
 * s, its collider is off for 0.3 s so the same contact cannot fire again at once, and it plays a
 * left or right lean. Otherwise the cart is wrecked: the destroy prefab is spawned in its place
 * and the cart is removed. Awake caches the transform, animation, material and original color that
 * the coroutines use later.
 */
using UnityEngine;
using System.Collections;

public class Npc_Cart : MonoBehaviour {
	
	//--------------------------------------------------------------------------------------------
	// 변수
	//--------------------------------------------------------------------------------------------
	private Transform myTransform;
	private Animation myAnimation;
	private Material myMaterial;
	private Color originColor;
	
	//--------------------------------------------------------------------------------------------
	// 초기화
	//--------------------------------------------------------------------------------------------
	private UI_ingame script_ui;
	
	//--------------------------------------------------------------------------------------------
	// 오브젝트
	//--------------------------------------------------------------------------------------------
	public Transform destroy;
	
	
	void Awake()
	{
		myTransform = transform;
		myAnimation = animation;
		script_ui = GameObject.FindWithTag("ui").GetComponent<UI_ingame>();		
		myMaterial = myTransform.Find("house_cart").renderer.material;
		// Saved once here so ColorChange can put the tint back after each red flash.
		originColor = myMaterial.GetColor("_Color");
	}
	
	void Start ()
	{
		myAnimation["cart_run"].speed = 0.3f;
		
		myAnimation["cart_left"].speed = 0.5f;
		myAnimation["cart_right"].speed = 0.5f;
		// Lean clips sit on layer 1 while cart_run stays on the default layer 0. Play on a lean
		// then stops only clips on layer 1, so the run loop keeps going underneath.
		myAnimation["cart_left"].layer = 1;
		myAnimation["cart_right"].layer = 1;
	}
	
	void OnTriggerEnter( Collider _other )
	{

		if(script_ui.HitNpc() == false)
		{	
			if(myMaterial != null)
			{
				StartCoroutine(ColorChange());
			}
			StartCoroutine(ColliderReset());
			
			
			// The lean side comes from the world x of the other collider: x = 0.5 plays cart_left,
			// and x = 1 or more plays cart_right.
			if ( _other.transform.position.x < 1 )
			{
				myAnimation.Play("cart_left");
			}
			else
			{
				myAnimation.Play("cart_right");
			}
		}
		else
		{
			collider.enabled = false;
			// Frees the grandchild's own children before the cart is destroyed, so they are not
			// removed along with it.
			myTransform.GetChild(0).GetChild(0).DetachChildren();
			Transform pd = (Transform) Instantiate(destroy, myTransform.position, myTransform.rotation);
			Destroy(gameObject);
			
			// pd is the freshly spawned wreck, a separate object, so destroying this cart does not
			// stop this speed from taking effect on it.
			pd.animation["cart_destroy"].speed = 0.5f;
		}
	}
	
	IEnumerator ColliderReset()
	{
		collider.enabled = false;
		yield return new WaitForSeconds(0.3f);
		collider.enabled = true;
	}
	
	IEnumerator ColorChange()
	{
		myMaterial.SetColor("_Color", Color.red);
		yield return new WaitForSeconds(0.1f);
		myMaterial.SetColor("_Color", originColor);
	}
	
}
