namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specifies the invocation type which will execute the command.
    /// </summary>
    public enum PivotInvokeAction
    {
        /// <summary>
        /// Specifies keyboard invocation.
        /// </summary>
        Keyboard,

        /// <summary>
        /// Specifies mouse over invocation.
        /// </summary>
        MouseMove,

        /// <summary>
        /// Specifies mouse click invocation.
        /// </summary>
        Click,

        /// <summary>
        /// Specifies that the command is executed via code.
        /// </summary>
        Code
    }
}
