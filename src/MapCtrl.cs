/*
 * Draws a minimap. It loads a texture, a scale and a centre for the current game state, and adds
 * one marker per other player listed by the data center. Each frame it turns world X/Z positions
 * into marker positions and rotations. Start must run first, because it fetches the hero and data
 * center that the other methods use. The transform-to-marker dictionary is shared by Update, the
 * arrival handler and the show/hide and remove methods.
 */
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;
using System.Collections.Generic;
public class MapCtrl : MonoBehaviour
{

    private Transform Player;
    public Transform mapTrans;
    // UI中地图与实际地图的比例 
    private float MapScaleRatio;
    public Transform SelfPoint;
    public GameObject OtherpointGo;
    public GameObject FriendpointGo;
    /// <summary>
    /// World point that lands on the map's origin; it is subtracted from each position before
    /// scaling.
    /// </summary>
    private Vector3 mapCenter;
    
    public UITexture mapText; //载入地图
    public UITexture ForgText;
    public GameObject ForgTexture;//供地图镜头画面使用

   

    /// <summary>
    /// Key is a player's transform, value its marker; Add throws if the same transform is added
    /// twice.
    /// </summary>
    private Dictionary<Transform, Transform> m_mapPlayerToMap = new Dictionary<Transform, Transform>();

    private DuowanjiaDataCenter m_datacenter;

    /// <summary>
    /// Chooses the Update path: when true, only the hero's marker moves.
    /// </summary>
    private bool IfInChiji;

