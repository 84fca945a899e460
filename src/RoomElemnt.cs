/*
 * Fills one room entry's labels from a RoomInfo and loads its icon through ResourceSystem.
 */
using UnityEngine;

public class RoomElemnt : MonoBehaviour {
	public UILabel roomNameLabel;
	public UILabel roomDescLabel;
	public UILabel roomDescAddLabel;
	public UILabel personNumLabel;
	public UILabel personNumLabel2;
	public UILabel PriceLabel;
	public UITexture roomIcon;
	public void Init(RoomInfo m_info)
	{
		roomDescLabel.text = m_info.m_room_desc;
		roomDescAddLabel.text = m_info.m_room_desc_add;
		// This label shows the room's m_numOfMatch.
		personNumLabel.text = m_info.m_numOfMatch.ToString();
		PriceLabel.text = m_info.m_room_price.ToString();
		ResourceSystem.Instance.LoadPic(m_info.m_room_icon,roomIcon,false);
	}
}
