/*
 * Launches pooled copies of a template mesh from this object's position and drifts each active
 * copy along its own fixed direction every frame; Shoot reuses the first inactive copy or clones a
 * new one.
 */
using UnityEngine;
using System.Collections.Generic;


public class MultiMeshParticle_Homming : MonoBehaviour {
	public Transform particleObj_og;
	private Transform myTransform;
	
	// particle
	private List<particle> particleObjs = new List<particle>();
	
	public struct particle
	{
		public Transform _mTrans;
		public Vector3 _forceDir;
	}

	// Use this for initialization
	void Awake () {
		myTransform = transform;
	}
	
	public void Shoot() {
		
		int count = particleObjs.Count;
		for(int i=0;i<count;i++)
		{
			if(!particleObjs[i]._mTrans.gameObject.activeInHierarchy)
			{
				particleObjs[i]._mTrans.position = myTransform.position;		
				particle reused = particleObjs[i];
				reused._forceDir.Set(Random.Range(0.0f,1.0f),1,Random.Range(0.0f,1.0f));
				// particle is a struct, so the List indexer hands back a copy; the changed
				// direction counts only once written back.
				particleObjs[i] = reused;
				particleObjs[i]._mTrans.gameObject.SetActive(true);
				
				return;
			}
		}

		particle newParticle;
		newParticle._mTrans = (Transform)Instantiate(particleObj_og);
		newParticle._mTrans.position = myTransform.position;
		newParticle._forceDir = new Vector3(Random.Range(0.0f,1.0f),1,Random.Range(0.0f,1.0f));
		particleObjs.Add(newParticle);
	}
	
	void Update()
	{
		int count = particleObjs.Count;
		for(int i=0;i<count;i++)
		{
			if(particleObjs[i]._mTrans.gameObject.activeInHierarchy)
			{
				// Direction y is always 1, so active copies rise 3 units per second.
				particleObjs[i]._mTrans.position += particleObjs[i]._forceDir * Time.deltaTime * 3;
			}
		}
	}
}
