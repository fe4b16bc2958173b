/*
 * Shows the home-base scenery that matches each building's saved level, and plays a reveal effect
 * when a building levels up. At startup every building slot is walked; slots at level 0 show
 * nothing, and the rest are passed to SetBuildLevelupObj without animation. On a level-up, the new
 * object is scaled to zero and ShowAnimation plays the summon clip, emits the sparkle, frames the
 * object with the house camera and, after 1.2 seconds, restores the culling mask and tells
 * UI_House the level-up is finished. SetNight separately swaps lighting, yard colours and the sky
 * for a night look.
 */
using UnityEngine;
using System.Collections;
using TalvoLio;
using EvvafenStd;
using GameAsset;

public class HouseManager : MonoBehaviour 
{



	Transform houseBase;

	public Transform pt_shining;
	public AnimationClip summonObjAni;

	public Renderer mat_backYard;
	public Renderer mat_frontYard;

	public Renderer mat_sky;
	public Material nightSky;


	//====================================================================

	void Awake()
	{


		// houseBase must be found before the loop below, because SetBuildLevelupObj looks up every
		// building object beneath it.
		houseBase=GameObject.FindWithTag("houseBase").transform;
		int guildLv=Crypto.GetPrefsInt("GuildLvUp",0);


		for(int i=0; i<17; ++i)
		{
			SetBuildObj(i);
		}
	}

	public void SetNight()
	{
		Color fogColor=new Color(0.1f,0.15f,0.4f,1f);
		Color ambientColor=new Color(0.2f,0.24f,0.64f,1f);
		Color yardColor=new Color(0.215f,0.196f,0.412f,1f);

		RenderSettings.ambientLight=ambientColor;
		RenderSettings.fogColor=fogColor;
		mat_backYard.material.color=yardColor;
		mat_frontYard.material.color=yardColor;
		mat_sky.material=nightSky;

		mat_sky.transform.parent.Find("dayLight").gameObject.SetActive(false);
		mat_sky.transform.parent.Find("night").gameObject.SetActive(true);
	}

	public void SetBuildObj(int _index)
	{
		// Out-of-range indices are ignored, and level 0 means the building is not built, so
		// nothing is shown for it.
		if(_index<0)return;
		if(_index>=Singleton<AssetManager>.Instance.BuildList.GetCount())return;

		int myLv=Singleton<BuildManager>.Instance.GetBuildLevel(_index);
		if(myLv==0){return;}
		SetBuildLevelupObj(_index,myLv,false);
	}

	IEnumerator ShowAnimation(Transform _objTrans)
	{
		Transform camTrans=Camera.main.transform;
		Camera_Main_House script_cam=camTrans.GetComponent<Camera_Main_House>();

		if(_objTrans.animation==null)
		{
			_objTrans.gameObject.AddComponent<Animation>();
		}
		// The shared clip is added under the name summonAni each time and played on layer 10, so
		// it takes priority over clips on lower animation layers.
		_objTrans.GetComponent<Animation>().AddClip(summonObjAni,"summonAni");

		_objTrans.animation["summonAni"].layer=10;
		_objTrans.animation.Play("summonAni");

		pt_shining.position=_objTrans.position;
		pt_shining.particleEmitter.Emit();

		// The original mask is kept so the exact value can be put back once the wait ends.
		int camMask_og=camTrans.camera.cullingMask;
		camTrans.camera.cullingMask=camMask_og-524288;
		script_cam.FixCam(_objTrans,_objTrans.position.y*0.5f,0.6f,1.2f,true);

		yield return new WaitForSeconds(1.20f);

		camTrans.camera.cullingMask=camMask_og;

		GameObject.FindWithTag("ui").GetComponent<UI_House>().HouseLevelUpFinish();
	}


	public void SetBuildLevelupObj(int _buildIndex, int _buildLevel, bool _levelUp)
	{
		bool animStarted=false;


		try{


		HiBuildData buildData=Singleton<BuildManager>.Instance.FindIndex(_buildIndex);
		if(buildData==null)
		{
			return;
		}

		string objName=buildData.m_Assset._objName;

		// The scene object is found by the asset's object name under houseBase.
		Transform obj=houseBase.Find(objName).transform;

		if(Singleton<BuildManager>.Instance.IsBuildNpcType(_buildIndex))
		{
			// NPC-type buildings switch on a point object under this manager and one whole object,
			// not one child per level.
			transform.Find(buildData.m_Assset._pointName).gameObject.SetActive(true);

			if(_levelUp)
			{
				obj.localScale=Vector3.zero;
				obj.gameObject.SetActive(true);
				animStarted=true;
				StartCoroutine(ShowAnimation(obj));
			}
			else{
				obj.gameObject.SetActive(true);
			}
		}
		else
		{
			// Other buildings show one child per level: level 3 enables children 0, 1 and 2, and
			// on a level-up only child 2 starts from zero scale and is animated.
			for(int i=0; i<_buildLevel; ++i)
			{
				obj.GetChild(i).gameObject.SetActive(true);

				if(_levelUp && i==(_buildLevel-1))
				{
					Transform levelupObj=obj.GetChild(i);

					levelupObj.localScale=Vector3.zero;

					animStarted=true;
					StartCoroutine(ShowAnimation(levelupObj));
				}

				// Building index 4 looks up d_house/d_house_5, which is hidden once the building
				// has any level.
				Transform houseUpObj=houseBase.Find("d_house").Find("d_house_"+(_buildIndex+1));
				if(houseUpObj!=null)
				{
					if(_buildLevel>0)
					{
						houseUpObj.gameObject.SetActive(false);
					}
					else
					{
						houseUpObj.gameObject.SetActive(true);
					}
				}


			}
		}


		}
		catch(System.Exception e)
		{
			Debug.LogException(e);
			if(_levelUp && !animStarted)
			{
				GameObject.FindWithTag("ui").GetComponent<UI_House>().HouseLevelUpFinish();
			}
		}
	}
}
