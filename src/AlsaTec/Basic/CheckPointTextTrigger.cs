/*
 * Fades the referenced TextMesh to Color over one second with an in-out sine ease whenever a
 * collider carrying a MainLine component enters this trigger.
 */
using DG.Tweening;
using UnityEngine;


namespace AlsaTec.Basic
{
    [RequireComponent(typeof(Collider))]
    public class CheckPointTextTrigger : MonoBehaviour
    {
        public GameObject text;
        public Color Color;

        void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<MainLine>())
            {
                DOTween.To(() => text.GetComponent<TextMesh>().color, a => text.GetComponent<TextMesh>().color = a, Color, 1).SetEase(Ease.InOutSine);
            }
        }
    }
}
