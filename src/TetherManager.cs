using UnityEngine;

/// <summary>
/// The tethers are the child objects of this object.
/// </summary>
public class TetherManager : MonoBehaviour
{
    public static TetherManager instance;

    private void Awake() {
        instance = this;
    }

    public static int GetCount(){
        return instance.transform.childCount;
    }
}
