/*
 * Ties a view's lifetime to overridable hooks: setting up a view subscribes to its Destroyed
 * event, which leads to OnViewDestroy, while Unity destruction runs Dispose(bool), and
 * finalization runs it only when the component was never disposed.
 */
using CYDAVIK.KrakenIoc.Core.V1;
using CYDAVIK.UIServices.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Core
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    using Debug = UnityEngine.Debug;
    using Random = UnityEngine.Random;

    [Obsolete("Use SpruceMVC instead.")]
    public class ViewController : MonoBehaviour, IViewController, IDisposable
    {
        
        [Inject((string)null)]
        private IViewFactory _viewFactory;

        ~ViewController()
        {
            // False tells overrides that finalization, not an explicit call, triggered cleanup.
            Dispose(false);
        }

        /// <summary>
        /// Overrides must call the base method, or OnViewDestroy never fires.
        /// </summary>
        public virtual void OnViewSetup(IView view)
        {
            view.Destroyed += this.ViewDestroyed;
        }

        protected void ViewDestroyed (object sender, V1.Events.ViewDestroyedEventArgs e)
        {
            this.OnViewDestroy();
        }

        public virtual void OnViewDestroy()
        {
        }

        protected void OnDestroy()
        {
            // Unity calls this when the component is destroyed, so disposal runs with true.
            this.Dispose();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {

        }
    }
}
