/*
 * Plays MainGame rounds from typed pad commands and checks what the game leaves visible: the clock
 * text, the loaded scene, scores and turn in PlayerPrefs, the character's position and animator
 * flags, and the sound lines in the captured output. Each test starts a round with StartRound for
 * the player who steers, then alternates commands, which run whole 0.02 s frames, with asserts.
 * Some tests set game state directly to reach a case without playing up to it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
    static RitualController[] Rituals =>
        GameObject.FindGameObjectsWithTag("ritual").Select(o => o.GetComponent<RitualController>()).ToArray();

    /// <summary>The character's animator tells its target colour: 1 azul, 2 amarelo (the green rituals), 3 vermelho.</summary>
    static int Target => new[] { "", "animatorAzul", "animatorAmarelo", "animatorVermelho" }
        .ToList().IndexOf(Named("jogador").GetComponent<Animator>().runtimeAnimatorController.name);

    /// <summary>
    /// The character's solid box now sits on the ritual's trigger box, and the one frame runs the
    /// physics that sends OnTriggerEnter2D to both.
    /// </summary>
    static void WalkOnto(RitualController ritual)
    {
        Named("jogador").transform.position = ritual.transform.position;
        Do("wait 0.02");
    }

    [Fact]
    public void ClockCountsDownFromThirtyAndTheTurnPassesToPlayerTwo()
    {
        StartRound(1);
        Assert.Equal("00:30", Clock);
        // One second is 50 frames and takes the clock from 00:30 to 00:29; 29.1 more seconds run
        // it past zero.
        Do("wait 1");
        Assert.Equal("00:29", Clock);
        Do("wait 29.1");
        Assert.Equal("RoundStart", Engine.scene);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerControllingCharacter"));
        // A scene load does not clear XCI.axes, so pad 1 is still pushing right when MainGame
        // starts again; the character staying at -7 shows that pad 1 no longer steers it.
        Do("wait 3.1", "stick 1 LeftStickX 1", "wait 0.3");
        Assert.Equal("MainGame", Engine.scene);
        Assert.Equal(-7, Character.x);
        Do("stick 2 LeftStickX 1", "wait 0.3");
        Assert.True(Character.x > -6);
    }

    [Theory]
    [InlineData(29.5f, 0, 0, 1, false, 1, 0, 2, "RoundStart")] // player one kept more time
    [InlineData(10f, 0, 0, 1, false, 0, 1, 2, "RoundStart")] // player two kept more time
    [InlineData(0f, 2, 1, 1, true, 1, 0, 2, "RoundStart")] // equal times: more rituals taken
    [InlineData(0f, 1, 1, 3, true, 0, 0, 3, "RoundStart")] // full tie: nobody scores, the round is played again
    [InlineData(29.5f, 0, 0, 5, false, 1, 0, 5, "EndGame")] // the fifth decided round ends the match
    public void PlayerTwosTurnScoresTheRound(float oneTime, int oneItems, int twoItems, int round, bool timeOut,
        int oneScore, int twoScore, int nextRound, string scene)
    {
        PlayerPrefs.SetFloat("Player One Time", oneTime);
        PlayerPrefs.SetInt("Player One Itens Pegos", oneItems);
        PlayerPrefs.SetInt("Player Two Itens Pegos", twoItems);
        PlayerPrefs.SetInt("CurrentRound", round);
        StartRound(2);
        // Either the clock runs out, or the turn ends after one second, about 29 s left, through a
        // direct finishRound call.
        Do(timeOut ? "wait 30.1" : "wait 1");
        if (!timeOut) Find<GameController>().finishRound();
        // A scene change takes effect only at the end of a frame, so one more frame runs before
        // the scene is checked.
        Do("wait 0.02");
        Assert.Equal(scene, Engine.scene);
        Assert.Equal((oneScore, twoScore, nextRound), (PlayerPrefs.GetInt("Player One Score"),
            PlayerPrefs.GetInt("Player Two Score"), PlayerPrefs.GetInt("CurrentRound")));
        if (scene == "RoundStart") Assert.Equal(1, PlayerPrefs.GetInt("PlayerControllingCharacter"));
    }

    [Fact]
    public void CharacterMovesJumpsPausesAndShowsDefencePoses()
    {
        StartRound(1);
        Do("press 1 A", "wait 0.2");
        Assert.Contains("sound jumpSound", output.ToString());
        Assert.True(Character.y > -2.5);
        // 1.5 s lets the character land; 0.4 s at full stick is 20 frames and carries it 2 units,
        // from -7 to -5.
        Do("wait 1.5", "stick 1 LeftStickX 1", "wait 0.4", "stick 1 LeftStickX 0");
        Assert.Equal((-5f, -3.5f), (Character.x, Character.y), new Near());
        // Start is held for 4 frames, but GetButtonDown is true only in the first of them, so the
        // pause toggles once.
        Do("press 1 Start 0.08");
        Assert.Equal(0, Time.timeScale);
        var clock = Clock;
        // While timeScale is 0, deltaTime is 0, so game time stands still and the clock text stays
        // the same.
        Do("wait 2");
        Assert.Equal(clock, Clock);
        Do("press 1 Start 0.1");
        Assert.Equal(1, Time.timeScale);
        Do("press 1 B", "press 1 X", "press 1 Y");
        Assert.True(Flag("playerDefesaFogo") && Flag("playerDefesaGelo") && Flag("playerDefesaRaio"));
    }

    [Fact]
    public void CharacterJumpsOnlyFromTheGroundAndStaysOnScreen()
    {
        StartRound(1);
        Do("press 1 A", "wait 0.1");
        output.GetStringBuilder().Clear();
        Do("press 1 A", "wait 0.1");
        Assert.DoesNotContain("jumpSound", output.ToString());
        // -8.5 is the left edge of the 17-unit-wide screen laid out in Scenes; 2 s at full stick
        // reaches it.
        Do("stick 1 LeftStickX -1", "wait 2");
        Assert.Equal((-8.5f, -3.5f), (Character.x, Character.y), new Near());
    }

    [Fact]
    public void RitualsOfTheTargetColourAreTakenUntilNoneIsLeftAndTheRoundEnds()
    {
        StartRound(1);
        Assert.All(Rituals, r => Assert.InRange(r.tipoRitual, 1, 3));
        WalkOnto(Rituals.First(r => r.tipoRitual == Target));
        Assert.Equal(4, Rituals.Length);
        Assert.Equal(1, PlayerPrefs.GetInt("Player One Itens Pegos"));
        while (Engine.scene == "MainGame") WalkOnto(Rituals.First(r => r.tipoRitual == Target));
        Assert.Equal("RoundStart", Engine.scene);
        Assert.Equal(5, PlayerPrefs.GetInt("Player One Itens Pegos"));
        // Only about six frames of 0.02 s have run since the round began, so the kept time is just
        // under 30.
        Assert.InRange(PlayerPrefs.GetFloat("Player One Time"), 29, 30);
    }

    [Fact]
    public void ARitualOfAnotherColourCostsFiveSecondsAndStays()
    {
        StartRound(1);
        var other = Rituals.First();
        // Target % 3 + 1 maps 1 to 2, 2 to 3 and 3 to 1, always another valid colour.
        other.tipoRitual = Target % 3 + 1;
        WalkOnto(other);
        Do("wait 0.02");
        Assert.Equal("00:25", Clock);
        Assert.Equal(5, Rituals.Length);
    }

    [Fact]
    public void ACastOnTheCharacterPlaysItsSoundAndCoolsDownAndTheElementGoes()
    {
        StartRound(1);
        AimAtCharacter();
        Assert.Equal((-7f, -3.5f), (Named("alvo").transform.position.x, Named("alvo").transform.position.y), new Near(0.5f));
        Do("press 2 B");
        Assert.Contains("sound fireSound", output.ToString());
        Assert.NotNull(Named("fogo(Clone)"));
        Assert.Equal("alvoPequeno", Named("alvo").GetComponent<SpriteRenderer>().sprite.name);
        // An ice cast 2.5 s after the fire cast makes no clone; the fire clone goes a second
        // later, and the crosshair is big again 0.6 s after that.
        Do("wait 2.5", "press 2 X");
        Assert.NotNull(Named("fogo(Clone)"));
        Assert.Null(Named("gelo(Clone)"));
        Do("wait 1");
        Assert.Null(Named("fogo(Clone)"));
        Do("wait 0.6");
        Assert.Equal("alvoGrande", Named("alvo").GetComponent<SpriteRenderer>().sprite.name);
        Do("press 2 Start 0.08");
        Assert.Equal(0, Time.timeScale);
        Do("press 2 Start 0.1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ACastAwayFromTheCharacterOnlyStartsTheCoolDown()
    {
        StartRound(1);
        Do("press 2 A", "wait 1");
        Assert.Null(Named("planta(Clone)"));
        Assert.DoesNotContain("plantSound", output.ToString());
        Assert.Equal("alvoPequeno", Named("alvo").GetComponent<SpriteRenderer>().sprite.name);
        Do("stick 2 LeftStickX 1", "wait 2");
        // Two seconds at full stick leave the crosshair at 8.6; moving back for 0.1 s, 5 frames,
        // takes off 1 unit, the maxMoveSpeed of 10 set in Scenes times 0.1 s.
        Assert.Equal(8.6f, Named("alvo").transform.position.x);
        Do("stick 2 LeftStickX -1", "wait 0.1");
        Assert.Equal(7.6f, Named("alvo").transform.position.x, 0.01f);
    }

    [Fact]
    public void PressingTheHintedButtonInTimeShowsTheDefencePose()
    {
        StartRound(1);
        AimAtCharacter();
        Do("press 2 Y", "wait 0.5");
        Assert.Equal("botaoY", Named("dicaDefesaJogador").GetComponent<SpriteRenderer>().sprite.name);
        Do("press 1 Y");
        Assert.True(Flag("playerDefesaRaio"));
        Assert.Null(Named("dicaDefesaJogador"));
        Do("wait 3", "stick 1 LeftStickX 1", "wait 0.2");
        Assert.True(Character.x > -7);
        Assert.False(Flag("playerDanoRaio"));
        Do("event jogador EndDefesaRaio");
        Assert.False(Flag("playerDefesaRaio"));
    }

    [Fact]
    public void MissingTheDefenceHoldsTheCharacterWithTheDamagePoseThenFreesIt()
    {
        StartRound(1);
        AimAtCharacter();
        // Pad 1 pushes right from 3.5 s after the cast; at 5 s the character is still at -7 with
        // the damage flag set, and 3 s later it has moved.
        Do("press 2 X", "wait 3.5", "stick 1 LeftStickX 1", "wait 1.5");
        Assert.Null(Named("dicaDefesaJogador"));
        Assert.True(Flag("playerDanoGelo"));
        Assert.Equal(-7, Character.x);
        Do("wait 3");
        Assert.True(Character.x > -7);
        Do("event jogador EndDanoGelo");
        Assert.False(Flag("playerDanoGelo"));
        Do("stick 1 LeftStickX 0");
        Named("jogador").transform.position = new Vector3(-7, -3.5f, 0);
        Do("wait 0.02", "press 2 B", "wait 2.5");
        Assert.NotNull(Named("dicaDefesaJogador"));
        // This time pad 1 pushes left; the character stays put for 3 s and has moved 1 s later.
        Do("wait 1", "stick 1 LeftStickX -1", "wait 3");
        Assert.Equal(-7, Character.x);
        Do("wait 1");
        Assert.True(Character.x < -7);
    }

    [Fact]
    public void APlantOnlyHoldsTheCharacterOnTheGround()
    {
        StartRound(1);
        AimAtCharacter();
        // The plant is cast four frames after the jump press, with the character in the air: a
        // clone appears but no hint.
        Do("press 1 A", "wait 0.06", "press 2 A", "wait 0.02");
        Assert.NotNull(Named("planta(Clone)"));
        Assert.Null(Named("dicaDefesaJogador"));
        Do("event planta(Clone) Destruir", "wait 0.02");
        Assert.Null(Named("planta(Clone)"));
        Do("wait 4.2", "press 2 A", "wait 0.02");
        Assert.Equal("botaoA", Named("dicaDefesaJogador").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void LaserMovesForwardAndIsGoneAfterASecond()
    {
        Engine.Load("EndGame");
        var laser = new GameObject("laser");
        laser.AddComponent<MoveLaser>();
        Do("wait 0.5");
        // 25 frames carry the laser to about 7.5 along z, the stub's forward direction, about 0.3
        // a frame; precision 1 compares to one decimal place.
        Assert.Equal(7.5f, laser.transform.position.z, 1);
        Do("wait 0.6");
        Assert.Null(Named("laser"));
    }
}
