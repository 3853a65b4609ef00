/*
 * Destroys its GameObject once a countdown set by TimeRemaining runs out; a time of zero or less
 * turns the countdown off.
 */
using UnityEngine;

public class TimeToLive : MonoBehaviour {

    public bool hasTimeToLive;
    private float timeToLive;

    // Use this for initialization
    void Start()
    {

    }

    public void TimeRemaining(float time)
    {
        if (time > 0)
        {
            hasTimeToLive = true;
            timeToLive = time;
        }
        else
        {
            hasTimeToLive = false;
            timeToLive = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hasTimeToLive)
        {
            // Destruction happens on the frame after the count drops below zero.
            if (timeToLive < 0)
            {
                Destroy(this.gameObject);
            }
            else { 
                timeToLive -= Time.deltaTime;
            }
        }
    }
}
