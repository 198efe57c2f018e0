/*
 * Animates any object tagged "player" as it enters or leaves this trigger, using DOTween. On enter
 * it grows the object, moves it, starts an endless spin and raises CarInfoSelect with the object's
 * name. On exit it resets scale, position and rotation.
 */
using UnityEngine;
using DG.Tweening;
public class CharacterDection : MonoBehaviour {

    public delegate void CarInfoDelegate(string objectName);
    public static event CarInfoDelegate CarInfoSelect;

    private GameObject selectCharacter;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.CompareTag("player"))
        {
            coll.transform.DOScale(new Vector3(400, 400, 400), 0.2f);
            coll.transform.DOLocalMove(new Vector3(0, 0, -200), 0.2f);
            // The spin adds -360 degrees every 6 seconds with linear ease and waits 0.2 seconds
            // for the scale and move to finish.
            coll.transform.DOLocalRotate(new Vector3(0, -360, 0), 6, RotateMode.WorldAxisAdd).SetLoops(-1,LoopType.Incremental).SetEase(Ease.Linear).SetDelay(0.2f);
            CarInfoSelect(coll.gameObject.name);
        }
    }
    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.CompareTag("player"))
        {
            // This stops every tween on the transform without completing it, ending the endless
            // spin before the reset tweens start.
            coll.transform.DOKill(false);
            coll.transform.DOScale(new Vector3(200, 200, 200), 0.2f);
            coll.transform.DOLocalMove(new Vector3(0, 0, 0), 0.2f);
            coll.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.2f).SetEase(Ease.OutBounce);
        }
    }
}
