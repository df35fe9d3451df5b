/*
 * Exposes an Animator, an animation name and a 0–1 Percent slider in the Inspector.
 */
using UnityEngine;

namespace MELVILIX {
    public class EditorAnim : MonoBehaviour {
        public Animator Animator;
        public string AnimName;
        [Range(0, 1)]
        public float Percent;
    }
}
