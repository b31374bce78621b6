/*
 * Builds a small scene by hand: a loose play button plus a dialogue whose ok, buy, cancel, back
 * and guitext children start inactive. It then checks that info shows its text and turns the other
 * buttons off, and that tapping ok closes it. The assembly attribute stops tests running in
 * parallel because scene state, such as the root list, is static and shared.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DialogueTests
{
	[Fact]
	public void InfoDisablesOtherButtonsAndOkCloses()
	{
		Host.Reset();
		var printed = new List<string>();
		Host.output = printed.Add;
		menudialogue dialogue = null;
		Host.AddScene("dialogue", () => {
			Scenes.Button(null, "play", 0.2f, 0.5f);
			var root = new GameObject("dialogue");
			dialogue = root.AddComponent<menudialogue>();
			dialogue.ok = Scenes.Button(root, "ok", 0.4f, 0.5f);
			dialogue.buy = Scenes.Button(root, "buy", 0.6f, 0.5f);
			dialogue.cancel = Scenes.Button(root, "cancel", 0.8f, 0.5f);
			dialogue.back = Host.Child(root, "back");
			dialogue.guitext = Host.Child(root, "guitext");
			dialogue.guitext.AddComponent<GUIText>();
			foreach (GameObject g in new[] { dialogue.ok, dialogue.buy, dialogue.cancel, dialogue.back, dialogue.guitext }) g.active = false;
		});
		Host.Load("dialogue");
		Host.Frame();

		dialogue.info("Not enough money");
		Host.Frame();
		Assert.Contains("/dialogue/guitext: Not enough money", Host.Describe());
		Assert.Contains("[/play] (off)", Host.Describe());
		// The added newline lets the pattern match when ok is the last line, and it fails if ok
		// shows an " (off)" suffix.
		Assert.Contains("[/dialogue/ok]\n", Host.Describe() + "\n");

		// Host.Tap alone already applies ok, so status, the hidden button and the cleared text are
		// read without another frame.
		Host.Tap("/dialogue/ok");
		Assert.Equal("ok", dialogue.status);
		Assert.False(dialogue.ok.active);
		Assert.DoesNotContain("Not enough money", Host.Describe());
		Assert.DoesNotContain("(off)", Host.Describe());
		Assert.Contains(printed, l => l.EndsWith(" - ok"));
		Assert.Empty(Host.errors);
	}
}
