/*
 * Displays one required item on the crafting screen. SetItem loads the item's sprite and count and
 * turns every part on, and UnsetItem turns them off. SetActive swaps the image between materials 0
 * and 1 and shows the yellow board only when the icon is active. The plus sign is optional, and
 * each use checks it for null first.
 */
using UnityEngine;
using CalreDor.Tutorial;

namespace CalreDor.SkillProcess
{
    public class ItemIcon : MonoBehaviour
    {
        public TextMesh countTextMesh;
        public MeshRenderer countRenderer;
        public SpriteRenderer itemImageRenderer;
        public MeshRenderer plusRenderer;
        public SpriteRenderer yellowBoardRenderer;
        public SpriteRenderer blackBoardRenderer;
        public Material[] materials;

        void Start ()
        {
            // Sorting order 5 puts the count text and plus sign in front of renderers with a lower
            // order in the same sorting layer.
            countRenderer.sortingOrder = 5;
            if (plusRenderer)
                plusRenderer.sortingOrder = 5;
        }

        public void SetItem (int number, int count)
        {
            itemImageRenderer.sprite = Resources.Load<Sprite> ("Sprites/Items/item_" + number.ToString ("D2"));
            // A count of 1 clears the text, so only counts above 1 are shown.
            if (count > 1) {
                countTextMesh.text = count.ToString ();
            } else {
                countTextMesh.text = "";
            }
            countRenderer.enabled = true;
            itemImageRenderer.enabled = true;
            yellowBoardRenderer.enabled = true;
            blackBoardRenderer.enabled = true;
            if (plusRenderer)
                plusRenderer.enabled = true;
        }

        public void UnsetItem ()
        {
            countRenderer.enabled = false;
            itemImageRenderer.enabled = false;
            yellowBoardRenderer.enabled = false;
            blackBoardRenderer.enabled = false;
            if (plusRenderer)
                plusRenderer.enabled = false;
        }

        public void SetActive (bool active)
        {
            // CraftButton passes true when the player holds enough of this item, and false
            // otherwise.
            if (active) {
                itemImageRenderer.material = materials [0];
                yellowBoardRenderer.enabled = true;
            } else {
                itemImageRenderer.material = materials [1];
                yellowBoardRenderer.enabled = false;
            }
        }
    }
}
