/*
 * Drives the player's car. The start button begins a camera intro, and when the intro ends each
 * frame moves the car forward, steers it between lanes, spins its wheels, raises its speed and
 * spawns enemy cars. Move applies key input to the yaw held in rotate. Update and the collision
 * and trigger handlers ease that yaw back to 90 and set the left/right flags that block or allow
 * turning. Enemy reads and writes SpawnCar, point and resetGame to request cars, add score and
 * reload the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerMove : MonoBehaviour
{
    public GameObject map;
    public GameObject kamera;
    private float speed = 1f;
    private Rigidbody rg;
    private GameObject begin;
    private GameObject end;

    public GameObject oneCar;
    public GameObject twoCar;
    public GameObject threeCar;
    public GameObject FourCar;
    public GameObject FiveCar;
    public GameObject SixCar;

    private Enemy enem;
    private GameObject[] enemys;

    private GameObject wheels;
    private GameObject wheels1;
    private GameObject wheels2;
    private GameObject wheels3;

    public GameObject RedBackground;
    public GameObject bum;

    public Text fast;
    public Text points;
    public GameObject fastt;
    public GameObject pointss;

    public GameObject startButton;
    public GameObject endButton;

    private bool rotLeft;
    private bool rotRight;

    /// <summary>
    /// Yaw in degrees applied to the car. 90 is straight ahead, the A key lowers it and the D key
    /// raises it.
    /// </summary>
    private float rotate = 90f;

    private bool left = true;
    private bool right = true;

    private bool Dturn = false;
    private bool Aturn = true;

    public bool SpawnCar = false;
    /// <summary>
    /// Seconds since the last timed spawn. It is reset only when it reaches 6.
    /// </summary>
    private float odliczaj;
    private bool firstSpawn = true;
    public bool turn;
    private float turnKol;
    private float upKamera = 0.38f;
    private float rotKamera = 90f;
    private float speedToString;
    private float speedToShow;
    public int point = 0;
    private bool BeginGame = false;
    private bool StartGame = false;

    public bool resetGame = false;

    public GameObject redLamp;
    public GameObject blueLamp;

    private bool leftYes = false;
    private bool rightYes = false;
    /// <summary>
    /// Seconds spent in Move, capped just above 3. Steering needs at least 2, so the car cannot
    /// change lane in its first two seconds.
    /// </summary>
    private float turnTime = 0f;


    // Start is called before the first frame update
    void Start()
    {
        rg = GetComponent<Rigidbody>();
        begin = GameObject.FindGameObjectWithTag("begin");
        end = GameObject.FindGameObjectWithTag("end");
        enemys = GameObject.FindGameObjectsWithTag("Enemy");

        wheels = GameObject.FindGameObjectWithTag("kolo");
        wheels1 = GameObject.FindGameObjectWithTag("kolo1");
        wheels2 = GameObject.FindGameObjectWithTag("kolo2");
        wheels3 = GameObject.FindGameObjectWithTag("kolo3");

        StartCoroutine("Light");
    }

    // Update is called once per frame
    void Update()
    {
        // StartGame runs the camera intro. CameraMove itself sets BeginGame when the intro ends,
        // which enables the gameplay calls below.
        if (StartGame == true)
        {
            CameraMove();
        }
        
        if (BeginGame == true)
        {
            Move();

            RespawnCar();
            WheelsTurn();
            Timer();
        }
        // Truncated to a whole number, so 37.9 is shown as 37.
        speedToShow = (int)speedToString;

        fast.text = "Speed: " + speedToShow.ToString() + " km/h";
        points.text = "Points: " + point.ToString();

        // The camera tracks the car 3 units behind on x, while CameraMove handles its y and z.
        kamera.transform.position = new Vector3(gameObject.transform.position.x - 3f, kamera.transform.position.y, kamera.transform.position.z);
        // rotLeft and rotRight ease the yaw back to 90 by 1.5 degrees a frame, then clear
        // themselves and turn once the yaw passes 90.
        if (rotLeft == true)
        {
            turn = true;
            if (rotate <= 90f)
            {
                gameObject.transform.localRotation = Quaternion.Euler(transform.rotation.x, rotate, transform.rotation.z);
                rotate += 1.5f;
            }
            else
            {
                rotLeft = false;
                turn = false;
            }
        }

        if (rotRight == true)
        {
            turn = true;
            if (rotate >= 90f)
            {
                gameObject.transform.localRotation = Quaternion.Euler(transform.rotation.x, rotate, transform.rotation.z);
                rotate -= 1.5f;
            }
            else
            {
                rotRight = false;
                turn = false;
            }
        }
    }

    /// <summary>
    /// Moves the car forward along its facing, then handles A/D steering. Both key blocks run every
    /// frame, and their else branches pull rotate back toward 90 when that key is not steering.
    /// </summary>
    void Move()
    {
        if(turnTime<=3f)
        {
            turnTime += Time.deltaTime;
        }
        rg.MovePosition(new Vector3(transform.position.x + transform.forward.x * Time.deltaTime * speed, transform.position.y, transform.position.z));

        // Aturn is true at the start of a frame only if D did not steer in the frame before. So
        // just one direction steers per frame, and a key already steering keeps priority when both
        // are held.
        if ((Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) && left == true && Aturn == true && leftYes == true && turnTime>=2f)
        {
            // The target shifts toward +z at 15 units a second, moving forward at 3 below the
            // current speed.
            rg.MovePosition(new Vector3(transform.position.x+transform.forward.x*Time.deltaTime*(speed-3f), transform.position.y ,transform.position.z+15f*Time.deltaTime));
            // The yaw falls 3 degrees a frame and stops once it is below 30; for example, 90
            // reaches 27 after 21 frames.
            if(rotate>=30f)
            {
            gameObject.transform.localRotation = Quaternion.Euler(transform.rotation.x, rotate, transform.rotation.z);
            rotate -= 3f;
            }
            rotRight = true;
        }
        else
        {
            if(rotate <= 90f)
            {
                gameObject.transform.localRotation = Quaternion.Euler(transform.rotation.x, rotate, transform.rotation.z);
                rotate += 1.5f;
            }
            else
            {
            rotLeft = false;
            }

            Dturn = true;
            Aturn = false;
        }

        if ((Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) && right == true && Dturn == true && rightYes == true && turnTime>=2f)
        {
           rg.MovePosition(new Vector3(transform.position.x+transform.forward.x*Time.deltaTime*(speed-3f), transform.position.y ,transform.position.z-15f*Time.deltaTime));
            // This mirrors the A case: the yaw rises by 3 a frame, and from 90 it reaches 153
            // after 21 frames.
            if(rotate <= 150f)
            {
                gameObject.transform.localRotation = Quaternion.Euler(transform.rotation.x, rotate, transform.rotation.z);
                rotate += 3f;
            }
            rotLeft = true;
        }
        else
        {
            if(rotate >= 90f)
            {
            gameObject.transform.localRotation = Quaternion.Euler(transform.rotation.x, rotate, transform.rotation.z);
            rotate -= 1.5f;
            }
            else{
            rotRight = false;
            }
            // Ending with Aturn true lets A steer next frame when D is not held.
            Dturn = false;
            Aturn = true;
        }
    }

    /// <summary>
    /// Speed climbs 4 a second up to 18, about 4.25 s from the starting 1, then a third of a unit a
    /// second until it passes 50. The displayed speed climbs 4 a second to 80, which takes 20 s,
    /// then 1 a second while the physics speed is under 50.
    /// </summary>
    void Timer()
    {
        if (speed < 18f)
        {
            speed += Time.deltaTime * 4f;
        }
        else if (speed <= 50f)
        {
            speed += Time.deltaTime/3;
        }

        if (speedToString < 80f)
        {
            speedToString += Time.deltaTime * 4f;
        }
        else if (speed < 50f)
        {
            speedToString += Time.deltaTime;
        }
    }

    /// <summary>
    /// The camera height follows upKamera, which rises 1 unit a second from 0.38 while the camera
    /// is at or below 3.41, and its z locks to the car's z.
    /// </summary>
    void CameraMove()
    {
        if (kamera.transform.position.y <= 3.41f)
        {
            kamera.transform.position = new Vector3(kamera.transform.position.x, upKamera, transform.position.z);
            upKamera += 1f * Time.deltaTime;

        }

        // The pitch drops 0.25 degrees per frame, not per second. From 90 it reaches 34.75 after
        // 221 frames, and the next call starts the game, shows the speed and points displays and
        // allows steering.
        if (rotKamera >= 35f)
        {
            kamera.transform.localRotation = Quaternion.Euler(rotKamera, 90f, 0f);
            rotKamera -= 0.25f;
        }
        else
        {
            BeginGame = true;
            fastt.SetActive(true);
            pointss.SetActive(true);
            rightYes = true;
            leftYes = true;
        }
    }

    void WheelsTurn()
    {
        // Spins every wheel 60 degrees a frame about x, whatever the speed.
        wheels.transform.Rotate(-60, 0, 0);
        wheels1.transform.Rotate(-60, 0, 0);
        wheels2.transform.Rotate(-60, 0, 0);
        wheels3.transform.Rotate(-60, 0, 0);
    }

    void RespawnCar()
    {
        // A car spawns when Enemy has set SpawnCar or when 6 seconds have passed since the last
        // timed spawn.
        odliczaj += Time.deltaTime;
        if (SpawnCar == true || odliczaj >= 6f)
        {
            // The int overload excludes 7, so j is 1 to 6, with one prefab for each value.
            int j = Random.Range(1, 7);
            if (j == 1)
            {
                Instantiate(oneCar);
            }
            else if (j == 2)
            {
                Instantiate(twoCar);
            }
            else if (j == 3)
            {
                Instantiate(threeCar);
            }
            else if (j == 4)
            {
                Instantiate(FourCar);
            }
            else if (j == 5)
            {
                Instantiate(FiveCar);
            }
            else if (j == 6)
            {
                Instantiate(SixCar);
            }
            // Clearing the flag here means several requests made before this call produce one car.
            SpawnCar = false;

            if (odliczaj >= 6f)
            {
                odliczaj = 0;
            }

        }

        // The first call also places one of each of the six cars.
        if (firstSpawn == true)
        {
            Instantiate(oneCar);
            Instantiate(twoCar);
            Instantiate(threeCar);
            Instantiate(FourCar);
            Instantiate(FiveCar);
            Instantiate(SixCar);
            firstSpawn = false;
        }
    }

    public void OnButtonEndClicked()
    {
        Application.Quit();
    }

    /// <summary>
    /// Hides both buttons and starts the camera intro. Gameplay begins only when CameraMove
    /// finishes.
    /// </summary>
    public void OnButtonClickedStart()
    {
        StartGame = true;
        startButton.SetActive(false);
        endButton.SetActive(false);
    }

    void OnCollisionEnter(Collision col)
    {
        // Hitting the left barrier blocks A steering until a center trigger clears it. rotLeft
        // makes Update ease the yaw back toward 90.
        if (col.gameObject.tag == "left")
        {
            left = false;
            right = true;
            rotLeft = true;
            Aturn = false;
        }
        if (col.gameObject.tag == "right")
        {
            right = false;
            left = true;
            rotRight = true;
            Dturn = false;
        }

        if (col.gameObject.tag == "Enemy")
        {

            // Each Enemy sees this flag in its Update and reloads scene 0 two seconds later.
            resetGame = true;
            RedBackground.SetActive(true);
            // Destroy is deferred to the end of the frame, so the explosion and the yaw step below
            // still use this object.
            Destroy(this.gameObject);
            Instantiate(bum, this.gameObject.transform.position, this.gameObject.transform.rotation);
                        
            if (rotRight == true)
            {
                    if (rotate >= 90f)
                    {
                        gameObject.transform.localRotation = Quaternion.Euler(transform.rotation.x, rotate, transform.rotation.z);
                        rotate -= 1.5f;
                    }
                    else
                    {
                        rotRight = false;
                        turn = false;
                    }
            }
            if (rotLeft == true)
                {
                    turn = true;
                    if (rotate <= 90f)
                    {
                        gameObject.transform.localRotation = Quaternion.Euler(transform.rotation.x, rotate, transform.rotation.z);
                        rotate += 1.5f;
                    }
                    else
                    {
                        rotLeft = false;
                        turn = false;
                    }
                }


        }

        // Touching an Enemy1 car does not end the game, and only one easing step of the yaw is
        // applied.
        if (col.gameObject.tag == "Enemy1")
        {
            if (rotRight == true)
            {
                if (rotate >= 90f)
                {
                    gameObject.transform.localRotation = Quaternion.Euler(transform.rotation.x, rotate, transform.rotation.z);
                    rotate -= 1.5f;
                }
                else
                {
                    rotRight = false;
                    turn = false;
                }
            }
            if (rotLeft == true)
            {
                turn = true;
                if (rotate <= 90f)
                {
                    gameObject.transform.localRotation = Quaternion.Euler(transform.rotation.x, rotate, transform.rotation.z);
                    rotate += 1.5f;
                }
                else
                {
                    rotLeft = false;
                    turn = false;
                }
            }

        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Center triggers re-enable both directions and start easing the yaw back to 90.
        if (col.gameObject.tag == "center")
        {
            right = true;
            left = true;
            rotRight = true;
        }
        if (col.gameObject.tag == "center1")
        {
            left = true;
            right = true;
            rotLeft = true;
        }
        if (col.gameObject.tag == "Push")
        {
            // The map moves ahead on x by speed plus 32, for example 50 units at a speed of 18.
            map.transform.position = new Vector3(map.transform.position.x+speed+32f, map.transform.position.y, map.transform.position.z);
        }




    }

    /// <summary>
    /// Alternates the red and blue lamps every second for as long as this object exists.
    /// </summary>
    IEnumerator Light()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            redLamp.SetActive(false);
            blueLamp.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            redLamp.SetActive(true);
            blueLamp.SetActive(false);
        }
    }


    }
