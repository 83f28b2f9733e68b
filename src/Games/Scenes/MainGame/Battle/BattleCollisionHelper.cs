/*
 * Tests whether a collider on one physics layer lies within a fixed one-unit sphere around a
 * transform, and hands back the object it found.
 */
using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// バトルの当たり判定
    /// </summary>
    public static class BattleCollisionHelper
    {
        /// <summary>判定の半径</summary>
        private const float HIT_RADIUS = 1f;

        /// <summary>
        /// A one-slot buffer reused by every call, so the query allocates nothing and reports at
        /// most one hit.
        /// </summary>
        private static readonly Collider[] s_Colliders = new Collider[1];

        /// <summary>
        /// 指定位置でレイヤーのオブジェクトに当たっているか
        /// </summary>
        public static bool CheckHitGameObject(Transform point, int layerIndex, out GameObject hitObject)
        {
            // The shift turns a layer index into a mask, e.g. layer 8 gives 256.
            var count = Physics.OverlapSphereNonAlloc(point.position, HIT_RADIUS, s_Colliders, 1 << layerIndex);
            hitObject = count > 0 ? s_Colliders[0].gameObject : null;
            return count > 0;
        }
    }
}
