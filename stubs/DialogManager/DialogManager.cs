// Stand-in for the DialogManager plug-in (a native dialog): the dialog is recorded and stays open
// until the host answers it yes or no; then its callback gets true or false.
using System;
using UnityEngine;

public class DialogManager
{
	static readonly DialogManager instance = new DialogManager();
	public static DialogManager Instance { get { return instance; } }

	string decide = "YES", cancel = "NO", close = "OK";
	Action<bool> callback;

	/// <summary>What the open dialog shows, or null when none is open.</summary>
	public string Open { get; private set; }

	public void SetLabel(string decide, string cancel, string close)
	{
		this.decide = decide;
		this.cancel = cancel;
		this.close = close;
	}

	public void ShowSubmitDialog(string title, string message, Action<bool> callback) { Show(title, message, "[" + close + "]", callback); }
	public void ShowSelectDialog(string title, string message, Action<bool> callback) { Show(title, message, "[" + decide + "] [" + cancel + "]", callback); }

	void Show(string title, string message, string buttons, Action<bool> callback)
	{
		this.callback = callback;
		Open = (title == string.Empty ? "" : title + ": ") + message + " " + buttons;
		Engine.Record("dialog: " + Open);
	}

	/// <summary>The user's answer: closes the dialog and hands it to the callback.</summary>
	public void Answer(bool yes)
	{
		Action<bool> answered = callback;
		callback = null;
		Open = null;
		if (answered != null) answered(yes);
	}
}
