/*
 * Keeps a link to the single character currently using this house object and answers questions
 * about it. SetInteracted replaces the link. LeavingObject clears it only when the leaving
 * character is the linked one, so a stale leave cannot drop a newer user. SendDetachObject clears
 * the link and then asks the former user to choose a new random action.
 */
using UnityEngine;

public class Obj_Inhouse : MonoBehaviour {

    Transform interactedCha;

    public int objCollisionType = 0;                    // 0 = box, 1 = capsule
    public bool moveOn = true;                          // 오브젝트를 가져가는지 체크

    public string aniName = "idle3";
    public float activeDistance = 0.2f;
    public bool stareObj = true;

	void Awake () 
    {
	}

    public Cha_AI_House GetInteractedPlayer()
    {
        if (null == interactedCha) return null;

        Cha_AI_House _cha = interactedCha.GetComponent<Cha_AI_House>();

        return _cha;        
    }

	public bool IsReadyWork()
	{
	    if (null == interactedCha) return false;

	    Cha_AI_House _cha = interactedCha.GetComponent<Cha_AI_House>();

	    return _cha.GetAutoAction();
	}
	
    public void SendDetachObject()
    {
        if (null == interactedCha) return;

        Cha_AI_House _cha = interactedCha.GetComponent<Cha_AI_House>();
        // The link is cleared before JudgeRandomAction runs, so during that call this object
        // already reports no interacting character.
        SetInteracted(null); 
        if( null != _cha)
            _cha.JudgeRandomAction();
    }

    public void SetInteracted(Transform target)
    {
        interactedCha = target;
    }
    
    public void LeavingObject(Transform target)
    {
        if( target == interactedCha)
        {
            SetInteracted(null);
        }
    }
}
