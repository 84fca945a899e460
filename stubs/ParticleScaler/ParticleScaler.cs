// Stand-in for the ParticleScaler asset-store script that Jingyanqiu looks up on the exp orb; the game calls none
// of its members, so it holds none.
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
}
