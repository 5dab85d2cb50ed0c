/*
 * Gives every SpriteRenderer on this object and its children one sorting order, in edit mode as
 * well, replacing whatever the serialized array held.
 */
using UnityEngine;
[ExecuteInEditMode]
public class GetLayers : MonoBehaviour
{
    [SerializeField]int layerSortOrder;
    [SerializeField] SpriteRenderer[] Renderer;
    private void Awake()
    {
        Renderer = GetComponentsInChildren<SpriteRenderer>();
        for(int i = 0; i < Renderer.Length;i++)
        {
            Renderer[i].sortingOrder = layerSortOrder;
        }
       
    }
}
