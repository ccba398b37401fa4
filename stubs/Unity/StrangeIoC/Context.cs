// Stand-in for StrangeIoC contexts and views.
// Context: owns an injectionBinder and a commandBinder. The constructor binds IInjectionBinder and
// ICommandBinder to them, then runs, in order: mapBindings() (override: bind the program's classes,
// signals and commands), postBindings() (override: work after all bindings exist) and Launch()
// (override: dispatch the start signal). A program's context derives from Context and overrides
// these hooks; its ContextView subclass creates it in Awake (`context = new MyContext(this);`).
// Launch runs inside the constructor, so make the context once the scene's objects exist (e.g. in
// the ContextView's Awake when it is created last, or in its Start).
// ContextView: the MonoBehaviour that holds `context`. View: a MonoBehaviour that injects itself
// from the context of its nearest ContextView (a parent, else any in the scene) in Awake, or in
// Start if no context existed at Awake; a context also injects, before Launch, the views already in
// the scene that found none. Subclasses override `protected virtual Awake/Start/OnDestroy` and call
// base.
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
	public interface IContext
	{
		/// <summary>Injects a view from this context.</summary>
		void AddView(object view);
	}
}

namespace strange.extensions.context.impl
{
	public class Context : IContext
	{
		public Context(object view)
		{
			contextView = view;
			injectionBinder = new InjectionBinder();
			commandBinder = new CommandBinder(injectionBinder);
			injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
			injectionBinder.Bind<ICommandBinder>().ToValue(commandBinder);
			mapBindings();
			postBindings();
			foreach (var sceneView in Object.FindObjectsOfType<View>())
				if (!sceneView.registeredWithContext) sceneView.Register(this);
			Launch();
		}

		/// <summary>The ContextView (or other object) this context was made for.</summary>
		public object contextView { get; }
		public IInjectionBinder injectionBinder { get; }
		public ICommandBinder commandBinder { get; }

		protected virtual void mapBindings() { }
		protected virtual void postBindings() { }
		public virtual void Launch() { }

		public virtual void AddView(object view) => injectionBinder.injector.Inject(view, false);
	}

	public class ContextView : MonoBehaviour
	{
		public IContext context { get; set; }
	}
}

namespace strange.extensions.mediation.impl
{
	using strange.extensions.context.impl;

	public class View : MonoBehaviour
	{
		/// <summary>True once this view was injected from a context.</summary>
		public bool registeredWithContext { get; private set; }

		protected virtual void Awake() => TryRegister();

		protected virtual void Start()
		{
			if (!registeredWithContext) TryRegister();
		}

		/// <summary>The view leaves its context.</summary>
		protected virtual void OnDestroy() => registeredWithContext = false;

		void TryRegister()
		{
			var contextView = GetComponentInParent<ContextView>() ?? FindObjectOfType<ContextView>();
			if (contextView != null && contextView.context != null) Register(contextView.context);
		}

		internal void Register(IContext context)
		{
			registeredWithContext = true;
			context.AddView(this);
		}
	}
}
