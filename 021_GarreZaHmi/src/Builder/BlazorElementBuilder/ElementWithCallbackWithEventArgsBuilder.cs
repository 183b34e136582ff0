/*
 * Base for element builders whose markup carries an event callback. A subclass turns the stored
 * callback text into its markup attribute.
 */
namespace GarreZa.Hmi.Builder.BlazorElementBuilder;

internal abstract class ElementWithCallbackWithEventArgsBuilder : BaseBuilder
{
    protected string callbackWithEventArgs;

    protected abstract string GetCallbackWithEventArgsString();

    internal void SetCallbackWithEventArgs(string callbackWithEventArgs)
    {
        this.callbackWithEventArgs = callbackWithEventArgs;
    }
}
