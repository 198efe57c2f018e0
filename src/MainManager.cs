using UnityEngine;

using DarkTonic.MasterAudio;
using DG.Tweening;
using LactaSystem.Pooling;

public class MainManager : MonoBehaviour
{

    Transform playerObject;
    // Use this for initialization
    void Start()
    {
        // Background music plays only when GetReStartMove returns 0.
        if (DataUtil.GetReStartMove() == 0)
            MasterAudio.PlaySound("bg", 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
