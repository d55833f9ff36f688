using System;
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>
	/// Keeps the command targets that every <see cref="CommandSource"/> may reach, and the live command sources.
	/// </summary>
	/// <remarks>
	/// <para class="body">Both are held weakly: a target registers itself once and is never unregistered, and it is dropped
	/// when it is collected.</para>
	/// </remarks>
	public static class CommandSourceManager
	{
		#region Members

		private static readonly List<WeakReference> _targets = new List<WeakReference>();
		private static readonly List<WeakReference> _sources = new List<WeakReference>();

		#endregion //Members

		#region Public Methods

		/// <summary>
		/// Registers a target that the command sources offer their commands to after the targets among their element's ancestors.
		/// </summary>
		/// <param name="target">The command target.</param>
		public static void RegisterCommandTarget(ICommandTarget target)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			if (!Contains(_targets, target))
			{
				_targets.Add(new WeakReference(target));
			}
		}

		/// <summary>
		/// Asks every live command source whose command is of the given type whether the command can run now.
		/// </summary>
		/// <param name="commandType">The command type, for example a <see cref="CommandBase"/> subclass.</param>
		public static void NotifyCanExecuteChanged(Type commandType)
		{
			foreach (CommandSource source in Alive<CommandSource>(_sources))
			{
				if (source.Command != null && commandType.IsInstanceOfType(source.Command))
				{
					source.RefreshCanExecute();
				}
			}
		}

		#endregion //Public Methods

		#region Internal

		/// <summary>
		/// The registered targets that are still alive, in the order they registered.
		/// </summary>
		internal static IEnumerable<ICommandTarget> CommandTargets
		{
			get { return Alive<ICommandTarget>(_targets); }
		}

		internal static void RegisterCommandSource(CommandSource source)
		{
			if (!Contains(_sources, source))
			{
				_sources.Add(new WeakReference(source));
			}
		}

		internal static void UnregisterCommandSource(CommandSource source)
		{
			_sources.RemoveAll(reference => reference.Target == null || reference.Target == source);
		}

		#endregion //Internal

		#region Private

		private static bool Contains(List<WeakReference> list, object value)
		{
			return list.Exists(reference => reference.Target == value);
		}

		/// <summary>
		/// Drops the collected entries and returns a copy of the live ones, so a handler may register while it is enumerated.
		/// </summary>
		private static List<T> Alive<T>(List<WeakReference> list) where T : class
		{
			list.RemoveAll(reference => reference.Target == null);
			List<T> alive = new List<T>(list.Count);
			foreach (WeakReference reference in list)
			{
				T value = reference.Target as T;
				if (value != null)
				{
					alive.Add(value);
				}
			}

			return alive;
		}

		#endregion //Private
	}
}