    void Start()
    {
        m_datacenter = GameKernel.Get<IBattlesys>().GetPlayerCenter();
        Player = GameKernel.Get<IBattlesys>().GetHero().transform;

        int campId = GameKernel.Get<IBattlesys>().GetCampId();
        foreach (KeyValuePair<ulong, GameObject> kv in m_datacenter.m_mapPlayer)
        {
            // Skips the local role's own UID so the hero gets no second marker; the whole step is
            // skipped when OtherpointGo is unset.
            if (OtherpointGo != null && kv.Key != GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
            {
                bool IsFriend = (campId == kv.Value.GetComponent<PlayerCtrl>().campId);
                // The friend or other template is picked by comparing camp ids, then cloned beside
                // the template and reset so it starts at the map origin; SetActive lets an
                // inactive template still yield visible markers.
                GameObject Point = Instantiate(IsFriend ? FriendpointGo : OtherpointGo) as GameObject;
                Point.transform.SetParent(OtherpointGo.transform.parent);
                Point.transform.localPosition = Vector3.zero;
                Point.transform.localRotation = Quaternion.identity;
                Point.transform.localScale = Vector3.one;
                Point.gameObject.SetActive(true);
                m_mapPlayerToMap.Add(kv.Value.transform, Point.transform);
            }
        }

        // Subscribed after the initial loop, so only players reported later reach the handler.
        m_datacenter.On_PlayerInRoom += OnOtherplayerInRoom;

        Init();
    }

    public void Init()
    {
        // States not listed keep their defaults, where a ratio of 0 puts every marker at the
        // origin.
        EnmGameState eState = GameKernel.Get<IGameState>().GetCurGameState();

        switch (eState)
        {
            case EnmGameState.GS_BATTLE_SENLIN:
                {
                    IfInChiji = false;
                    Texture2D pObject = ResourceSystem.Instance.LoadObj("Texture/xiaoditu-senlin") as Texture2D;
                    mapText.mainTexture = pObject;
                    mapText.width = 693;
                    mapText.height = 700;
                    MapScaleRatio = 8.51f;
                    mapCenter = new Vector3(9.54f, 0, -27.53f);
                }
                break;
            case EnmGameState.GS_BATTLE_GONGCHANG:
                {
                    IfInChiji = false;

                    Texture2D pObject = ResourceSystem.Instance.LoadObj("Texture/xiaoditu-gongchang") as Texture2D;
                    mapText.mainTexture = pObject;
                    mapText.width = 938;
                    mapText.height = 918;

                    MapScaleRatio = 8.51f;
                    mapCenter = new Vector3(2.22f, 0, 15.32f);
                }
                break;
            case EnmGameState.GS_PRECHIJI:
            case EnmGameState.GS_CHIJI:
                {
                    IfInChiji = true;
                    Texture2D pObject = ResourceSystem.Instance.LoadObj("Texture/dataosha-xiaoditu") as Texture2D;
                    mapText.mainTexture = pObject;
                    mapText.width = 208;
                    mapText.height = 192;

                    // A ratio of 1 maps one world unit to one UI unit.
                    MapScaleRatio = 1.0f;
                    mapCenter = new Vector3(49.5f, 0, -38.5f);

                    if (GameObject.Find("MapCamera") != null)
                    {
                        ForgCamera fc = GameObject.Find("MapCamera").GetComponent<ForgCamera>();
                        fc.Init(ForgText);
                    }

                    // Enabled even when no MapCamera is found.
                    ForgText.gameObject.SetActive(true);
                }
                break;
        }
    }

    // Update is called once per frame
	void Update () {

        if (!IfInChiji)
        {
            SetFlagPosition(SelfPoint, Player, true);
            foreach (KeyValuePair<Transform, Transform> kv in m_mapPlayerToMap)
            {
                if (kv.Key != Player)
                {
                    SetFlagPosition(kv.Value, kv.Key, false);
                }
            }
        }
        else
        {
            SetFlagPositionInChiji(SelfPoint, Player);
        }
	}

    void SetFlagPosition(Transform flag, Transform player, bool isMyself)
    {
        // Negating the world yaw turns the marker with the player's heading on the flat map.
        flag.localRotation = Quaternion.Euler(0, 0, -player.rotation.eulerAngles.y);

        // Example in the first state: a hero at x 19.54, z -17.53 gives (10 × 8.51, 10 × 8.51) =
        // (85.1, 85.1).
        float x = (player.position.x - mapCenter.x) * MapScaleRatio;
        float y = (player.position.z - mapCenter.z) * MapScaleRatio;

        flag.localPosition = new Vector3(x, y, 0);

        if (isMyself)
        {
            // The map moves by the opposite offset, (-85.1, -85.1) in that example, so it scrolls
            // under the hero's marker.
            mapTrans.localPosition = new Vector3(-x, -y, 0);
        }
    }

    void SetFlagPositionInChiji(Transform flag, Transform player)
    {
        // Guards against destroyed or unset objects, since this runs every frame.
        if (flag == null || player == null)
        {
            return;
        }
        flag.localRotation = Quaternion.Euler(0, 0, -player.rotation.eulerAngles.y);

        float x = (player.position.x - mapCenter.x) * MapScaleRatio;
        float y = (player.position.z - mapCenter.z) * MapScaleRatio;

        flag.localPosition = new Vector3(x, y, 0);
    }

    void OnDestroy()
    {
        // Unsubscribing stops the data center from calling the handler after destruction; Clear
        // drops only the entries.
        m_mapPlayerToMap.Clear();
        if (m_datacenter != null)
            m_datacenter.On_PlayerInRoom -= OnOtherplayerInRoom;
    }

    public void OnOtherplayerInRoom(GameObject go)
    {
        EnmGameState eState = GameKernel.Get<IGameState>().GetCurGameState();
        // No other markers are added in these states, matching the hero-only update.
        if (eState == EnmGameState.GS_CHIJI || eState == EnmGameState.GS_PRECHIJI)
        {
            return;
        }
        if (OtherpointGo != null)
        {
            int campId = GameKernel.Get<IBattlesys>().GetCampId();
            bool IsFriend = (campId == go.GetComponent<PlayerCtrl>().campId);
            GameObject Point = Instantiate(IsFriend ? FriendpointGo : OtherpointGo) as GameObject;
            Point.transform.SetParent(OtherpointGo.transform.parent);
            Point.transform.localPosition = Vector3.zero;
            Point.transform.localRotation = Quaternion.identity;
            Point.transform.localScale = Vector3.one;
            Point.gameObject.SetActive(true);
            m_mapPlayerToMap.Add(go.transform, Point.transform);
        }
    }

    public void OnPointActiveChange(GameObject go, bool active)
    {
        Transform flag;
        // Unknown players are ignored; the entry stays, so the marker can be shown again.
        if (m_mapPlayerToMap.TryGetValue(go.transform, out flag))
        {
            flag.gameObject.SetActive(active);
        }
    }

    public void RemovePlayer(GameObject go)
    {
        Transform flag;
        if (m_mapPlayerToMap.TryGetValue(go.transform, out flag))
        {
            m_mapPlayerToMap.Remove(go.transform);
            // Unity treats a destroyed marker as null, so one that is already gone is skipped.
            if (flag != null)
            {
                Destroy(flag.gameObject);
            }
        }
    }
}
