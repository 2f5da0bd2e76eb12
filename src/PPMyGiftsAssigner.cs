using ru.evrevex.logic;
using UnityEngine;

/// <summary>
/// Not an assigner: it routes no events and only defines empty Unity callbacks.
/// </summary>
public class PPMyGiftsAssigner : MonoBehaviour {
    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }
}
