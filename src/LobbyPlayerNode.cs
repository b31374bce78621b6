/*
 * Pairs a display name with its Unity network player handle.
 */
using System;
using UnityEngine;

[Serializable]
public class LobbyPlayerNode
{
    public string playerName;
    public NetworkPlayer networkPlayer;
}
