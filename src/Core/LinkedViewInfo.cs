/*
 * Records which view type a view controller type is linked to, and optionally where its
 * dependencies resolve: a fixed container, or a context type looked up at creation time.
 * ViewFactory stores one per controller type and prefers the container over the context when both
 * are set.
 */
using System;
using CYDAVIK.KrakenIoc.Core.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Core
{
	public class LinkedViewInfo 
	{
	    public Type ViewControllerType { get; set; }
	    public Type ViewType { get; set; }
	    public Type ResolvingContextType { get; set; }
	    public IContainer ResolvingContainer { get; set; }

	    public LinkedViewInfo(Type viewControllerType, Type viewType) {
	        this.ViewControllerType = viewControllerType;
	        this.ViewType = viewType;
	    }

        public void Scoped<TContext>() where TContext : IContext {
            this.ResolvingContextType = typeof(TContext);
        }

	    public void Scoped(IContainer container) {
	        this.ResolvingContainer = container;
	    }

        public override bool Equals(object obj) {
	        LinkedViewInfo other = obj as LinkedViewInfo;
	        if (other == null) return false;

	        return ViewControllerType == other.ViewControllerType && ViewType == other.ViewType
	            && ResolvingContextType == other.ResolvingContextType && ResolvingContainer == other.ResolvingContainer;
	    }

        /// <summary>
        /// ResolvingContainer is left out of the hash; equal instances still hash equal, because
        /// Equals compares it in addition to these three.
        /// </summary>
        public override int GetHashCode() {
            return (ViewControllerType != null ? ViewControllerType.GetHashCode() : 0)
                + (ViewType != null ? ViewType.GetHashCode() : 0)
                + (ResolvingContextType != null ? ResolvingContextType.GetHashCode() : 0);
	    }
	}
}
