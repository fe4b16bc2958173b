/*
 * Spawns pets from equipment assets. SetPet loads the prefab named by the asset into the shared
 * pet field. The house and stage loaders then attach the matching movement component and give it a
 * fresh copy of the shadow template. Start first makes sure inventory data is loaded.
 */
using UnityEngine;
using GameAsset;

public class Pet_Control : MonoBehaviour {

	/// <summary>
	/// Holds the most recently loaded pet; each load replaces it.
	/// </summary>
	Transform pet;
	/// <summary>
	/// Copied once per pet; enemy stage pets get no copy.
	/// </summary>
	public Transform shadow;

	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		if(false == EvvafenStd.Singleton<TalvoLio.InvenManager>.Instance.IsLoadedData())
			EvvafenStd.Singleton<TalvoLio.InvenManager>.Instance.LoadAllData();
	}
	
	bool SetPet (AssetEquipData _pAsset) {

		// The prefab comes from Pet/ plus the asset's resource name; false means nothing was
		// found.
		pet = GameManager.Instance.ResourcesLoadGameObject ("Pet/" + _pAsset._resName);
		if (pet == null) {
			return false;
		} else {
			return true;
		}
	}

	int RandomPosIndex () {
		return Random.Range (0, 16);
	}

	public GameObject LoadPet_House (AssetEquipData _pAsset, Transform _cha) {

		if (_cha == null) {
			return null;
		}

		if (SetPet (_pAsset)) {
			Transform newShadow = (Transform)Instantiate (shadow);
			pet.gameObject.AddComponent<PetMove_House>();
			PetMove_House petMove = pet.GetComponent<PetMove_House>();
			petMove.SetCha(_cha);
			petMove.SetShadow(newShadow);
			// The pet starts 5 units to the owner's right, and the follow code then glides it into
			// place.
			pet.transform.position = _cha.position + (Vector3.right * 5.0f);
		}

		return pet != null ? pet.gameObject : null;
	}

	public GameObject LoadPet_Stage (AssetEquipData _pAsset, TalvoLio.KnightPlayer _player, int _chaIndex, bool _isEnemy) {

		if (_player == null) {
			return null;
		}

		if (SetPet (_pAsset)) {

			Transform newShadow = null;
			// Only the player's own pets get a shadow.
			if(_isEnemy == false)
				newShadow = (Transform)Instantiate (shadow);

			pet.gameObject.AddComponent<PetMove_Stage>();
			PetMove_Stage petMove = pet.GetComponent<PetMove_Stage>();
			petMove.InitPet(_isEnemy, _chaIndex, _pAsset._grade, _player, newShadow);
		}
		
		return pet != null ? pet.gameObject : null;
	}

	public void RemovePet (GameObject _pet) {
		if (_pet != null) {
			// The given pet must carry a PetMove_House component.
			_pet.GetComponent<PetMove_House>().DestroyObj ();
		}
	}
}
