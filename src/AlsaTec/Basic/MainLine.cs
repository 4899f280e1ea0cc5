/*
 * Holds the player's line state as plain public fields with no behaviour of its own, which the
 * checkpoint scripts read and write; MainObjects groups the facing, the percentage and the camera.
 */
using System;
using UnityEngine;

namespace AlsaTec.Basic
{
    // The player's line, with the fields the checkpoint scripts use
    public class MainLine : MonoBehaviour
    {
        public GameObject CheckPoint;
        public MainObjects mainObjects;
        public AudioSource start_audio;
        public int DiamondCount;
        public GameObject LineBody;
        public bool Over;
        public bool Is_Stop;
        public bool start;
    }

    [Serializable]
    public class MainObjects
    {
        public Vector3 Forward;
        public int Percentage;
        public GameObject MainCamera;
    }
}
