/*
 * Fills a view's members marked with ChildReferenceAttribute by finding transforms under the view
 * and assigning the matching GameObject, component or factory-created controller. Inject is the
 * single entry point: it runs global rules, then rules registered for the exact view type, then
 * fills fields, then properties. The path in each attribute can be replaced by a config string
 * from the view factory, looked up by view type, path or key, and category. The list of marked
 * members is found once per runtime type by walking its base types, and the result is kept in
 * static caches shared by every injector.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using CYDAVIK.KrakenIoc.Core.V1.Interfaces;
using CYDAVIK.UIServices.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Core
{
    public class ViewInjector : IViewInjector
    {
        /// <summary>
        /// Rules that run for every view, in the order they were added.
        /// </summary>
        private readonly List<IViewInjectionRule> _globalInjectionRules = new List<IViewInjectionRule>();
        /// <summary>
        /// Rules keyed by the exact type given to AddInjectionRule&lt;T&gt;, so a view passed in
        /// with a base or derived type does not run them.
        /// </summary>
        private readonly Dictionary<Type, List<IViewInjectionRule>> _injectionRules = new Dictionary<Type, List<IViewInjectionRule>>();

        public void Inject(IContainer container, IViewFactory viewFactory, Type viewType, IView viewObject, string viewCategory = null)
        {
            // Rules run before any member is filled, so a rule cannot rely on child references
            // being set yet.
            ExecuteRules(container, viewType, viewObject);
            ReflectInjectFields(viewFactory, viewType, viewObject, viewCategory);
            // Properties are filled after fields, so a property setter already sees the injected
            // fields.
            ReflectInjectProperties(viewFactory, viewType, viewObject, viewCategory);
        }

        private void ExecuteRules(IContainer container, Type viewType, IView viewObject)
        {
            foreach (var injectionRule in _globalInjectionRules)
            {
                injectionRule.Execute(container, viewObject);
            }

            if (_injectionRules.ContainsKey(viewType))
            {
                foreach (var injectionRule in _injectionRules[viewType])
                {
                    injectionRule.Execute(container, viewObject);
                }
            }
        }

        private void ReflectInjectFields(IViewFactory viewFactory, Type viewType, IView view, string viewCategory = null)
        {
            // The cache is keyed by the runtime type, which may differ from viewType, while the
            // config lookups below still use viewType.
            if(!CachedFields.ContainsKey(view.GetType()))
            {
                CachedFields.Add(view.GetType(), FindFieldsRecursive(view.GetType()));
            }
            
            var fields = CachedFields[view.GetType()];
            for(int i = 0; i < fields.Count; i++)
            {
                var fieldInfo = fields[i];
                // Only the first attribute found is used.
                var customAttributes = (ChildReferenceAttribute[])fieldInfo.GetCustomAttributes(typeof(ChildReferenceAttribute), true);
                if(customAttributes.Length > 0)
                {
                    var transformName = customAttributes[0].TransformPathOrKey;
                    // A config entry for this view type, path or key and category replaces the
                    // attribute's path, so one view class can map to differently named children
                    // per category.
                    if (viewFactory.HasInjectConfig(viewType, customAttributes[0].TransformPathOrKey, viewCategory))
                    {
                        transformName = viewFactory.GetInjectConfig(viewType, customAttributes[0].TransformPathOrKey, viewCategory);
                    }
                    
                    // Any generic IList field, such as List<Button>, gets a new list built from
                    // the found transform, and the element type decides how the list is filled.
                    if (fieldInfo.FieldType.IsGenericType && typeof(System.Collections.IList).IsAssignableFrom(fieldInfo.FieldType))
                    {
                        var listType = fieldInfo.FieldType.GetGenericArguments()[0];
                        var list = (System.Collections.IList)Activator.CreateInstance(fieldInfo.FieldType);
                        // An empty or null path means the view's own transform, and Find resolves
                        // a slash-separated path relative to it, returning null when nothing
                        // matches.
                        var transform = !string.IsNullOrEmpty(transformName) ? view.Transform.Find(transformName) : view.Transform;
                        
                        if(transform && typeof(GameObject).IsAssignableFrom(listType))
                        {
                            // Only direct children are added, not deeper descendants.
                            foreach(Transform child in transform)
                            {
                                list.Add(child.gameObject);
                            }
                        }

                        if(transform && typeof(Component).IsAssignableFrom(listType))
                        {
                            // GetComponentsInChildren also checks the transform itself and all
                            // descendants, so this can collect more than the direct children.
                            foreach(var child in transform.GetComponentsInChildren(listType))
                            {
                                list.Add(child);
                            }
                        }
                        
                        if(transform && typeof(IViewController).IsAssignableFrom(listType))
                        {
                            // Each direct child gets its own controller from the factory, created
                            // with the attribute's ContainerCategory.
                            foreach(Transform child in transform)
                            {
                                var viewInstance = viewFactory.Create(listType, child.gameObject, customAttributes[0].ContainerCategory, customAttributes[0].ContainerCategory);
                                list.Add(viewInstance);
                            }
                        }
                        
                        // The list is assigned even when the path was not found, so the field ends
                        // up as an empty list rather than null.
                        fieldInfo.SetValue(view, list);
                    }
                    else
                    {
                        // For single members nothing is assigned when the path is not found, so
                        // the member keeps its previous value.
                        if(typeof(GameObject).IsAssignableFrom(fieldInfo.FieldType))
                        {
                            var transform = !string.IsNullOrEmpty(transformName) ? view.Transform.Find(transformName) : view.Transform;
                            if(transform)
                            {
                                fieldInfo.SetValue(view, transform.gameObject);
                            }
                        }

                        // Interface-typed members are resolved with GetComponent on that
                        // interface. An interface that also extends IViewController passes this
                        // check and the next one, and the controller assignment below overwrites
                        // the component.
                        if (typeof(Component).IsAssignableFrom(fieldInfo.FieldType) || fieldInfo.FieldType.IsInterface)
                        {
                            var transform = !string.IsNullOrEmpty(transformName) ? view.Transform.Find(transformName) : view.Transform;
                            if( transform )
                            {
                                var comp = transform.GetComponent(fieldInfo.FieldType);
                                fieldInfo.SetValue(view, comp);
                            }
                        }
                        
                        if (typeof(IViewController).IsAssignableFrom(fieldInfo.FieldType))
                        {
                            var transform = !string.IsNullOrEmpty(transformName) ? view.Transform.Find(transformName) : view.Transform;
                            if(transform)
                            {
                                // The factory builds the controller on the found GameObject, and
                                // the attribute's ContainerCategory is passed for both category
                                // arguments.
                                fieldInfo.SetValue(view, viewFactory.Create(fieldInfo.FieldType, transform.gameObject, customAttributes[0].ContainerCategory, customAttributes[0].ContainerCategory));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as single fields, but has no list case.
        /// </summary>
        private void ReflectInjectProperties(IViewFactory viewFactory, Type viewType, IView view, string viewCategory = null)
        {
            if(!CachedProperties.ContainsKey(view.GetType()))
            {
                CachedProperties.Add(view.GetType(), FindPropertiesRecursive(view.GetType()));
            }
            
            var properties = CachedProperties[view.GetType()];
            for(int i = 0; i < properties.Count; i++)
            {
                var propertyInfo = properties[i];
                var customAttributes = (ChildReferenceAttribute[])propertyInfo.GetCustomAttributes(typeof(ChildReferenceAttribute), true);
                if(customAttributes.Length > 0)
                {
                    var transformName = customAttributes[0].TransformPathOrKey;
                    if (viewFactory.HasInjectConfig(viewType, customAttributes[0].TransformPathOrKey, viewCategory))
                    {
                        transformName = viewFactory.GetInjectConfig(viewType, customAttributes[0].TransformPathOrKey, viewCategory);
                    }
                    
                    if(typeof(GameObject).IsAssignableFrom(propertyInfo.PropertyType))
                    {
                        var transform = !string.IsNullOrEmpty(transformName) ? view.Transform.Find(transformName) : view.Transform;
                        if( transform )
                        {
                            // The null argument is the index list for a non-indexed property.
                            propertyInfo.SetValue(view, transform.gameObject, null);
                        }
                    }

                    if (typeof(Component).IsAssignableFrom(propertyInfo.PropertyType) || propertyInfo.PropertyType.IsInterface)
                    {
                        var transform = !string.IsNullOrEmpty(transformName) ? view.Transform.Find(transformName) : view.Transform;
                        if( transform )
                        {
                            var comp = transform.GetComponent(propertyInfo.PropertyType);
                            propertyInfo.SetValue(view, comp, null);
                        }
                    }
                    
                    if (typeof(IViewController).IsAssignableFrom(propertyInfo.PropertyType))
                    {
                        var transform = !string.IsNullOrEmpty(transformName) ? view.Transform.Find(transformName) : view.Transform;
                        if(transform)
                        {
                           propertyInfo.SetValue(view, viewFactory.Create(propertyInfo.PropertyType, transform.gameObject, customAttributes[0].ContainerCategory, customAttributes[0].ContainerCategory), null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GetFields on a derived type does not return private fields declared by its base types,
        /// so each base type is queried in turn until object is reached, each for the fields it
        /// declares, so that an inherited field is listed once. For a MonoBehaviour view, this walk
        /// also passes through the Unity base classes.
        /// </summary>
        private static List<FieldInfo> FindFieldsRecursive(Type type)
        {
            var result = new List<FieldInfo>();
            
            var fields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            for(int i = 0; i < fields.Length; i++)
            {
                if(fields[i].GetCustomAttributes(typeof(ChildReferenceAttribute), true).Length > 0 && !result.Contains(fields[i]))
                {
                    result.Add(fields[i]);
                }
            }
            
            if (type.BaseType != typeof(object))
            {
                var fieldsList = FindFieldsRecursive(type.BaseType);
                for(int i = 0; i < fieldsList.Count; i++)
                {
                    if (!result.Contains(fieldsList[i]))
                    {
                        result.Add(fieldsList[i]);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Walks base types the same way for properties, but stops before MonoBehaviour and skips
        /// properties declared on Unity's base classes, so their attributes are never read.
        /// </summary>
        private static List<PropertyInfo> FindPropertiesRecursive(Type type)
        {
            var result = new List<PropertyInfo>();
            
            var properties = type.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            for(int i = 0; i < properties.Length; i++)
            {
                if (MightHaveInjectAttribute(properties[i]) && properties[i].GetCustomAttributes(typeof(ChildReferenceAttribute), true).Length > 0 && !result.Contains(properties[i]))
                {
                    result.Add(properties[i]);
                }
            }
            
            if (type.BaseType != typeof(MonoBehaviour) &&
                type.BaseType != typeof(object))
            {
                var propertiesList = FindPropertiesRecursive(type.BaseType);
                for(int i = 0; i < propertiesList.Count; i++)
                {
                    if (!result.Contains(propertiesList[i]))
                    {
                        result.Add(propertiesList[i]);
                    }
                }
            }
            
            return result;
        }
        

        /// <summary>
        /// Adding the same rule instance twice has no effect.
        /// </summary>
        public void AddInjectionRule(IViewInjectionRule rule)
        {
            if (!_globalInjectionRules.Contains(rule))
            {
                _globalInjectionRules.Add(rule);
            }
        }

        /// <summary>
        /// Creates the list for T on first use, and a rule already in that list is not added again.
        /// </summary>
        public void AddInjectionRule<T>(IViewInjectionRule rule) where T : IView
        {
            if (!_injectionRules.ContainsKey(typeof(T)))
            {
                _injectionRules.Add(typeof(T), new List<IViewInjectionRule>());
            }

            if (!_injectionRules[typeof(T)].Contains(rule))
            {
                _injectionRules[typeof(T)].Add(rule);
            }
        }

        /// <summary>
        /// Drops only the rules for T, and global rules stay.
        /// </summary>
        public void RemoveInjectionRules<T>()
        {
            _injectionRules.Remove(typeof(T));
        }

        /// <summary>
        /// Clears both global and type-specific rules, but the static member caches are kept.
        /// </summary>
        public void RemoveInjectionRules()
        {
            _injectionRules.Clear();
            _globalInjectionRules.Clear();
        }

        /// <summary>
        /// Returns false for members declared on MonoBehaviour, Behaviour, Component,
        /// UnityEngine.Object or object, so only properties declared further down the hierarchy are
        /// checked for the attribute.
        /// </summary>
        static bool MightHaveInjectAttribute(MemberInfo memberInfo)
        {
            var type = memberInfo.DeclaringType;
            return type != typeof(MonoBehaviour)
                && type != typeof(Behaviour)
                && type != typeof(Component)
                && type != typeof(UnityEngine.Object)
                && type != typeof(object);
        }
        
        /// <summary>
        /// Static, so cached member lists are shared by all injectors. An entry is added the first
        /// time each runtime type is injected and is never removed.
        /// </summary>
        static readonly Dictionary< Type, List<FieldInfo> > CachedFields = new Dictionary< Type, List<FieldInfo> >();
        static readonly Dictionary< Type, List<PropertyInfo> > CachedProperties = new Dictionary< Type, List<PropertyInfo> >();
    }
}
