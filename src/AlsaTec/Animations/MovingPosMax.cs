using UnityEngine;

namespace AlsaTec.Animations
{
    public class MovingPosMax : MonoBehaviour
    {
        Vector3 StartPosition;

        void Start()
        {
            StartPosition = transform.position;
        }

        // Called by CheckPoint.Revival: back to where it began
        public void OnRevial()
        {
            transform.position = StartPosition;
        }
    }
}
