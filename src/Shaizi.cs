/*
 * Animates a die. StartXuanzhuan records the face to show and starts a coroutine that spins the
 * object at random while a speed value falls. The coroutine then eases the die to the rotation for
 * that face, waits one second, and passes the message it was given to the main menu's OnShaiziEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shaizi : MonoBehaviour
{
    public int target;
    // Use this for initialization
    void Start()
    {
      
    }

    public void StartXuanzhuan(int index,CSREQ_START_BIDAXIAO msg = null)
    {
        target = index;
        StartCoroutine(xuanzhuan(msg));
    }

    IEnumerator xuanzhuan(CSREQ_START_BIDAXIAO msg)
    {
        // speed falls by 0.05 per frame from 10 until it is no longer above 8, so the spin lasts
        // about 40 frames, with random per-frame turns of up to 180 degrees per second on each
        // axis, scaled by speed.
        float speed = 10f;
        while(speed > 8f)
        {
            Vector3 rotateV3 = new Vector3(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 180));
            transform.Rotate(rotateV3 * Time.deltaTime * speed);
            speed -= 0.05f;
            yield return null;
        }
        Vector3 targetv3 = Vector3.zero;
        // target is read only after the spin ends, so it alone decides the landing face; each face
        // gets a random yaw, and any value outside 1 to 6 leaves the zero rotation.
        switch (target)
        {
            case 1:
                targetv3 = new Vector3(-90, Random.Range(0, 180), 0);
                break;
            case 2:
                targetv3 = new Vector3(0, Random.Range(0, 180), 0);
                break;
            case 3:
                targetv3 = new Vector3(0, Random.Range(0, 180), 90);
                break;
            case 4:
                targetv3 = new Vector3(180, Random.Range(0, 180), 0);
                break;
            case 5:
                targetv3 = new Vector3(0, Random.Range(0, 180), -90);
                break;
            case 6:
                targetv3 = new Vector3(90, Random.Range(0, 180), 0);
                break;
        }
        Vector3 CurV3 = transform.rotation.eulerAngles;
        Quaternion targetRotation = Quaternion.Euler(targetv3);
        bool isRotate = true;
        while (isRotate)
        {
            // Slerp with factor deltaTime*5 covers a share of the remaining angle each frame, so
            // motion slows near the end; under 1 degree it snaps exactly to the face and the loop
            // ends.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, Time.deltaTime * 5f);
            if (Quaternion.Angle(targetRotation, transform.localRotation) < 1f)
            {
                transform.localRotation = targetRotation;
                isRotate = false;
            }
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1);
        // A null message skips the report, so a roll can run without a result callback.
        if (msg != null && UIMainMenu.HasInstance)
        {
            UIMainMenu.Instance.shuiguoji.OnShaiziEnd(msg);
        }    
    }

    public void ResetAnd()
    {
    }
}
