// Stand-in for the phone's native dialogs plugin: the progress dialog and the message box are written
// to the player's output; a message box stays open until the player answers it with one of its buttons.
using System;
using UnityEngine;

public class NativeDialogs
{
    public static NativeDialogs Instance { get; } = new NativeDialogs();

    private string boxText;
    private string[] boxButtons;
    private Action<string> boxCallback;

    private NativeDialogs()
    {
    }

    public void ShowProgressDialog(string title, string message, bool cancellable, bool indeterminate)
    {
        Player.Out.WriteLine("[progress] " + Describe(title, message));
    }

    public void HideProgressDialog()
    {
        Player.Out.WriteLine("[progress] hidden");
    }

    // Shows the box (replacing one still open) and keeps it until Answer is given one of its buttons.
    public void ShowMessageBox(string title, string message, string[] buttons, bool cancellable, Action<string> callback)
    {
        boxButtons = buttons ?? new string[0];
        boxCallback = callback;
        string text = Describe(title, message);
        foreach (string button in boxButtons)
            text += " [" + button + "]";
        boxText = text;
        Player.Out.WriteLine("[message box] " + boxText);
    }

    // The open message box on one line, e.g. "TITLE: MESSAGE [Ok]", or null.
    public string Open => boxText;

    // Presses the open box's button named label (any case): the box closes, then its callback gets
    // the button's own label. False when no box is open or it has no such button.
    public bool Answer(string label)
    {
        if (boxText == null)
            return false;
        string chosen = Array.Find(boxButtons, b => string.Equals(b, label?.Trim(), StringComparison.OrdinalIgnoreCase));
        if (chosen == null)
            return false;
        Action<string> callback = boxCallback;
        Reset();
        callback?.Invoke(chosen);
        return true;
    }

    // For tests: closes any open box without answering it.
    public void Reset()
    {
        boxText = null;
        boxButtons = null;
        boxCallback = null;
    }

    // "TITLE: MESSAGE" on one line (line breaks become spaces), or just the title when there is no message.
    private static string Describe(string title, string message)
    {
        string text = string.IsNullOrEmpty(message) ? title ?? "" : (title ?? "") + ": " + message;
        return string.Join(" ", text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None));
    }
}
