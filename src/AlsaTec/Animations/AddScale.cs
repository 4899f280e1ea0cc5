using UnityEngine;

namespace AlsaTec.Animations
{
    public class AddScale : MonoBehaviour
    {
        Vector3 StartScale;

        void Start()
        {
            StartScale = transform.localScale;
        }

        // Called by CheckPoint.Revival: back to where it began
        public void OnRevial()
        {
            transform.localScale = StartScale;
        }
    }
}
