/*
 * Serializable pair of names for an event; the constructor sets both names to the same value.
 */
using UnityEngine;

[System.Serializable]
public class CustomEvent
{
	public string EventName;
	public string ProspectiveName;

	public CustomEvent(string eventName)
	{
		EventName       = eventName;
		ProspectiveName = eventName;
	}
}
