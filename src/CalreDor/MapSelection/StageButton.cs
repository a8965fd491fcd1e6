/*
 * Forwards a click on a stage marker to MapControl.SelectButton with this button's prefix and
 * one-based stage number, looking up MapControl once in Start.
 */
using UnityEngine;

namespace CalreDor.MapSelection
{
    public class StageButton : MonoBehaviour
    {
        public string prefix;
        public int stageNumber;
        private MapControl mapControl;

        void Start ()
        {
            mapControl = FindObjectOfType<MapControl> ();
        }
	
        void OnMouseDown ()
        {
            mapControl.SelectButton (prefix, stageNumber);
        }
    }
}
