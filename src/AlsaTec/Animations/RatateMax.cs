using UnityEngine;

namespace AlsaTec.Animations
{
    public class RatateMax : MonoBehaviour
    {
        Vector3 StartRotation;

        void Start()
        {
            StartRotation = transform.eulerAngles;
        }

        // Called by CheckPoint.Revival: back to where it began
        public void OnRevial()
        {
            transform.eulerAngles = StartRotation;
        }
    }
}
