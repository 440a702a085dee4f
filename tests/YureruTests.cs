/*
 * Tests tilt the simulated phone and follow the windmill's z rotation and its isYureru flag as it
 * sways to the tilt and settles.
 */
using UnityEngine;
using Xunit;

public class YureruTests : GameTest
{
	// the windmill of the main scene
	static YureruObject Swaying()
	{
		StartMainScene();
		return Find<YureruObject>("Windmill");
	}

	static float Angle(YureruObject swaying)
	{
		float z = swaying.transform.eulerAngles.z;
		// eulerAngles.z runs from 0 to 360, so it is folded into ±180; for example 330 becomes
		// -30, which lets the negative-tilt range be checked.
		return z > 180f ? z - 360f : z;
	}

	[Fact]
	public void TiltedPhoneSwaysTheObjectToTheTiltThenBack()
	{
		YureruObject swaying = Swaying();
		Host.Tilt(0.5f);
		Host.Run(0.2f);
		Assert.True(swaying.isYureru());
		Host.Run(1.5f);
		Assert.InRange(Angle(swaying), 27f, 33f);
		Assert.False(swaying.isYureru());
		Host.Tilt(-0.5f);
		Host.Run(2f);
		Assert.InRange(Angle(swaying), -33f, -27f);
		Host.Tilt(0f);
		Host.Run(2f);
		Assert.InRange(Angle(swaying), -3f, 3f);
	}

	[Fact]
	public void SwingSpeedsUpButATiltWithinThreeDegreesIsIgnored()
	{
		YureruObject swaying = Swaying();
		// The test expects a tilt of 0.04 to fall within the dead zone, leaving the angle at
		// exactly 0.
		Host.Tilt(0.04f);
		Host.Run(1f);
		Assert.Equal(0f, Angle(swaying));
		Assert.False(swaying.isYureru());
		Host.Tilt(1f);
		Host.Run(0.1f);
		float first = Angle(swaying);
		Host.Run(0.1f);
		// The second 0.1 s must add more than 1.2 times the angle reached in the first.
		Assert.True(Angle(swaying) - first > first * 1.2f);
	}

	[Fact]
	public void HelpersLogTheMoonsScreenPointAndFindTheirLabel()
	{
		StartMainScene();
		// The moon's screen point is expected in the log as a formatted Vector3.
		Assert.Contains(new Vector3(420, 618, 0).ToString(), Host.log);
		Assert.DoesNotContain("uilabel is null", Host.log);
	}
}
