using System.Windows.Input;

namespace Infragistics
{
	/// <summary>
	/// An object that the commands of a <see cref="CommandSource"/> act on.
	/// </summary>
	public interface ICommandTarget
	{
		/// <summary>
		/// Returns whether the target takes the given command.
		/// </summary>
		/// <param name="command">The command resolved by a command source.</param>
		/// <returns>True if the command runs against this target.</returns>
		bool SupportsCommand(ICommand command);

		/// <summary>
		/// Returns the parameter the command gets when it runs against this target.
		/// </summary>
		/// <param name="source">The command source whose command runs.</param>
		/// <returns>The command parameter.</returns>
		object GetParameter(CommandSource source);
	}
}
