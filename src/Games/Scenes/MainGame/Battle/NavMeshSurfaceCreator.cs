/*
 * Gathers the colliders that GetComponentsInChildren finds on this object and its children into a
 * new list and passes it to the callback right away; a null callback does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Games.Scenes.MainGame.Battle
{
    /// <summary>
    /// NavMeshの歩ける面を作る
    /// </summary>
    public class NavMeshSurfaceCreator : MonoBehaviour
    {
        /// <summary>
        /// 子の当たり判定を歩ける面として集めて通知
        /// </summary>
        public void CreateNavMeshSurface(Action<List<Collider>> onCreated)
        {
            onCreated?.Invoke(new List<Collider>(this.GetComponentsInChildren<Collider>()));
        }
    }
}
