/*
 * Model interfaces for pooled lists: the base provider reports only an item count, which
 * PooledScrollRect uses to size content, while the generic provider also returns a typed model per
 * index.
 */
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces.Components
{
    namespace PooledScrollRect
    {
        public interface IPooledScrollRectDataModel
        {
        }

        public interface IPooledScrollRectDataModelProvider
        {
            int NumItems { get; }
        }

        public interface IPooledScrollRectDataModelProvider<TModel> : IPooledScrollRectDataModelProvider
            where TModel : IPooledScrollRectDataModel
        {
            TModel GetModel(int index);
        }
    }
}
