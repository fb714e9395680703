/*
 * Editor helper that, whenever an Inspector value changes, assigns the chosen material to every
 * MeshRenderer under this object and does nothing while no material is set.
 */
using UnityEngine;

/// <summary>
/// マテリアルテスト（よくわからない…）
/// </summary>
public class MatterialSetTest : MonoBehaviour
{
    [SerializeField]
    Material _material;

    void OnValidate()
    {
        if(_material == null)
        {
            return;
        }
        MeshRenderer[] objs = transform.GetComponentsInChildren<MeshRenderer>();
        foreach (var o in objs)
        {
            o.material = _material;
        }
    }
}
