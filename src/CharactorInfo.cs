using UnityEngine;

/// <summary>
/// Per-car stats set in the Inspector. The name field here is separate from gameObject.name.
/// </summary>
public class CharactorInfo : MonoBehaviour
{

    public string name;
    public int price;
    public int maxSpeed;
    public int minSpeed;
    public int handing;
    public int drift;
    public int living;
    public int obstacle;
    public bool isLock;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
