/*
 * Runs the prize icon's appear and disappear sequence, driven by animation events. OnAppearBegin
 * spawns a light and removes the kama select button. OnAppearFinish either opens a skill-slot
 * window or enables tapping. When a window opens, it calls back OnWindowClose through its
 * messageReceiver and messageName fields, and that callback is what enables tapping. A tap then
 * destroys the light and this icon and spawns a disappear effect, while OnDisappearFinish loads
 * prevSceneName unless a TutorialManager is present.
 */
using UnityEngine;
using CalreDor.Tutorial;

namespace CalreDor.LuckySlot
{
    public class PrizeIcon : MonoBehaviour
    {
        public bool skillSlotOpened;
        public GameObject lightPrefab;
        public GameObject disappearPrefab;
        public GameObject windowPrefab;
        public string prevSceneName;
        /// <summary>
        /// Stays false until the appear animation ends, and until the window closes when one was
        /// opened, so earlier taps and key presses are ignored.
        /// </summary>
        private bool canTap;

        void Start ()
        {
            canTap = false;
        }

        void Update ()
        {
            if (canTap) {
                if (Input.GetMouseButtonDown (0) || Input.GetKeyDown ("space")) {
                    // Finds the light by the name "Light" given in OnAppearBegin, so both places
                    // must use the same name.
                    GameObject light = GameObject.Find ("Light");
                    Destroy (light);
        
                    GameObject disappearEffect = (GameObject)Instantiate (disappearPrefab, transform.position, Quaternion.identity);
                    disappearEffect.name = "PrizeIcon_Disappear";
        
                    Destroy (gameObject);
                }
            }
        }

        // The method called when this animation is started.
        void OnAppearBegin ()
        {
            GameObject light = (GameObject)Instantiate (lightPrefab);
            light.name = "Light";
            KamaSelectButton kamaSelectButton = FindObjectOfType<KamaSelectButton> ();
            Destroy (kamaSelectButton.gameObject);
        }

        void OnPlayClip ()
        {
            AudioControl audioControl = GetComponent<AudioControl> ();
            audioControl.PlayClip (0, true);
            StartCoroutine (audioControl.FadeOut (1.5f));
        }

        // The method called when the animation is complete.
        void OnAppearFinish ()
        {
            if (skillSlotOpened) {
                GameObject window = (GameObject)Instantiate (windowPrefab);
                window.transform.position = new Vector3 (0, -0.8f, 0);
                window.transform.localScale = new Vector3 (0.75f, 0.75f, 0.75f);
                window.GetComponent<OpenSkillSlotWindow> ().messageReceiver = gameObject;
                window.GetComponent<OpenSkillSlotWindow> ().messageName = "OnWindowClose";
            } else 
                canTap = true;
            // A running tutorial, if any, has its flag set once the prize has fully appeared.
            TutorialManager tutorialManager = FindObjectOfType<TutorialManager> ();
            if (tutorialManager != null)
                tutorialManager.SetFlag ();
        }

        void OnWindowClose ()
        {
            canTap = true;
        }

        // The method called when the animation is complete.
        void OnDisappearFinish ()
        {
            if (FindObjectOfType<TutorialManager> () != null)
                return;
            Application.LoadLevel (prevSceneName);
        }
    }
}
