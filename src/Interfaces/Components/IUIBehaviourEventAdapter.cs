/*
 * Events for RectTransform, parent and canvas changes, letting listeners subscribe through an
 * interface; UIBehaviourEventAdapter implements it.
 */
using System;
using CYDAVIK.UIServices.V1.Events;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces.Components
{
    public interface IUIBehaviourEventAdapter
    {
        event EventHandler BeforeTransformParentChanged;
        event EventHandler CanvasGroupChanged;
        event EventHandler CanvasHierarchyChanged;
        event EventHandler RectTransformDimensionsChange;
        event EventHandler TransformParentChanged;
    }
}
