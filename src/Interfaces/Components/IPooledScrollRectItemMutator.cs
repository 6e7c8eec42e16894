/*
 * Binds the data at an index to a pooled item; when moving an item, PooledScrollRect leaves it
 * unchanged if this returns false.
 */
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces.Components
{
    namespace PooledScrollRect
    {

        public interface IPooledScrollRectItemMutator
        {
            bool MutateItem(GameObject item, int index);
        }
    }
}
