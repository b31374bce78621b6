/*
 * Holds one chat message's sender name and text, both starting empty.
 */
using System;
using UnityEngine;

[Serializable]
public class LobbyChatEntry
{
    public string name;
	public string text;

	public LobbyChatEntry()
	{
		this.name = String.Empty;
		this.text = String.Empty;
	}
}
