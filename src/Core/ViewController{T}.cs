/*
 * Stores the view cast to T after the base setup; a view that is not a T makes the cast throw.
 */
using CYDAVIK.UIServices.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Core
{
	public class ViewController<T> : ViewController where T : IView 
	{
		protected T View { get; set; }
	    public override void OnViewSetup(IView view)
		{
			base.OnViewSetup(view);
	        View = (T) view;
	    }
	}
}
