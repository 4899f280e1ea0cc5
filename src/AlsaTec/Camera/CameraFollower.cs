using UnityEngine;
using DG.Tweening;

namespace AlsaTec.Camera
{
    // The camera rig's settings that CheckPoint sets on revival
    public class CameraFollower : MonoBehaviour
    {
        public bool Following;
        public float FollowSpeed;
        public float DistanceFromObject;
        public Vector3 AddPosition;
        public Vector3 Rotate;
        public Tweener DoPos;
        public Tweener DoRot;
        public Tweener DoDis;
        public Tweener DoSpe;
    }
}
