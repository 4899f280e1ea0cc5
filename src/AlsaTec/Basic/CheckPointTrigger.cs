/*
 * Keeps this trigger collider on its CheckPoint every frame and passes the entry of any collider
 * carrying a MainLine to that CheckPoint's EnterTrigger.
 */
using UnityEngine;

namespace AlsaTec.Basic
{
    [RequireComponent(typeof(Collider))]
    public class CheckPointTrigger : MonoBehaviour
    {
        public CheckPoint TargetCheckPoint;

        void Update()
        {
            transform.position = TargetCheckPoint.transform.position;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<MainLine>())
            {
                TargetCheckPoint.EnterTrigger();
            }
        }
    }
}
