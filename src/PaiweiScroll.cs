/*
 * Animates this object from its current scale and local position to the given ones over 0.2
 * seconds, restarting both tweens from the beginning on each call.
 */
using UnityEngine;

public class PaiweiScroll : MonoBehaviour
{
    public TweenScale TS;
    public TweenPosition TP;

    public void SetIndex(Vector3 NextPos, Vector3 NextScale)
    {
        TS.from = transform.localScale;
        TS.to = NextScale;
        TS.duration = 0.2f;
        TS.ResetToBeginning();
        TS.Play(true);

        TP.from = transform.localPosition;
        TP.to = NextPos;
        TP.duration = 0.2f;
        TP.ResetToBeginning();
        TP.Play(true);
    }
}
