/*
 * Shop screen handler; OnItemClick reads the clicked item's position among its siblings.
 */
using UnityEngine;

public class ShopView : MonoBehaviour
{
    public void OnItemClick(Transform item)
    {
        var index = item.GetSiblingIndex();
    }

    public void OnBack()
    {
    }
}
