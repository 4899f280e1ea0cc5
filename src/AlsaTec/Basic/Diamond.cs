using UnityEngine;

namespace AlsaTec.Basic
{
    // Marks a diamond; CheckPoint finds the diamonds by it
    public class Diamond : MonoBehaviour
    {
    }
}
