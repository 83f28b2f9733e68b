// Stand-in for Cinemachine: a virtual camera component, switched on and off; nothing is rendered.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour { }
}
