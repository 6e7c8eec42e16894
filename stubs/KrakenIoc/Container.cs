/*
 * Stand-in for the maker's IoC container package: bindings of a type to a type or to an instance,
 * optionally under a category; resolution that builds components on a GameObject and other types
 * through their constructors, then fills their [Inject] members; and one context, with its own
 * container, for each context type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYDAVIK.KrakenIoc.Core.V1.Interfaces;
using UnityEngine;

namespace CYDAVIK.KrakenIoc.Core.V1.Interfaces
{
    public interface IContainer
    {
        void Bind<TInterface, TImplementation>(string category = null) where TImplementation : TInterface;

        void Bind<TInterface>(TInterface instance, string category = null);

        object ResolveWithCategory(Type type, GameObject gameObject, string category);

        T ResolveWithCategory<T>(GameObject gameObject, string category);
    }

    public interface IContext
    {
        IContainer Container { get; }
    }
}

namespace CYDAVIK.KrakenIoc.Core.V1
{
    /// <summary>Marks a field or property the container fills, from the binding under the category given.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class InjectAttribute : Attribute
    {
        public string Category { get; private set; }

        public InjectAttribute(string category = null)
        {
            Category = category;
        }
    }

    public class Container : IContainer
    {
        private class Binding
        {
            public Type Type;
            public object Instance;
        }

        private readonly Dictionary<(Type, string), Binding> _bindings = new Dictionary<(Type, string), Binding>();

        public void Bind<TInterface, TImplementation>(string category = null) where TImplementation : TInterface
        {
            _bindings[(typeof(TInterface), category ?? string.Empty)] = new Binding { Type = typeof(TImplementation) };
        }

        public void Bind<TInterface>(TInterface instance, string category = null)
        {
            _bindings[(typeof(TInterface), category ?? string.Empty)] = new Binding { Instance = instance };
        }

        public T ResolveWithCategory<T>(GameObject gameObject, string category)
        {
            return (T)ResolveWithCategory(typeof(T), gameObject, category);
        }

        /// <summary>Makes what the type is bound to under the category, else with no category, else the type itself.</summary>
        public object ResolveWithCategory(Type type, GameObject gameObject, string category)
        {
            return Make(Find(type, category) ?? new Binding { Type = type }, gameObject);
        }

        private Binding Find(Type type, string category)
        {
            Binding binding;
            if (_bindings.TryGetValue((type, category ?? string.Empty), out binding) || _bindings.TryGetValue((type, string.Empty), out binding))
            {
                return binding;
            }
            return null;
        }

        /// <summary>What a member or parameter of the type gets: the container itself, what the type is bound to, or null.</summary>
        private object Resolve(Type type, string category, GameObject gameObject)
        {
            if (type == typeof(IContainer))
            {
                return this;
            }
            Binding binding = Find(type, category);
            return binding != null ? Make(binding, gameObject) : null;
        }

        private object Make(Binding binding, GameObject gameObject)
        {
            if (binding.Instance != null)
            {
                return binding.Instance;
            }
            object made;
            if (typeof(Component).IsAssignableFrom(binding.Type))
            {
                made = gameObject.GetComponent(binding.Type) ?? gameObject.AddComponent(binding.Type);
            }
            else
            {
                ConstructorInfo constructor = binding.Type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
                made = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType, null, gameObject)).ToArray());
            }
            Inject(made, gameObject);
            return made;
        }

        private void Inject(object target, GameObject gameObject)
        {
            const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(members).Where(f => f.IsDefined(typeof(InjectAttribute))))
                {
                    object value = Resolve(field.FieldType, field.GetCustomAttribute<InjectAttribute>().Category, gameObject);
                    if (value != null)
                    {
                        field.SetValue(target, value);
                    }
                }
                foreach (PropertyInfo property in type.GetProperties(members).Where(p => p.CanWrite && p.IsDefined(typeof(InjectAttribute))))
                {
                    object value = Resolve(property.PropertyType, property.GetCustomAttribute<InjectAttribute>().Category, gameObject);
                    if (value != null)
                    {
                        property.SetValue(target, value);
                    }
                }
            }
        }
    }

    /// <summary>A scope with its own container; there is one context for each context type.</summary>
    public class Context : IContext
    {
        private static readonly Dictionary<Type, IContext> _contexts = new Dictionary<Type, IContext>();

        public IContainer Container { get; } = new Container();

        public static IContext GetContext(Type contextType)
        {
            IContext context;
            if (!_contexts.TryGetValue(contextType, out context))
            {
                context = (IContext)Activator.CreateInstance(contextType);
                _contexts.Add(contextType, context);
            }
            return context;
        }
    }
}
