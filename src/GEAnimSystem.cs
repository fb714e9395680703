using UnityEngine;

/// <summary>
/// Adds nothing to GUIAnimSystem; its Start and Update are empty.
/// </summary>
public class GEAnimSystem : GUIAnimSystem
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
