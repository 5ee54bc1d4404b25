using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Base of the views that a list or page instantiates per item.
    /// </summary>
    public class IUListItemView : MonoBehaviour
    {
    }

    public class UListItemView : IUListItemView
    {
    }
}
