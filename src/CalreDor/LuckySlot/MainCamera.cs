/*
 * Drives the camera Animator through its single "ZoomIn" boolean; Start clears it, and other
 * scripts call ZoomIn or ZoomOut to set or clear it.
 */
using UnityEngine;

namespace CalreDor.LuckySlot
{
    public class MainCamera : MonoBehaviour
    {
        private Animator anim;

        void Start ()
        {
            anim = GetComponent<Animator> ();
            anim.SetBool ("ZoomIn", false);
        }

        public void ZoomIn ()
        {
            anim.SetBool ("ZoomIn", true);
        }

        public void ZoomOut ()
        {
            anim.SetBool ("ZoomIn", false);
        }
    }
}
