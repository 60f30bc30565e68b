// Stand-in for the car controller's camera, which ColliderDetectionForMesh finds on
// "RCCMainCamera" and points at the vehicle. It only holds the car it follows.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
}
