/*
 * Each test builds a scene with Level_Scene.Build, sends Awake and Start through Begin, then
 * drives it with Hit and Engine.Run and checks what the marker and the scene show. Timing checks
 * rest on the stub's fixed 0.05 s frames: running one frame short of a delay leaves its effect
 * undone, and one more frame shows it. RCC_Settings.Instance is static and shared by every test,
 * and xUnit makes a new instance for each test, so the constructor resets the behaviour to
 * Simulator before each one.
 */
using UnityEngine;
using Xunit;

// Plays Desitnation_Marker's jobs in the scene that the example builds.
public class Desitnation_MarkerTests
{
    public Desitnation_MarkerTests()
    {
        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
    }

    static Level_Scene Play(int level, int mode, params string[] triggers)
    {
        Level_Scene scene = Level_Scene.Build(level, mode, triggers);
        scene.Begin();
        return scene;
    }

    // Level start

    [Theory]
    [InlineData(1, "Lets go !")]
    [InlineData(3, "Lets go, Turn left !")]
    [InlineData(4, "Lets go, Turn left !")]
    [InlineData(5, "Turn right, Lets go!")]
    public void LevelStart_ShowsTheLevelsHintForTwoSecondsAndAimsAtTheFirstMarker(int level, string hint)
    {
        Level_Scene scene = Play(level, 1, "cp1", "cp2", "Final");

        Assert.Equal(hint, scene.marker.hintText.text);
        Assert.Same(scene.triggers[0].transform, scene.marker.arrowPointer.target);
        // 1.9 s is 38 frames; the next 0.1 s brings the clock to exactly 2 s, the point where the
        // hint is expected to be cleared.
        Engine.Run(1.9f);
        Assert.Equal(hint, scene.marker.hintText.text);
        Engine.Run(0.1f);
        Assert.Equal("", scene.marker.hintText.text);
    }

    [Fact]
    public void LevelStart_ModeThreeTakesTheCircuitChain()
    {
        Level_Scene scene = Level_Scene.Build(2, 3, "cp1", "Final");
        // Build and Begin are called apart here so both per-level arrays are empty when Begin
        // runs; the arrow is still expected on the chain's first trigger, which only the circuit
        // fields reference.
        scene.marker.destinationGuide_Parent = new GameObject[0];
        scene.marker.finalParkingSpot = new GameObject[0];
        scene.Begin();

        Assert.Same(scene.triggers[0].transform, scene.marker.arrowPointer.target);
        Assert.Equal(2, scene.marker.totalMarkers);
    }

    [Fact]
    public void LevelStart_ModeFourHidesTheArrow()
    {
        Level_Scene scene = Play(1, 4, "cp1", "Final");

        Assert.False(scene.marker.arrowPointer.gameObject.activeSelf);
    }

    // Checkpoint passed

    [Fact]
    public void CheckpointPassed_CountsAddsBonusTimeAndMovesTheArrowToTheNextMarker()
    {
        Level_Scene scene = Play(1, 2, "cp1", "cp2", "Final");

        scene.Hit(0);
        Assert.Equal(1, scene.checkPointSound.playCount);
        Assert.Equal("1/3", scene.marker.description.text);
        Assert.Equal("+10", scene.marker.plusTimeText.text);
        Assert.False(scene.triggers[0].activeSelf);
        Assert.True(scene.triggers[1].activeSelf);
        Assert.Same(scene.triggers[1].transform, scene.marker.arrowPointer.target);
        // Nine frames leave the timer at 0, and the tenth, at 0.5 s, is expected to add the 10
        // shown as "+10".
        Engine.Run(0.45f);
        Assert.Equal(0, scene.marker.timeScript.TimerVal);
        // The arrow sits at the origin and cp2 at (20, 0, 10); that direction's length is about
        // 22.36, so its normalised x is 20 / 22.36, about 0.894.
        Assert.Equal(0.894f, scene.marker.arrowPointer.transform.forward.x, 3);
        Engine.Run(0.05f);
        Assert.Equal(10, scene.marker.timeScript.TimerVal);
        Engine.Run(1.5f);
        Assert.Equal("", scene.marker.plusTimeText.text);
    }

    [Theory]
    [InlineData(1, 1, 0)]
    [InlineData(2, 1, 0)]
    [InlineData(3, 1, 0)]
    [InlineData(2, 2, 16)]
    [InlineData(3, 2, 38)]
    public void CheckpointPassed_AddsTheShownBonusTimeOnlyInModeTwo(int level, int mode, int timer)
    {
        Level_Scene scene = Play(level, mode, "cp1", "cp2", "Final");

        scene.Hit(0);
        scene.Hit(1);
        Engine.Run(1);
        Assert.Equal(timer, scene.marker.timeScript.TimerVal);
    }

    [Fact]
    public void CheckpointPassed_ShowsTheFinalSpotAfterTheLastMarker()
    {
        Level_Scene scene = Play(1, 1, "cp1", "Final");

        scene.Hit(0);
        Assert.False(scene.finalSpot.activeSelf);
        scene.Hit(1);
        Assert.True(scene.finalSpot.activeSelf);
    }

