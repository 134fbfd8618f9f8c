namespace BeastBreaker.DebugTools
{
    /// <summary>
    /// A debug tool that the tool view shows as a button and runs when pressed.
    /// </summary>
    public abstract class DebugTool
    {
        protected readonly DebugToolViewController viewController;

        protected DebugTool(DebugToolViewController viewController)
        {
            this.viewController = viewController;
        }

        public abstract string name { get; }
        public abstract bool isToggle { get; }
        public abstract void Execute();
    }
}
