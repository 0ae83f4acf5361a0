/*
 * Moves each object tagged "palm" that enters this trigger to a random x between the "begin" and
 * "end" markers, at height 0 and at its own z.
 */
using UnityEngine;

public class Palm : MonoBehaviour
{
    private GameObject begin;
    private GameObject end;
    // Start is called before the first frame update
    void Start()
    {
        begin= GameObject.FindGameObjectWithTag("begin");
        end =GameObject.FindGameObjectWithTag("end");
    }



    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "palm")
        {
            Debug.Log("aa");
            col.transform.position = new Vector3(Random.Range(begin.transform.position.x, end.transform.position.x), 0, col.transform.position.z); 
        }
    }
}
