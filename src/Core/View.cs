/*
 * A MonoBehaviour base for views that raises Destroyed when Unity destroys it, which
 * ViewController turns into OnViewDestroy. Init is an empty hook that ViewFactory calls after
 * injection.
 */
using System;
using CYDAVIK.UIServices.V1.Events;
using CYDAVIK.UIServices.V1.Interfaces;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Core
{
    [ExecuteInEditMode]
    [Obsolete("Use SpruceMVC instead.")]
	public class View : MonoBehaviour, IView
	{
	    public event ViewDestroyedHandler Destroyed;
	    
	    public GameObject GameObject
	    {
	        // Unity's overloaded null check makes this return null once the object is destroyed.
	        get { return this != null ? gameObject : null; }
	    }

	    public Transform Transform
	    {
	        get { return this != null ? transform : null; }
	    }

        protected virtual void OnDestroy()
	    {
	        if (Destroyed != null) Destroyed(this, new ViewDestroyedEventArgs());
	    }

	    public virtual void Init()
	    {
	        
	    }
	}
}
