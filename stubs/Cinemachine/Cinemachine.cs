// Stand-in for Cinemachine: a virtual camera component, switched on and off; nothing is rendered.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public int Priority = 10;
        public Transform Follow;
        public Transform LookAt;
    }
}
