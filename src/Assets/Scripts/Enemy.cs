/*
 * Places an enemy car at a random x between the "begin" and "end" markers in one of the lanes,
 * then moves it along x at a fixed speed. It shares state through public fields on the PlayerMove
 * found on the "Player" object. Setting SpawnCar asks for a replacement car, and point counts
 * scored cars. Once the player sets resetGame, this car reloads scene 0 two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Enemy : MonoBehaviour
{
    
    public int speed = 10;
    private Rigidbody rg;
    private GameObject begin;
    private GameObject end;
    public GameObject resetCar;
    private PlayerMove Pm;
    private GameObject Player;
    public GameObject bum;

    private float beginPos;
    private float endPos;
    private float Zpos;
    private int losuj;
    // Start is called before the first frame update

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        rg = gameObject.GetComponent<Rigidbody>();
        Pm = Player.GetComponent<PlayerMove>();

        begin = GameObject.FindGameObjectWithTag("begin");
        end =GameObject.FindGameObjectWithTag("end");

        // The int overload of Random.Range excludes 4, so losuj is 0 to 3. On 0 no branch runs and
        // Zpos keeps its default 0, which is the same lane as 2.
        losuj = Random.Range(0, 4);
        if(losuj == 1)
        {
        Zpos = -2.23f;
        }
        else if(losuj == 2)
        {
        Zpos = 0f;
        }
        else if(losuj == 3)
        {
        Zpos = 2.23f;               
        }
        endPos = end.transform.position.x;
        beginPos = begin.transform.position.x;
        transform.position = new Vector3(Random.Range(beginPos, endPos), transform.position.y, Zpos);
    }

    // Update is called once per frame
    void Update()
    {
        if (Pm.resetGame == true)
        {
            // Each run of the coroutine waits two seconds and then loads scene 0.
            StartCoroutine("resetScen");
        }

                // Only x advances, along the car's facing, so the car stays in the lane picked in
                // Start.
                rg.MovePosition(new Vector3(transform.position.x + transform.forward.x * Time.deltaTime * speed, transform.position.y, transform.position.z));
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Reset")
        {
            Destroy(this.gameObject);
            Pm.SpawnCar = true;
        }
        if(col.gameObject.tag == "center" || col.gameObject.tag == "center1")
        {
            if (this.gameObject.tag == "Enemy1")
            {
                Pm.point++;
                // Destroy takes effect at the end of the frame, so the explosion below can still
                // read this car's transform.
                Destroy(this.gameObject);
                Pm.SpawnCar = true;
                Instantiate(bum, this.gameObject.transform.position, this.gameObject.transform.rotation);
            }
        }
       
        
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            Destroy(this.gameObject);
            Pm.SpawnCar = true;
        }

    }

    IEnumerator resetScen()
    {
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene(0);
    }
}
