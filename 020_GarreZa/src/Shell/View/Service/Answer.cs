using System.Diagnostics.CodeAnalysis;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Windows;

namespace GarreZa.Shell.View.Service;

/// <summary>
/// Holds the answer of the dialog chosen by the user
/// </summary>
public class Answer
{
    /// <summary>
    /// Holds the result of the dialog
    /// </summary>
    public bool? Result { get; private set; }

    /// <summary>
    /// Holds the last ui action that corresponds to a button
    /// in the dialog (ok, yes, no...)
    /// </summary>
    public Maybe<UiActionId> LastUiAction { get; private set; }

    /// <summary>
    /// The private constructor forces callers to go through Create.
    /// </summary>
    private Answer(bool? result, Maybe<UiActionId> lastUiAction)
    {
        // Result may be null when the dialog closed without a true or false result.
        Result = result;
        LastUiAction = lastUiAction;
    }

    public static Answer Create(bool? result, Maybe<UiActionId> lastUiAction)
    {
        return new Answer(result, lastUiAction);
    }

    /// <summary>
    /// False when no button action was recorded, and also when the recorded action was No, Ok or
    /// anything else.
    /// </summary>
    public bool IsAnswerYesSelected
    {
        get
        {
            if (LastUiAction.HasValue) return LastUiAction.Value.Equals(WellKnownUiActionEvents.ButtonYesClicked);
            return false;
        }
    }

    /// <summary>
    /// False when no action was recorded or when the recorded action was not Ok, for example Yes.
    /// </summary>
    public bool IsAnswerOkSelected
    {
        get
        {
            if (LastUiAction.HasValue) return LastUiAction.Value.Equals(WellKnownUiActionEvents.ButtonOkClicked);
            return false;
        }
    }
}

/// <summary>
/// Helps to determine the a <see cref="UiActionId"/> to a text/label
/// </summary>
[SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
internal class AnswerKey
{
    /// <summary>
    /// The <see cref="UiActionId"/> of the "answer"..
    /// </summary>
    public UiActionId ActionId { get; private set; }

    /// <summary>
    /// The text/label of the Answer，
    /// </summary>
    public string AnswerText { get; private set; }

    private AnswerKey(UiActionId actionId, string answerText)
    {
        ActionId = actionId;
        AnswerText = answerText;
    }

    public static AnswerKey Create(UiActionId actionId, string answerText)
    {
        return new AnswerKey(actionId, answerText);
    }

    /// <summary>
    /// Takes the button's click action and its text, so the key matches what the button showed.
    /// </summary>
    public static AnswerKey Create(WindowButtonConfig config)
    {
        return new AnswerKey(config.ClickAction, config.ButtonText);
    }
}
