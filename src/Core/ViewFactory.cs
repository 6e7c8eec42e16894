/*
 * Creates view and controller pairs from controller types registered with Link. Each Create looks
 * up the link, picks a resolving container and resolves or receives the view. It then passes the
 * view through the injector and calls its Init. After that it resolves the controller on the same
 * GameObject and hands it the view through OnViewSetup. Inject config paths are stored per view
 * type, either as defaults or per category, and category lookups fall back to the defaults. View
 * strategies, checked in registration order, can supply the GameObject for new views.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.UIServices.V1.Exceptions;
using CYDAVIK.UIServices.V1.Interfaces;
using UnityEngine;
using CYDAVIK.KrakenIoc.Core.V1;
using CYDAVIK.KrakenIoc.Core.V1.Interfaces;
using CYDAVIK.LogServices.Interfaces.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Core
{
	public class ViewFactory : IViewFactory
	{
	    private readonly IViewInjector _viewInjector;
	    private readonly IContainer _container;
	    private readonly ILogService _logService;

	    /// <summary>
	    /// One link per controller type; Link keeps the first one registered.
	    /// </summary>
	    private readonly Dictionary<Type, LinkedViewInfo> _linkedBindings = new Dictionary<Type, LinkedViewInfo>();
	    
	    /// <summary>
	    /// Maps view type to key to path; used when no category-specific path exists.
	    /// </summary>
	    private readonly Dictionary<Type, Dictionary<string, string>> _defaultViewConfigPaths =
	        new Dictionary<Type, Dictionary<string, string>>();

	    /// <summary>
	    /// Maps view type to category to key to path; a null category is stored and looked up as
	    /// the empty string.
	    /// </summary>
	    private readonly Dictionary<Type, Dictionary<string, Dictionary<string, string>>> _viewConfigPaths =
	        new Dictionary<Type, Dictionary<string, Dictionary<string, string>>>();

        /// <summary>
        /// Checked in insertion order; the first strategy that can create the view wins.
        /// </summary>
        private readonly List<IViewStrategy> _viewStrategies = new List<IViewStrategy>();

	    public ViewFactory(IViewInjector viewInjector, IContainer container, ILogService logService) {
	        _viewInjector = viewInjector;
	        _container = container;
	        _logService = logService;
	    }

	    public T Create<T>(string viewControllerCategory=null, string viewCategory=null) where T : IViewController {
	        return (T)Create(typeof(T), viewControllerCategory, viewCategory);
	    }

	    public object Create(Type viewControllerType, string viewControllerCategory=null, string viewCategory=null) {
	        // An unlinked type is logged, when a log service exists, and rejected before any
	        // GameObject is created.
	        if (!_linkedBindings.ContainsKey(viewControllerType)) {
	            if (_logService != null) _logService.FatalFormat("ViewFactory: No linking found for type {0}", viewControllerType);
	            throw new MissingViewControllerLinkException(viewControllerType, viewControllerCategory, viewCategory);
	        }

	        LinkedViewInfo linkedViewInfo = _linkedBindings[viewControllerType];
	        Type viewType = linkedViewInfo.ViewType;
            
	        // Decided per call, so a context looked up by type resolves against its current
	        // container.
	        IContainer resolvingContainer = this.ResolveContainer(linkedViewInfo);

            // Create the game object in the view strategy.
	        IViewStrategy viewStrategy = this.GetViewStrategy(viewType, viewCategory);
	        // With no matching strategy, the view goes on a new empty GameObject.
	        GameObject instance = viewStrategy != null ? viewStrategy.Create(viewType, viewCategory) : new GameObject();

		    // Name the instance after its view controller type.
	        instance.name = viewControllerType.Name;

            // Inject dependencies in the view
	        IView view = (IView)resolvingContainer.ResolveWithCategory(viewType, instance, viewCategory);
	        _viewInjector.Inject(resolvingContainer, this, viewType, view, viewCategory);

		    // Init runs after the injector has processed the view, and the controller is resolved
		    // only after Init.
		    view.Init();
            // Resolved against the same GameObject with the controller's own category, so the view
            // and controller share the instance.
            IViewController viewController = (IViewController) resolvingContainer.ResolveWithCategory(viewControllerType, instance, viewControllerCategory);
	        // For ViewController subclasses, this subscribes the controller to the view's
	        // Destroyed event.
	        viewController.OnViewSetup(view);

	        return viewController;
	    }

	    public TController Create<TController, TView>(TView view, string viewControllerCategory = null)
            where TController : IViewController where TView : IView
	    {
	        // The link is still required here, though only its container settings are used; TView
	        // is taken from the call, not from the link.
	        if (!_linkedBindings.ContainsKey(typeof(TController)))
	        {
	            _logService?.FatalFormat("ViewFactory: No linking found for type {0}", typeof(TController));
	            throw new MissingViewControllerLinkException(typeof(TController), viewControllerCategory, null);
	        }
	       
	        LinkedViewInfo linkedViewInfo = _linkedBindings[typeof(TController)];
	        
	        IContainer resolvingContainer = this.ResolveContainer(linkedViewInfo);
	
	        // Inject dependencies in the view
	        _viewInjector.Inject(resolvingContainer, this, typeof(TView), view, null);
		
		    // The supplied view is injected with no category, and no strategy or renaming is
		    // involved.
		    view.Init();
	        // The controller is resolved on the view's own GameObject.
	        TController viewController = resolvingContainer.ResolveWithCategory<TController>(view.GameObject,
		        viewControllerCategory);
	        viewController.OnViewSetup(view);

	        return viewController;
	    }

        public T Create<T>(GameObject instance, string viewControllerCategory=null, string viewCategory=null) where T : IViewController {
	        return (T)Create(typeof(T), instance, viewControllerCategory, viewCategory);
	    }

	    /// <summary>
	    /// Same steps as the first Create, but on a caller-supplied GameObject that is neither
	    /// created nor renamed.
	    /// </summary>
	    public object Create(Type viewControllerType, GameObject targetGameObject, string viewControllerCategory=null, string viewCategory=null) {
	        if (!_linkedBindings.ContainsKey(viewControllerType)) {
	            if (_logService != null) _logService.FatalFormat("ViewFactory: No linking found for type {0}", viewControllerType);
	            throw new MissingViewControllerLinkException(viewControllerType, viewControllerCategory, viewCategory);
	        }
	        LinkedViewInfo linkedViewInfo = _linkedBindings[viewControllerType];
	        Type viewType = linkedViewInfo.ViewType;
	        IContainer resolvingContainer = this.ResolveContainer(linkedViewInfo);

	        IView view = (IView)resolvingContainer.ResolveWithCategory(viewType, targetGameObject, viewCategory);
	        _viewInjector.Inject(resolvingContainer, this, viewType, view, viewCategory);
		    view.Init();
	        IViewController viewController = (IViewController)resolvingContainer.ResolveWithCategory(viewControllerType, targetGameObject, viewControllerCategory);
	        viewController.OnViewSetup(view);

	        return viewController;
	    }

	    public void SetInjectConfig<T>(string key, string path) where T : IView {
	        if (!_defaultViewConfigPaths.ContainsKey(typeof(T))) {
	            _defaultViewConfigPaths.Add(typeof(T), new Dictionary<string, string>());
	        }
	        // Adds a new key or overwrites an existing one, so the last path set for a key wins.
	        if (!_defaultViewConfigPaths[typeof(T)].ContainsKey(key))
	        {
	            _defaultViewConfigPaths[typeof(T)].Add(key, path);
	        } else {
	            _defaultViewConfigPaths[typeof(T)][key] = path;
	        }
	    }

	    public void SetInjectConfig<T>(string key, string path, string category) where T : IView {
	        this.SetInjectConfig(typeof(T), key, path, category);
	    }

	    public void SetInjectConfig(Type type, string key, string path, string category) {
            // Null and empty categories share one bucket.
            category = category ?? string.Empty;
	        if (!_viewConfigPaths.ContainsKey(type)) {
	            _viewConfigPaths.Add(type, new Dictionary<string, Dictionary<string, string>>());
	        }
	        if (!_viewConfigPaths[type].ContainsKey(category)) {
	            _viewConfigPaths[type].Add(category, new Dictionary<string, string>());
	        }
	        if (!_viewConfigPaths[type][category].ContainsKey(key)) {
                _viewConfigPaths[type][category].Add(key, path);
	        } else {
	            _viewConfigPaths[type][category][key] = path;
	        }
	    }

	    public string GetInjectConfig<T>(string key) where T : IView {
	        return this.GetInjectConfig(typeof(T), key);
	    }

	    public string GetInjectConfig(Type type, string key) {
	        // Only default paths are consulted; this returns null when the type or key is missing.
	        if (_defaultViewConfigPaths.ContainsKey(type) && _defaultViewConfigPaths[type].ContainsKey(key)) {
	            return _defaultViewConfigPaths[type][key];
	        } 
            return null;
	    }

	    public string GetInjectConfig<T>(string key, string category) where T : IView {
	        return this.GetInjectConfig(typeof(T), key, category);
	    }

	    public string GetInjectConfig(Type type, string key, string category) {
            category = category ?? string.Empty;
	        if (_viewConfigPaths.ContainsKey(type) && _viewConfigPaths[type].ContainsKey(category) 
	            && _viewConfigPaths[type][category].ContainsKey(key)) {
	            return _viewConfigPaths[type][category][key];
	        }
            // Falls back to the type's default path, and returns null if neither exists.
            return GetInjectConfig(type, key);
	    }

        public bool HasInjectConfig(Type type, string key) {
            // Checks default paths only, ignoring category paths.
            return _defaultViewConfigPaths.ContainsKey(type) && _defaultViewConfigPaths[type].ContainsKey(key);
	    }

	    public bool HasInjectConfig(Type type, string key, string category) {
            category = category ?? string.Empty;

	        // A null or empty key returns false before any lookup, so ContainsKey never receives a
	        // null key.
	        if (!string.IsNullOrEmpty(key)){
	            if (_viewConfigPaths.ContainsKey(type) && _viewConfigPaths[type].ContainsKey(category) 
                    && _viewConfigPaths[type][category].ContainsKey(key)) {
	                return true;
	            }
	            // Falls back to the defaults, matching the lookup order of GetInjectConfig.
	            return this.HasInjectConfig(type, key);
	        }
	        return false;
        }

		public LinkedViewInfo Link<TController, TView>() where TController : IViewController where TView : IView {
	       // A second Link for the same controller returns the existing info even if TView
	       // differs, so the first view type stays.
	       if (!_linkedBindings.ContainsKey(typeof(TController))) {
	           LinkedViewInfo linkedView = new LinkedViewInfo(typeof(TController), typeof(TView));
	           _linkedBindings.Add(typeof(TController), linkedView);
	           return linkedView;
	       }
	        
	       // The returned info can be narrowed afterwards with Scoped, which changes how later
	       // Create calls resolve.
	       return _linkedBindings[typeof(TController)];
	    }

	    private IContainer ResolveContainer(LinkedViewInfo linkedViewInfo) {
	        IContainer container = linkedViewInfo.ResolvingContainer;
	        // Precedence is the explicit container, then the linked context's container, then the
	        // factory's own container.
	        if (container == null)
	        {
	            Type resolvingContextType = linkedViewInfo.ResolvingContextType;
	            // If no context is found for the type, this also ends at the factory's container.
	            IContext context = resolvingContextType != null ? Context.GetContext(resolvingContextType) : null;
	            container = context != null ? context.Container : _container;
	        }
	        return container;
	    }

	    private IViewStrategy GetViewStrategy(Type type, string category) {
            // Strategies always see an empty string rather than null for a missing category.
            category = category ?? string.Empty;
            foreach (IViewStrategy viewStrategy in this._viewStrategies) {
                if (viewStrategy.CanCreate(type, category)) {
                    return viewStrategy;
                }
            }
            return null;
	    }

        public void AddViewStrategy(IViewStrategy viewStrategy) {
	        // Registering the same strategy twice has no effect, so its position in the order
	        // stays where it was first added.
	        if (!_viewStrategies.Contains(viewStrategy)) {
                this._viewStrategies.Add(viewStrategy);
	        }
	    }
	}
}
