/*
 * Holds one step's data. The constructor makes the target path absolute under
 * UI_Root(Clone)/Camera, and WaitUITime defaults to 0.2.
 */
using UnityEngine;
using JALTEVIO.Framework;

public class LeadStepInfo
{
 public LeadStepInfo(string kTargetTransformPanrent, string kLeadString, Vector3 kContentPos, float waitUItime = 0.2f)
 {
  TargetTransformPanrent = "UI_Root(Clone)/Camera/" + kTargetTransformPanrent;
  LeadString = kLeadString;
  ContentPos = kContentPos;
  WaitUITime = waitUItime;
 }
 public string TargetTransformPanrent;
 public string LeadString;
 public Vector3 ContentPos;
 public float WaitUITime;
}