    [Fact]
    public void CheckpointPassed_LeavesDriftZonesOutOfTheChain()
    {
        // drift1 has neither "cp" nor "Final" in its name, so it is a loose trigger: hitting it
        // leaves it active and the arrow stays on cp2.
        Level_Scene scene = Play(1, 1, "cp1", "drift1", "cp2", "Final");

        scene.Hit(0);
        scene.Hit(1);
        Assert.True(scene.triggers[1].activeSelf);
        Assert.Same(scene.triggers[2].transform, scene.marker.arrowPointer.target);
    }

    // Final spot reached

    [Fact]
    public void FinalSpotReached_ShowsItsTextAndOpensTheCompleteDialogAfterPointFourSeconds()
    {
        Level_Scene scene = Play(1, 1, "cp1", "cp2", "Final");

        scene.Hit(2);
        Assert.Equal("3/3", scene.marker.description.text);
        // The Final trigger is hit with no checkpoint passed, yet 3/3 is shown; 0.35 s is seven
        // frames, one short of the 0.4 s delay.
        Engine.Run(0.35f);
        Assert.False(scene.gsh.levelComplete_Dailoug.activeSelf);
        Engine.Run(0.05f);
        Assert.True(scene.gsh.levelComplete_Dailoug.activeSelf);
        Assert.False(scene.gsh.levelFail_Dailoug.activeSelf);
    }

    [Theory]
    [InlineData(1, "3/2", true)]
    [InlineData(2, "", false)]
    [InlineData(13, "3/2", true)]
    [InlineData(14, "Final", true)]
    public void FinalSpotReached_IsFoundByNameAtLevelsOneThirteenAndFourteenAndByTagElse(int level, string text, bool complete)
    {
        // Final_spot contains "Final", so Build makes it the chain's second child, with name and
        // tag both "Final_spot".
        Level_Scene scene = Play(level, 1, "cp1", "Final_spot");

        scene.Hit(1);
        Engine.Run(0.5f);
        Assert.Equal(text, scene.marker.description.text);
        Assert.Equal(complete, scene.gsh.levelComplete_Dailoug.activeSelf);
    }

    [Theory]
    [InlineData(8, "4/4", 3)]
    [InlineData(9, "4/4", 3)]
    [InlineData(10, "6/6", 5)]
    public void FinalSpotReached_CountsOnePastTheLastCheckpoint(int level, string text, int checkpoints)
    {
        // With checkpoints 3 the names are cp1, cp2, cp3, Final, and only Final, at index 3, is
        // hit.
        string[] triggers = new string[checkpoints + 1];
        for (int i = 0; i < checkpoints; i++)
        {
            triggers[i] = "cp" + (i + 1);
        }
        triggers[checkpoints] = "Final";
        Level_Scene scene = Play(level, 1, triggers);

        scene.Hit(checkpoints);
        Assert.Equal(text, scene.marker.description.text);
    }

    // Hazard hit

    [Theory]
    [InlineData("demage")]
    [InlineData("brl1")]
    public void HazardHit_WarnsAndCountsNothing(string hazard)
    {
        // Neither hazard name contains "cp" or "Final", so the hazard is a loose, active trigger
        // at index 1.
        Level_Scene scene = Play(1, 1, "cp1", hazard, "Final");

        scene.Hit(1);
        Assert.Equal("Be careful !", scene.marker.hintText.text);
        Assert.Equal(0, scene.checkPointSound.playCount);
        Assert.Equal("", scene.marker.description.text);
        Assert.True(scene.triggers[1].activeSelf);
        Assert.Equal(0, scene.marker.currentIndex);
    }

    // Drift and snow zones

    [Fact]
    public void DriftZone_TogglesDriftModeOneSecondLater()
    {
        Level_Scene scene = Play(1, 1, "cp1", "drift1", "Final");

        scene.Hit(1);
        // 0.95 s is 19 frames, one short of the 1 s delay; a second hit on the same zone is
        // expected to bring Simulator back.
        Engine.Run(0.95f);
        Assert.Equal(RCC_Settings.BehaviorType.Simulator, RCC_Settings.Instance.behaviorType);
        Engine.Run(0.05f);
        Assert.Equal(RCC_Settings.BehaviorType.Drift, RCC_Settings.Instance.behaviorType);
        scene.Hit(1);
        Engine.Run(1);
        Assert.Equal(RCC_Settings.BehaviorType.Simulator, RCC_Settings.Instance.behaviorType);
    }

    [Fact]
    public void SnowZone_SetsDriftBehaviour()
    {
        Level_Scene scene = Play(1, 1, "cp1", "snowTrue", "Final");

        // No frames run before the check, so the drift behaviour is expected at once, unlike the
        // one-second delay of drift zones.
        scene.Hit(1);
        Assert.Equal(RCC_Settings.BehaviorType.Drift, RCC_Settings.Instance.behaviorType);
    }
}
