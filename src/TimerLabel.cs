/*
 * Once Begin is called, it counts elapsed time and writes it to the label every frame through
 * SecondsToHMS. Reset zeroes the count without stopping it.
 */
using UnityEngine;

public class TimerLabel : MonoBehaviour
{
    public UILabel LabelTime;
    private float curTime;
    bool isBegin;
    // Use this for initialization
	void Start ()
	{
        curTime = 0;
        LabelTime = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (isBegin == true)
	    {
	        curTime += Time.deltaTime;
            // The int cast truncates, so 59.9 seconds is shown as 59.
            LabelTime.text = StringUtility.SecondsToHMS ((int) curTime);
	        
	    }
	}

   public void Begin()
   {
       Reset();
       isBegin = true;
   }

    public void Reset()
    {
        curTime = 0;
    }
}
