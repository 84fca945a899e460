/*
 * Has no members of its own; UIRankingResult and UIRoomResult check HasInstance and destroy it by
 * name.
 */
using UnityEngine;

public class UIZhezhao : UIComponent<UIZhezhao>
{

}
