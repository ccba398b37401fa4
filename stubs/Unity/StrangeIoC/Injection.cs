// Stand-in for the StrangeIoC injector: the global [Inject]/[Inject(name)], [PostConstruct] and
// [Implements] attributes, IInjectionBinder/IInjectionBinding/IInjector and their implementation.
// Bind<T>() (or Bind(Type)) makes a binding; .To<C>() picks the class to create (a new instance per
// request), .ToValue(v) a ready object, .ToSingleton() one lazily created
// instance, .ToName(n) a name (string or enum value). A later binding of the same key and name
// replaces the earlier one. Values and singletons are injected once, on their first request; new
// instances on each. Injection fills public properties marked [Inject] (inherited ones too; of an
// overridden property the most derived declaration's attribute counts), then calls [PostConstruct]
// methods. A class marked [Implements] that nobody bound is bound to itself as a singleton on
// first request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class Inject : Attribute
{
	public Inject() { }
	public Inject(object name) { this.name = name; }
	public object name { get; }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstruct : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class Implements : Attribute { }

namespace strange.extensions.injector.api
{
	public interface IInjector
	{
		/// <summary>Fills the [Inject] properties of target, then calls its [PostConstruct] methods.</summary>
		object Inject(object target, bool attemptConstructorInjection = true);
	}

	public interface IInjectionBinding
	{
		IInjectionBinding To<T>();
		IInjectionBinding ToValue(object value);
		IInjectionBinding ToSingleton();
		IInjectionBinding ToName(object name);
	}

	public interface IInjectionBinder
	{
		IInjector injector { get; }
		IInjectionBinding Bind<T>();
		IInjectionBinding Bind(Type key);
		void Unbind<T>();
		IInjectionBinding GetBinding(Type key, object name = null);
		T GetInstance<T>();
		T GetInstance<T>(object name);
		object GetInstance(Type key);
		object GetInstance(Type key, object name);
	}

	public class InjectionException : Exception
	{
		public InjectionException(string message) : base(message) { }
	}
}

namespace strange.extensions.injector.impl
{
	public class InjectionBinding : IInjectionBinding
	{
		internal Type type;
		internal object value;
		internal bool singleton, injected;

		public InjectionBinding(Type key) { this.key = key; type = key; }

		public Type key { get; }
		public object name { get; private set; }
		public IInjectionBinding To<T>() { type = typeof(T); return this; }
		public IInjectionBinding ToValue(object value) { this.value = value; type = value?.GetType(); return this; }
		public IInjectionBinding ToSingleton() { singleton = true; return this; }
		public IInjectionBinding ToName(object name) { this.name = name; return this; }
	}

	public class InjectionBinder : IInjectionBinder
	{
		readonly List<InjectionBinding> bindings = new List<InjectionBinding>();

		public InjectionBinder() { injector = new Injector(this); }

		public IInjector injector { get; }

		public IInjectionBinding Bind<T>() => Bind(typeof(T));
		public IInjectionBinding Bind(Type key)
		{
			var binding = new InjectionBinding(key);
			bindings.Add(binding);
			return binding;
		}

		public void Unbind<T>() => bindings.RemoveAll(b => Matches(b, typeof(T), null));

		static bool Matches(InjectionBinding b, Type key, object name) => b.key == key && Equals(b.name, name);

		public IInjectionBinding GetBinding(Type key, object name = null) => bindings.LastOrDefault(b => Matches(b, key, name));

		public T GetInstance<T>() => (T)GetInstance(typeof(T), null);
		public T GetInstance<T>(object name) => (T)GetInstance(typeof(T), name);
		public object GetInstance(Type key) => GetInstance(key, null);
		public object GetInstance(Type key, object name)
		{
			var binding = (InjectionBinding)GetBinding(key, name);
			if (binding == null && name == null && key.IsDefined(typeof(Implements), false))
				binding = (InjectionBinding)Bind(key).ToSingleton();
			if (binding == null)
				throw new InjectionException($"No binding for {key.FullName}" + (name == null ? "" : $" named '{name}'"));
			if (binding.value != null || binding.singleton)
			{
				if (binding.value == null) binding.value = Create(binding.type);
				if (!binding.injected)
				{
					// Marked first, so two singletons that inject each other resolve.
					binding.injected = true;
					injector.Inject(binding.value, false);
				}
				return binding.value;
			}
			return injector.Inject(Create(binding.type), false);
		}

		/// <summary>Uses the public constructor with the fewest parameters; they are got from this binder
		/// (or take their default values, where they have one and nothing is bound).</summary>
		object Create(Type type)
		{
			if (type.IsAbstract)
				throw new InjectionException($"Can not create {type.FullName}: bind it to a class or a value");
			var ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).FirstOrDefault();
			if (ctor == null) return Activator.CreateInstance(type);
			var args = ctor.GetParameters()
				.Select(p => p.HasDefaultValue && GetBinding(p.ParameterType) == null ? p.DefaultValue : GetInstance(p.ParameterType))
				.ToArray();
			return ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class Injector : IInjector
	{
		readonly IInjectionBinder binder;

		public Injector(IInjectionBinder binder) { this.binder = binder; }

		public object Inject(object target, bool attemptConstructorInjection = true) => Inject(target, null);

		/// <summary>payload: a command's signal arguments by the signal's types; an unnamed [Inject] property
		/// of such a type (else one the value is an instance of) takes the value, the others are got from
		/// the binder.</summary>
		internal object Inject(object target, IDictionary<Type, object> payload)
		{
			if (target == null) return null;
			var type = target.GetType();
			foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				var inject = property.GetCustomAttribute<Inject>(true);
				if (inject == null) continue;
				object value = null;
				var fromPayload = inject.name == null && payload != null && (payload.TryGetValue(property.PropertyType, out value)
					|| (value = payload.Values.FirstOrDefault(property.PropertyType.IsInstanceOfType)) != null);
				if (!fromPayload) value = binder.GetInstance(property.PropertyType, inject.name);
				property.SetValue(target, value);
			}
			foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.IsDefined(typeof(PostConstruct), true)))
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			return target;
		}
	}
}
