/*
 * Pops the window open by scaling it from zero to full size over 0.2 seconds, adding a TweenScale
 * first if none is assigned.
 */
using UnityEngine;

public class PopUpWindow : MonoBehaviour
{
    public TweenScale ts;

	void Start()
    {
	
	}
	
	void Update()
    {
	
	}

    public void ShowUI()
    {
        if (ts == null)
        {
            ts = gameObject.AddComponent<TweenScale>();
        }

        ts.from = new Vector3(0f, 0f, 0f);
        ts.to = new Vector3(1f, 1f, 1f);
        ts.duration = 0.2f;
        ts.ResetToBeginning();
        ts.PlayForward();
    }
}
