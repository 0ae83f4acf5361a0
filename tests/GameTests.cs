using System.Collections.Generic;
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

    static PlayerMove Play()
    {
        PlayerMove player = Load();
        player.OnButtonClickedStart();
        // Stops as soon as the speed label is shown, or after 600 frames (ten seconds) if it never
        // is.
        for (int i = 0; i < 600 && !player.fastt.activeSelf; i++)
        {
            Engine.Step();
        }
        return player;
    }

    static GameObject Police()
    {
        return GameObject.FindGameObjectWithTag("Player");
    }

    static List<GameObject> Cars()
    {
        List<GameObject> cars = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));
        cars.AddRange(GameObject.FindGameObjectsWithTag("Enemy1"));
        return cars;
    }

    // An inactive car takes no part in the game, so the test's own cars meet nothing by chance.
    static void Clear()
    {
        foreach (GameObject car in Cars())
        {
            car.SetActive(false);
        }
    }

    // The car's Start puts it in a random lane; the test then puts it where it wants it.
    static GameObject Place(GameObject prefab, Vector3 position)
    {
        GameObject car = Object.Instantiate(prefab);
        Engine.Step();
        car.transform.position = position;
        return car;
    }

    static void Run(float seconds)
    {
        // Runs the smallest whole number of frames not below seconds times 60, so 1.5 gives 90.
        for (int i = 0; i < seconds * 60; i++)
        {
            Engine.Step();
        }
    }

    static float Hold(KeyCode key, float seconds)
    {
        // Clears first so only this key is held. The returned z is the police car's position
        // across the road, between the walls at 3.6 and -3.6.
        Engine.keys.Clear();
        Engine.keys.Add(key);
        Run(seconds);
        return Police().transform.position.z;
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
        // The camera was built at Euler(90, 90, 0), whose x component is 0.5. With the yaw still
        // 90, an x below about 0.45 (the x of Euler(80, 90, 0)) means a pitch under 80 degrees.
        Assert.True(player.kamera.transform.rotation.x < Quaternion.Euler(80, 90, 0).x);
        Assert.False(player.fastt.activeSelf);
        Run(3);
        Assert.True(player.fastt.activeSelf);
        Assert.True(player.pointss.activeSelf);
        Assert.True(Police().transform.position.x > 0);
    }

    [Fact]
    public void EndButtonQuits()
    {
        Load().OnButtonEndClicked();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void DrivingSpeedsUpWithTheCameraBehindAndTheWheelsTurning()
    {
        PlayerMove player = Play();
        Transform wheel = GameObject.FindGameObjectWithTag("kolo").transform;
        Quaternion turned = wheel.rotation;
        Engine.Step();
        Assert.NotEqual(turned, wheel.rotation);
        float x = Police().transform.position.x;
        Run(1);
        float first = Police().transform.position.x - x;
        int shown = int.Parse(player.fast.text.Split(' ')[1]);
        Run(1);
        Assert.True(Police().transform.position.x - x > 2 * first);
        Assert.True(int.Parse(player.fast.text.Split(' ')[1]) > shown);
        Assert.EndsWith(" km/h", player.fast.text);
        Assert.Equal(Police().transform.position.x - 3, player.kamera.transform.position.x);
    }

    [Fact]
    public void SteeringWorksAfterTwoSecondsAndStopsAtTheLeftEdgeUntilADivider()
    {
        Play();
        // There is no steering for the first second after Play, then a move to positive z within
        // the next 1.1 s, after which z holds still at the edge.
        Assert.Equal(0, Hold(KeyCode.A, 1));
        Assert.True(Hold(KeyCode.A, 1.1f) > 0);
        float z = Hold(KeyCode.A, 1);
        Assert.Equal(z, Hold(KeyCode.A, 0.2f));

        // RightArrow takes z below 1, LeftArrow raises it and D lowers it, so A and LeftArrow
        // steer toward positive z.
        z = Hold(KeyCode.RightArrow, 0.2f);
        Assert.True(z < 1);
        float left = Hold(KeyCode.LeftArrow, 0.1f);
        Assert.True(left > z);
        Assert.True(Hold(KeyCode.D, 0.1f) < left);
    }

    [Fact]
    public void TrafficStartsWithSixCarsInLanesAheadAndAnotherEverySixSeconds()
    {
        PlayerMove player = Play();
        List<GameObject> cars = Cars();
        Assert.Equal(6, cars.Count);
        Engine.Step();
        foreach (GameObject car in cars)
        {
            Assert.Contains(car.transform.position.z, new[] { -2.23f, 0f, 2.23f });
            Assert.InRange(car.transform.position.x, 40, 90);
        }

        Clear();
        GameObject driving = Place(player.oneCar, new Vector3(200, 0, 0));
        // The placed car must pass x 250 within 5.7 s, and a second car must appear between 5.7
        // and 6 s after the placing.
        Run(5.7f);
        Assert.True(driving.transform.position.x > 250);
        Assert.Single(Cars());
        Run(0.3f);
        Assert.Equal(2, Cars().Count);
    }

    [Fact]
    public void CarsReachingResetOrMeetingEachOtherAreRemoved()
    {
        PlayerMove player = Play();
        Clear();
        // x -100 lies within the Reset box, which is built 1000 long at -520 under map; one frame
        // later this car is gone and exactly one other car is active.
        GameObject car = Place(player.oneCar, new Vector3(-100, 0, 0));
        Engine.Step();
        Assert.DoesNotContain(car, Cars());
        Assert.Single(Cars());

        Clear();
        GameObject one = Place(player.twoCar, new Vector3(200, 0, 0));
        GameObject other = Place(player.threeCar, one.transform.position);
        Engine.Step();
        Assert.DoesNotContain(one, Cars());
        Assert.DoesNotContain(other, Cars());
    }

    [Fact]
    public void CrashEndsTheRunAndReloadsTheScene()
    {
        PlayerMove player = Play();
        Clear();
        // One frame after a car lands on the police car, the red background and one explosion are
        // shown and the police car is gone. After 2.1 s a reloaded scene with a new PlayerMove
        // shows the start button.
        Place(player.oneCar, Police().transform.position);
        Engine.Step();
        Assert.True(player.RedBackground.activeSelf);
        Assert.Single(GameObject.FindGameObjectsWithTag("bum"));
        Assert.Null(Police());
        Run(2.1f);
        Assert.True(Police().GetComponent<PlayerMove>().startButton.activeSelf);
    }

    [Fact]
    public void ShovingAnEnemy1CarOntoADividerScores()
    {
        PlayerMove player = Play();
        Clear();
        // The Enemy1 car starts half a unit across from the police car, which is then put at z 2.
        // Holding D drives the police car toward negative z into the car, and each physics step
        // shoves the car by the same move.
        Run(2);
        GameObject car = Place(player.FiveCar, Police().transform.position + new Vector3(0, 0, 0.5f));
        Police().transform.position = new Vector3(Police().transform.position.x, 0, 2);
        Hold(KeyCode.D, 0.5f);
        Assert.DoesNotContain(car, Cars());
        Assert.Equal("Points: 1", player.points.text);
        Assert.Single(GameObject.FindGameObjectsWithTag("bum"));
        Assert.NotNull(Police());
    }

    [Fact]
    public void ReachingPushMovesTheRoadAheadBySpeedPlus32()
    {
        PlayerMove player = Play();
        Clear();
        // At x 59 the 2-long police box overlaps the 1-long Push box at 60. The frame's move times
        // 60 gives the speed, e.g. 0.25 units gives 15, so map must end between 47 and 47.1.
        Police().transform.position = new Vector3(59, 0, 0);
        Engine.Step();
        float speed = (Police().transform.position.x - 59) * 60;
        Assert.InRange(player.map.transform.position.x - 32 - speed, 0, 0.1f);
        Assert.Equal(player.map.transform.position.x + 40, GameObject.FindGameObjectWithTag("begin").transform.position.x);
    }

    [Fact]
    public void PalmReachedByTheResetZoneMovesAhead()
    {
        Load();
        GameObject palm = GameObject.FindGameObjectWithTag("palm");
        // In a fresh scene map sits at 0, so x -100 is inside Reset (-1020 to -20); one frame
        // moves the palm to between 40 and 90.
        palm.transform.position = new Vector3(-100, 0, 6);
        Engine.Step();
        Assert.InRange(palm.transform.position.x, 40, 90);
    }
}
