/*
 * Shows one-off hit effects by moving the single preplaced object for each kind to the given
 * position and replaying its particles. It also pools splash bullets. EffectOn picks the effect by
 * index, and any index without a case does nothing. SplashOn reuses the first inactive splash, or
 * else clones empty_splash and keeps the clone for later calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour
{
	public Transform ef_lightning, ef_explode, ef_fog_explode, ef_groundBreak, ef_dustUp, pt_dead, ef_iceCrystal;
	public Transform empty_splash;

	private List<Transform>  ltSplash = new List<Transform>();

	public void EffectOn(int _index, Vector3 _pos)
	{
		switch (_index)
		{
		case 1:
			ef_explode.position = _pos + new Vector3(0, 2, -1);
			ef_explode.gameObject.SetActive(true);

			for (int j=0; j<3; ++j)
				ef_explode.GetChild(j).particleSystem.Play();

			break;
		case 2:
			ef_lightning.position = _pos + Vector3.up * 12;
			ef_lightning.gameObject.SetActive(true);

			ef_lightning.GetChild(0).particleEmitter.Emit();

			break;
		case 3:
			ef_fog_explode.position = _pos;
			ef_fog_explode.rotation = Quaternion.identity;

			ef_fog_explode.GetComponent<Ef_ani_loop>().EfOn();
			break;
		case 4:
		{
			// Raises the hit point by 78.5, normalizes it to length 78.5 and drops it back by
			// 78.5. This places the crystal on a sphere of that radius centred 78.5 below the
			// origin, tilted along that direction with x zeroed.
			Vector3 nor = _pos + Vector3.up * 78.5f;
			Vector3 hey = Vector3.Normalize(nor);
			hey = (hey - Vector3.up) * 78.5f;
			ef_iceCrystal.position = hey;
			ef_iceCrystal.gameObject.SetActive(true);
			nor.x = 0;
			ef_iceCrystal.up = nor;

			ef_iceCrystal.GetChild(0).particleSystem.Play();
			ef_iceCrystal.GetChild(1).particleSystem.Play();
			break;
		}
		case 5:
			// The ground-break effect takes the current map texture from Respawn and is placed
			// with the same sphere projection as the crystal. Because it sets sharedMaterial,
			// every object using that material changes too.
			ef_groundBreak.GetChild(0).renderer.sharedMaterial.mainTexture = GameObject.FindWithTag("Respawn").GetComponent<Respawn>().curMapTex;
			Vector3 nor1 = _pos + Vector3.up * 78.5f; 
			Vector3 hey1 = Vector3.Normalize(nor1) * 78.5f + Vector3.up * -78.5f;
			ef_groundBreak.position = hey1;
			ef_groundBreak.up = nor1;
			ef_groundBreak.gameObject.SetActive(true);

			break;
		case 8:
			ef_dustUp.position = _pos;
			ef_dustUp.gameObject.SetActive(true);
			ef_dustUp.particleEmitter.Emit();
			break;
		case 10:
			pt_dead.position = _pos + Vector3.up * 2;
			pt_dead.gameObject.SetActive(true);
			pt_dead.particleEmitter.Emit();

			break;
		}
	}

	public void SplashOn(bulletStat _bulletStat, Vector3 _pos)
	{
		for (int i=0; i<ltSplash.Count; ++i)
		{
			if (!ltSplash[i].gameObject.activeInHierarchy)
			{
				ltSplash[i].position = _pos;
				ltSplash[i].GetComponent<Bullet_ally_plant>().SetBullet(_bulletStat);
				ltSplash[i].gameObject.SetActive(true);
				return;
			}
		}

		Transform effect = (Transform)Instantiate(empty_splash);
		effect.position = _pos;
		effect.GetComponent<Bullet_ally_plant>().SetBullet(_bulletStat);
		effect.gameObject.SetActive(true);

		ltSplash.Add(effect);
	}

}
