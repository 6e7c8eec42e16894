/*
 * Contract that PooledScrollRect implements: callers set the item prefab, spacing, mutator and
 * model provider and can call RecreateItems to rebuild; NumItems comes from the provider.
 */
using CYDAVIK.UIServices.V1.Events;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces.Components
{
    namespace PooledScrollRect
    {
        
        public interface IPooledScrollRect
        {
            event GameObjectInstantiatedHandler ItemInstantiated;
            IPooledScrollRectItemMutator ItemMutator { get; set; }
            IPooledScrollRectDataModelProvider ModelProvider { get; set; }
            RectTransform ItemPrefab { get; set; }
            float ItemSpacing { get; set; }
            int NumItems { get; }
            void RecreateItems();
        }
    }
}
