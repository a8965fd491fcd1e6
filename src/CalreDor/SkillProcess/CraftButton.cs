/*
 * Shows one craftable skill with its required items and lets the player craft it. Start loads the
 * skill's sprites and checks the skill collection bit flags: an owned skill hides the button, and
 * any other lays out the item icons and calls SetCraftButton. SetCraftButton greys out icons for
 * items the player lacks and enables the button only when every requirement is met. A click spends
 * the items, adds the skill and hides the button, then re-runs SetCraftButton on every
 * CraftButton, because spending shared items can change which other skills can still be crafted.
 */
using UnityEngine;
using CalreDor.Common;
using CalreDor.Tutorial;

namespace CalreDor.SkillProcess
{
	/// <summary>
	/// Holds one ingredient: a one-based item number, the quantity needed and the icon that
	/// displays it.
	/// </summary>
	[System.Serializable]
	public class RequiredItem
	{
		public int number;
		public int count;
		public ItemIcon icon;
	}

    public class CraftButton : MonoBehaviour
    {
        public bool crafted;
        public Skill.Type skill;
        public RequiredItem[] requiredItems;
        public Material[] materials;			// 0: active / 1: inactive
        public SpriteRenderer skillNameRenderer;
        public SpriteRenderer skillIconRenderer;
        public Transform skillIconTransfrom;
        public GameObject effectPrefab;

        private DataCarrier dataCarrier;

        void Start ()
        {
            dataCarrier = FindObjectOfType<DataCarrier> ();
            if (skill == Skill.Type.None)
                return;
            // 各 SpriteRenderer をセットしとく
            skillNameRenderer.sprite = Resources.Load<Sprite> ("Sprites/Skills/skill-name_" + ((int)skill).ToString ("D2"));
            skillIconRenderer.sprite = Resources.Load<Sprite> ("Sprites/Skills/skill_" + ((int)skill).ToString ("D2"));
            int skillCollectionFlag = dataCarrier.GetSkillCollectionFlag ();
            // Bit n of the collection flag marks skill type n as owned, so for skill 3 the test
            // masks 0x8.
            if ((skillCollectionFlag & (0x1 << (int)skill)) == 0) {
                skillIconRenderer.material = materials [1];
                foreach (RequiredItem requiredItem in requiredItems)
                    requiredItem.icon.SetItem (requiredItem.number, requiredItem.count);
                crafted = false;
                renderer.enabled = true;

                SetCraftButton ();
            } else {
                crafted = true;
                renderer.enabled = false;
                collider.enabled = false;
            }
        }

        public void SetCraftButton ()
        {
            if (!crafted) {
                bool ret = true;
                foreach (RequiredItem requiredItem in requiredItems) {
                    if (HaveEnoughItem (requiredItem)) {
                        requiredItem.icon.SetActive (true);
                    } else {
                        requiredItem.icon.SetActive (false);
                        ret = false;
                    }
                }

                if (ret) {
                    renderer.material = materials [0];
                    // During a tutorial the button takes the active material, but its collider
                    // stays off so it cannot be clicked.
                    if (FindObjectOfType<TutorialManager> () != null)
		                collider.enabled = false;
                    else
                        collider.enabled = true;
                } else {
                    renderer.material = materials[1];
                    collider.enabled = false;
                }
            }
        }

        private bool HaveEnoughItem (RequiredItem item)
        {
            // itemSlot is indexed from zero, so item number 1 reads itemSlot[0].
            if (dataCarrier.itemSlot [item.number - 1] < item.count)
                return false;
            return true;
        }

        void OnMouseDown ()
        {
            GameObject effL = (GameObject)Instantiate (effectPrefab, skillIconTransfrom.position, Quaternion.identity);
            effL.layer = LayerMask.NameToLayer ("Effect");
            GetComponent<AudioControl> ().PlayClip (0, true);
            foreach (RequiredItem requiredItem in requiredItems) {
                dataCarrier.itemSlot [requiredItem.number - 1] -= requiredItem.count;
            }
            dataCarrier.AddSkill (skill);
		    skillIconRenderer.material = materials[0];
            foreach (RequiredItem requiredItem in requiredItems) {
                requiredItem.icon.UnsetItem ();
            }
            crafted = true;
        
            renderer.enabled = false;
            collider.enabled = false;
            foreach (CraftButton craftButton in FindObjectsOfType<CraftButton>()) {
                craftButton.SetCraftButton ();
            }
            
            TutorialManager tutorialManager = FindObjectOfType<TutorialManager> ();
            // With a tutorial running, only its flag is set; skill and item data are saved only
            // outside the tutorial.
            if (tutorialManager)
                tutorialManager.SetFlag ();
            else
                dataCarrier.StoreData (DataCarrier.Category.SkillData | DataCarrier.Category.ItemData);
        }
    }
}
