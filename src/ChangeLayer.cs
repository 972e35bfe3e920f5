/*
 * Applies the serialized sorting order to the MeshRenderer at Start, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChangeLayer : MonoBehaviour
{
    [SerializeField]
    private int _order;

    private void Start()
    {
        GetComponent<MeshRenderer>().sortingOrder = _order;
    }
}
