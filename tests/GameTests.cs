using UnityEngine;
using Xunit;

public class GameTests
{
    static PlayerMove Load()
    {
        Engine.keys.Clear();
        Engine.quit = false;
        Engine.scenes[0] = Program.BuildScene;
        Engine.Load(0);
        return Police().GetComponent<PlayerMove>();
    }

    static GameObject Police()
    {
        return GameObject.FindGameObjectWithTag("Player");
    }

    static void Run(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            Engine.Step();
        }
    }

    [Fact]
    public void StartScreenBlinksAndStartRunsTheCameraIntoTheGame()
    {
        PlayerMove player = Load();
        Run(1.5f);
        Assert.False(player.redLamp.activeSelf);
        Assert.True(player.blueLamp.activeSelf);
        Run(1);
        Assert.True(player.redLamp.activeSelf);
        Assert.False(player.blueLamp.activeSelf);

        player.OnButtonClickedStart();
        Assert.False(player.startButton.activeSelf);
        Assert.False(player.endButton.activeSelf);
        Run(1);
        Assert.True(player.kamera.transform.position.y > 1);
        Assert.True(player.kamera.transform.rotation.x < Quaternion.Euler(80, 90, 0).x);
        Assert.False(player.fastt.activeSelf);
        Run(3);
        Assert.True(player.fastt.activeSelf);
        Assert.True(player.pointss.activeSelf);
        Assert.True(Police().transform.position.x > 0);
    }
}
