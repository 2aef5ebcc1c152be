/*
 * Walks this object through a looping list of waypoint objects, but only on frames where OnEndPos
 * is true. On such a frame it faces the current waypoint and moves forward at 3 units per second.
 * It moves on to the next index, wrapping to 0 after the last, once it is within Stop of the
 * current one. OnEndPos is cleared at the end of that frame, so movement goes on only while it is
 * set true again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class WayPoints : MonoBehaviour
{
	//waypoint path
    public GameObject[] wayPoints;
    private Transform thisTransform;
   	/// <summary>
   	/// Distance at which the current waypoint counts as reached.
   	/// </summary>
   	public float Stop;

   	private int wayPointIndex;
    /// <summary>
    /// Passed as Slerp's t, which Unity clamps to 0..1.
    /// </summary>
    public float rotationSpeed;

    public bool OnStartPos;
    public bool OnEndPos;


    public Shoot shot;
   


   

   




    // Use this for initialization
    void Start()
    {
        thisTransform = transform;

    	StartCoroutine(animationController());
    
	}
// Update is called once per frame
	void Update()
    {

       
        if(OnEndPos)
        {
		 float distance = Vector3.Distance(thisTransform.position,wayPoints[wayPointIndex].transform.position);


         if(distance < Stop)
         { 
        	 // With four waypoints, index 3 wraps to 0.
        	 if(wayPointIndex < wayPoints.Length - 1)
        	 {
        	 	wayPointIndex++;
        	 }
        
        	 else
        	 {
        		wayPointIndex = 0;
        	 }
        
         	 thisTransform.LookAt(wayPoints[wayPointIndex].transform.position);
         	 thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation,Quaternion.LookRotation(wayPoints[wayPointIndex].transform.position - thisTransform.position),rotationSpeed);

          	 // At 60 fps this moves about 0.05 units per frame.
          	 thisTransform.position += thisTransform.forward * 3.0f * Time.deltaTime;
         }

         else
         {
            thisTransform.LookAt(wayPoints[wayPointIndex].transform.position);
            thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation,Quaternion.LookRotation(wayPoints[wayPointIndex].transform.position - thisTransform.position),rotationSpeed);

            thisTransform.position += thisTransform.forward * 3.0f * Time.deltaTime;
         }
        OnEndPos = false;
       }

      

	}//update end




	IEnumerator animationController()
	{
		// A zero-second wait still defers OnStartPos until a later frame.
		yield return new WaitForSeconds(0f);
		OnStartPos = true;
     
	}

}
