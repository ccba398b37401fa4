// Stand-in for StrangeIoC commands bound to signals. commandBinder.Bind<TSignal>().To<C1>().To<C2>()
// binds commands to a signal (the signal's binding in the injection binder is made, or made a
// singleton, so whoever injects the signal dispatches the bound commands). On each Dispatch every
// command is created anew, gets injectionBinder/commandBinder, is injected (unnamed [Inject]
// properties of the signal's payload types take the dispatched values, e.g. a Signal<string>
// fills `[Inject] public string Info`) and executed. By default the commands run one after the
// other at once. .InSequence(): the next command starts only when the previous one is done, i.e.
// Execute returned without Retain(), or a retained command called Release(); Fail() stops the
// sequence. .Once(): the binding is removed after its first dispatch.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
	public interface ICommandBinding
	{
		ICommandBinding To<T>();
		ICommandBinding InSequence();
		ICommandBinding Once();
	}

	public interface ICommandBinder
	{
		ICommandBinding Bind<TSignal>();
	}
}

namespace strange.extensions.command.impl
{
	public abstract class Command
	{
		internal CommandRun run;
		internal bool executing, failed;

		public IInjectionBinder injectionBinder { get; internal set; }
		public ICommandBinder commandBinder { get; internal set; }
		/// <summary>True between Retain() and Release()/Fail().</summary>
		public bool retain { get; private set; }

		public abstract void Execute();

		/// <summary>Keeps a sequence waiting for this command until Release() or Fail().</summary>
		public void Retain() => retain = true;

		public void Release()
		{
			if (!retain) return;
			retain = false;
			if (!executing) run?.Continue();
		}

		public void Fail()
		{
			retain = false;
			failed = true;
			UnityEngine.Debug.LogWarning($"Command {GetType().Name} failed; its sequence stops.");
		}
	}

	/// <summary>The commands of one dispatch that run one after the other.</summary>
	internal class CommandRun
	{
		readonly CommandBinder binder;
		readonly Type[] commands;
		readonly Dictionary<Type, object> payload;
		int next;

		public CommandRun(CommandBinder binder, Type[] commands, Dictionary<Type, object> payload)
		{
			this.binder = binder;
			this.commands = commands;
			this.payload = payload;
		}

		public void Continue()
		{
			while (next < commands.Length)
			{
				var command = binder.Create(commands[next++], payload);
				command.run = this;
				command.executing = true;
				try { command.Execute(); }
				finally { command.executing = false; }
				if (command.failed || command.retain) return;
			}
		}
	}

	public class CommandBinding : ICommandBinding
	{
		internal readonly List<Type> commands = new List<Type>();
		internal bool sequence, once;
		internal BaseSignal signal;
		internal Action<object[]> handler;

		public ICommandBinding To<T>() { commands.Add(typeof(T)); return this; }
		public ICommandBinding InSequence() { sequence = true; return this; }
		public ICommandBinding Once() { once = true; return this; }
	}

	public class CommandBinder : ICommandBinder
	{
		readonly IInjectionBinder injectionBinder;
		readonly Dictionary<Type, CommandBinding> bindings = new Dictionary<Type, CommandBinding>();

		public CommandBinder(IInjectionBinder injectionBinder) { this.injectionBinder = injectionBinder; }

		public ICommandBinding Bind<TSignal>()
		{
			var signalType = typeof(TSignal);
			if (bindings.TryGetValue(signalType, out var binding)) return binding;
			(injectionBinder.GetBinding(signalType) ?? injectionBinder.Bind(signalType)).ToSingleton();
			binding = bindings[signalType] = new CommandBinding { signal = (BaseSignal)injectionBinder.GetInstance(signalType) };
			binding.handler = values => Run(signalType, binding, values);
			binding.signal.Dispatched += binding.handler;
			return binding;
		}

		void Unbind(Type signalType)
		{
			if (!bindings.Remove(signalType, out var binding)) return;
			binding.signal.Dispatched -= binding.handler;
		}

		void Run(Type signalType, CommandBinding binding, object[] values)
		{
			if (binding.once) Unbind(signalType);
			var types = binding.signal.GetTypes();
			var payload = new Dictionary<Type, object>();
			for (var i = 0; i < types.Length; i++) payload.TryAdd(types[i], values[i]);
			if (binding.sequence)
				new CommandRun(this, binding.commands.ToArray(), payload).Continue();
			else
				foreach (var command in binding.commands.ToArray())
					new CommandRun(this, new[] { command }, payload).Continue();
		}

		internal Command Create(Type commandType, Dictionary<Type, object> payload)
		{
			var command = (Command)Activator.CreateInstance(commandType);
			command.injectionBinder = injectionBinder;
			command.commandBinder = this;
			((Injector)injectionBinder.injector).Inject(command, payload);
			return command;
		}
	}
}
