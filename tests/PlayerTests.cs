/*
 * Moves the player with scripted keys to check walking, climbing the ladder and falling off it. It
 * also calls PlayWalkSound directly to check the random pitch of the step sound.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void PlayerWalksClimbsTheLadderAndFallsOffIt()
    {
        Play.InGame("key d down", "wait 0.5");
        var player = Scenes.Find("player");
        Assert.Equal(3f, player.transform.position.x, 1);                           // MoveSpeed 4
        Assert.Equal(4f, player.GetComponent<Animator>().GetFloat("Speed"), 1);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);

        // After 0.3 s more of walking, w climbs at 3 per second for 0.5 s up to y 1.5. The player
        // stays at that height after w is released because there is no gravity on the ladder.
        Play.Run("wait 0.3", "key d up", "key w down", "wait 0.5", "key w up", "wait 0.5");
        Assert.Equal(1.5f, player.transform.position.y, 1);                         // ClimbSpeed 3, no gravity
        Play.Run("key a down", "wait 0.5");
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(0f, player.transform.position.y);                              // off the ladder, it falls
    }

    [Fact]
    public void AStepPlaysTheStepClipAtARandomPitch()
    {
        Play.InGame();
        var player = Scenes.Find("player");
        var pitches = new float[3];
        var output = Play.Capture(() =>
        {
            for (int i = 0; i < pitches.Length; i++)
            {
                player.GetComponent<CharacterAnimation>().PlayWalkSound();
                pitches[i] = player.GetComponent<AudioSource>().pitch;
            }
        });
        Assert.Contains("[audio] player: step", output);
        // Every pitch lies in 0.85 to 1.15, and two calls differ, so each step draws a new random
        // pitch.
        Assert.All(pitches, pitch => Assert.InRange(pitch, 0.85f, 1.15f));
        Assert.NotEqual(pitches[0], pitches[1]);
    }
}
