/*
 * A component that tags a UI object with a layer category, defaulting to MulityLayer; nothing here
 * reads the value.
 */
using UnityEngine;

[AddComponentMenu("EVBEZA/UI/UILayer")]
public class MBUILayer : MonoBehaviour
{
    public enum Layer
    {
        MulityLayer = 0,
        MainBarLayer,
        SingleLayer,
        MsgBoxLayer,
        GuideLayer
    }

    protected Layer uiLayer = Layer.MulityLayer;


    public Layer layer
    {
        get { return uiLayer; }

        set
        {
            // The value is only written when it differs from the current one.
            if (uiLayer != value)
            {
                uiLayer = value;
            }
        }
    }
    
	// Use this for initialization
	void Start ()
    {
	
	}

	// Update is called once per frame
	void Update ()
    {
	
	}
}
