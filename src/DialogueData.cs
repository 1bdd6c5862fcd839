/*
 * One line of dialogue parsed from a row of fields. Fields 0 and 1 name the group and id, which
 * DialogueGroup uses to build the key, and the constructor reads fields 2 to 7.
 */
using System;
using System.Globalization;

public class DialogueData
{
	public string key                                       { get { return _key; }}
	public DialogueManager.DialogueType type                { get { return _type; }}
	public DialogueManager.DialogueInteraction interaction  { get { return _interaction; }}
	public float duration                                   { get { return _duration; }}
	public float delay                                      { get { return _delay; }}
	public bool singular                                    { get { return _singular; }}
	public string text                                      { get { return _text; }}

	private string _key;
	private DialogueManager.DialogueType _type;
	private DialogueManager.DialogueInteraction _interaction;
	private float _duration;
	private float _delay;
	private bool _singular;
	private string _text;

	// Fields: group|id|type|interaction|duration|delay|singular|text
	public DialogueData(string key, string[] fields)
	{
		_key = key;
		// Enum names must match exactly, including case, and an unknown name throws.
		_type = Enum.Parse<DialogueManager.DialogueType>(fields[2]);
		_interaction = Enum.Parse<DialogueManager.DialogueInteraction>(fields[3]);
		// The invariant culture makes "1.5" parse the same on every locale.
		_duration = float.Parse(fields[4], CultureInfo.InvariantCulture);
		_delay = float.Parse(fields[5], CultureInfo.InvariantCulture);
		// bool.Parse accepts "true" or "false" in any case and throws on anything else.
		_singular = bool.Parse(fields[6]);
		_text = fields[7];
	}
}
