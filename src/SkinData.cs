/*
 * Unity component holding four serialized GameObject references for one role's skin.
 */
using UnityEngine;

public class SkinData : MonoBehaviour
{
    public GameObject RoleSkin;
    public GameObject Jiaoyin;
    public GameObject chibang;
    public GameObject Chongwu;
}
