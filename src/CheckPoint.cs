using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Validation sends OnCheckPointValidation, with this checkpoint, to every registered GameObject.
/// </summary>
public class CheckPoint : MonoBehaviour
{
    private List<GameObject> registered = new List<GameObject>();

    public void RegisterGameObject(GameObject go)
    {
        registered.Add(go);
    }

    public void Validate()
    {
        foreach (GameObject go in registered.ToArray())
        {
            go.SendMessage("OnCheckPointValidation", this);
        }
    }
}
