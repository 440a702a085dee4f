/*
 * Checks the floating text lines of the main scene by reading each line's label text, alpha and
 * screen height through the main camera. The local StartMainScene sets or clears EI_DEBUG before
 * loading the scene and runs one frame. Debug lines float up, fade and are gone within 1.6 s, and
 * their FlowText objects are reused for later lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTextTests : GameTest
{
	// the main scene with the setting EI_DEBUG on or off
	static void StartMainScene(bool debug)
	{
		// Passing null removes the variable, which turns debug off.
		System.Environment.SetEnvironmentVariable("EI_DEBUG", debug ? "1" : null);
		Application.LoadLevel("mainScene_new");
		Host.Step();
	}

	static FlowText[] Shown()
	{
		return Object.FindObjectsOfType(typeof(FlowText)).Cast<FlowText>().ToArray();
	}

	static string Text(FlowText line)
	{
		return line.GetComponentInChildren<UILabel>().text;
	}

	static float ScreenY(FlowText line)
	{
		// Pixels from the bottom of the screen; the checks below compare it with fractions of a
		// 1136-pixel height.
		return Camera.main.WorldToScreenPoint(line.transform.position).y;
	}

	static void StartRound()
	{
		Click("HelpCloseButton");
		DataManager.Instance.AddTicket(1);
		StartRoundByClicks();
		Host.Step();
	}

	[Fact]
	public void DebugLinesFloatUpFadeAndVanishThenTheirObjectsShowNewLines()
	{
		StartMainScene(true);
		FlowText[] lines = Shown();
		Assert.Equal(new[] { "current continueDay Count : 0", "max continueDay Count : 0" }, lines.Select(Text));
		Assert.Equal(908.8f, ScreenY(lines[0]), 1);
		Assert.Equal(880.4f, ScreenY(lines[1]), 1);
		Assert.All(lines, l => Assert.Equal("UI Root", l.transform.parent.name));
		Host.Run(1f);
		Assert.All(lines, l => Assert.InRange(l.GetComponentInChildren<UILabel>().color.a, 0.2f, 0.5f));
		Assert.InRange(ScreenY(lines[0]), 960f, 975f);
		Host.Run(0.6f);
		Assert.Empty(Shown());
		StartRound();
		FlowText[] round = Shown();
		Assert.Contains("total play count: 1", round.Select(Text));
		// The round's lines are shown by the same FlowText objects as before, so the objects are
		// reused rather than destroyed.
		Assert.Contains(lines[0], round);
		Assert.Contains(lines[1], round);
	}

	// debug off: no debug lines, but a line placed with its own text and colour shows
	[Fact]
	public void DebugOffShowsNoDebugLinesButAPlacedLine()
	{
		StartMainScene(false);
		StartRound();
		Assert.Contains("total play count: 1", Host.log);
		Assert.Empty(Shown());
		Find<UISpawnManager>("UISpawnManager").FlowTextSpawn(Vector3.zero, "+10", Color.yellow);
		Assert.Equal(new[] { "+10" }, Shown().Select(Text));
		Assert.Equal(Color.yellow, Shown()[0].GetComponentInChildren<UILabel>().color);
	}

	[Fact]
	public void LinesStepDownUpToThePoolSizeAndWrapToTheTop()
	{
		StartMainScene(true);
		for (int i = 0; i < 19; i++) GameManager.Instance.DebugText("line " + i);
		Assert.Equal(20, Shown().Length);
		Assert.DoesNotContain("line 18", Shown().Select(Text));
		// The lowest line sits at 0.325 of the 1136-pixel height.
		Assert.Equal(1136f * 0.325f, Shown().Min(ScreenY), 1);
		Host.Run(2f);
		for (int i = 0; i < 6; i++) GameManager.Instance.DebugText("next " + i);
		// After 2 s the earlier lines are gone; each upper bound gets 0.1 for float rounding.
		Assert.All(Shown(), l => Assert.InRange(ScreenY(l), 1136f * 0.2f, 1136f * 0.8f + 0.1f));
		Assert.InRange(ScreenY(Shown().Single(l => Text(l) == "next 0")), 1136f * 0.2f, 1136f * 0.3f + 0.1f);
		Assert.InRange(ScreenY(Shown().Single(l => Text(l) == "next 5")), 1136f * 0.75f, 1136f * 0.8f + 0.1f);
	}
}
