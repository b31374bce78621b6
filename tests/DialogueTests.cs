using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DialogueTests
{
	static GameObject Button(string name, GameObject parent, float x)
	{
		GameObject g = parent ? Host.Child(parent, name) : new GameObject(name);
		g.transform.localPosition = new Vector3(x, 0.5f, 0);
		g.AddComponent<GUITexture>().pixelInset = new Rect(-50, -50, 100, 100);
		g.AddComponent<Joystick>();
		return g;
	}

	[Fact]
	public void InfoDisablesOtherButtonsAndOkCloses()
	{
		Host.Reset();
		var printed = new List<string>();
		Host.output = printed.Add;
		menudialogue dialogue = null;
		Host.AddScene("dialogue", () => {
			Button("play", null, 0.2f);
			var root = new GameObject("dialogue");
			dialogue = root.AddComponent<menudialogue>();
			dialogue.ok = Button("ok", root, 0.4f);
			dialogue.buy = Button("buy", root, 0.6f);
			dialogue.cancel = Button("cancel", root, 0.8f);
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
		Assert.Contains("[/dialogue/ok]\n", Host.Describe() + "\n");

		Host.Tap("/dialogue/ok");
		Assert.Equal("ok", dialogue.status);
		Assert.False(dialogue.ok.active);
		Assert.DoesNotContain("Not enough money", Host.Describe());
		Assert.DoesNotContain("(off)", Host.Describe());
		Assert.Contains(printed, l => l.EndsWith(" - ok"));
		Assert.Empty(Host.errors);
	}
}
