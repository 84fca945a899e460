namespace EVBEZA
{
    /// <summary>
    /// Result of one hit: final HP damage, crit and knockback flags, and which status effects the
    /// hit applies.
    /// </summary>
    public class DamageInfo
    { 
        /// <summary>
        /// 计算 后 最终的伤害值
        /// </summary>
           public int DamageHp;
        /// <summary>
        /// 是否会暴击
        /// </summary>
         public bool isCrit;
         public bool isHitBack;
        /// <summary>
        /// work flow: 最后伤害的技能附加效果
        /// </summary>
        public  bool isBurn;
        public  bool isIce;
        public bool isBlind;
         public bool isStun;
         public bool isConfuse;
        /// <summary>
        /// works flow : 计算 动画 的 吸血等动画地方
        /// </summary>
         public int DrawHp;

        /// <summary>
        /// All status effects start off; each is set only when a skill applies it.
        /// </summary>
        public DamageInfo()
        {
         isBurn = false;
         isIce = false;
         isBlind = false;
         isStun = false;
         isConfuse = false;
            
        }
    }
}
