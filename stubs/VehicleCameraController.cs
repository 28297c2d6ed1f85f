// Stand-in for the vehicle camera (EVP.VehicleCameraController): no rendering here, so it only holds
// the transforms the camera would follow.
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target, targetFixedPosition, targetfrontPOS;
    }
}
