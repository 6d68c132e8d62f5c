namespace Inputs.HandlerCheckers
{
    /// <summary>
    /// Tells whether an input handler may act.
    /// </summary>
    public interface IHandlerChecker
    {
        bool CanHandle();
    }
}
