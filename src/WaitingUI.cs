/*
 * A UIComponent subclass that adds no members of its own.
 */
using UnityEngine;
using JALTEVIO.Framework;

public class WaitingUI : UIComponent<WaitingUI>
{

}
