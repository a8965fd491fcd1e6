/*
 * Plays the coin throw for the lucky slot. It reads the colour and coin cost from the scene's
 * KamaSelectButton, then emits one coin per required coin at interval steps, deducting a lucky
 * coin and scheduling a delayed spray effect for each. It then draws a prize with
 * LuckySlot.DrawLots, shows it as a prize icon and adds it to the player's items or skills.
 * Finally it saves player, skill and item data unless a tutorial is running.
 */
using UnityEngine;
using System.Collections;

namespace CalreDor.LuckySlot
{
    public class ThrowCoins : MonoBehaviour
    {
        public Kama.KamaColor kamaColor;
        public int requiredCoins;
        public int count = 1;
        public float interval = 0.2f;
        public GameObject sprayPrefab;
        public GameObject iconPrefab;

        private DataCarrier dataCarrier;

        IEnumerator Start ()
        {
            kamaColor = FindObjectOfType<KamaSelectButton> ().kamaColor;
            requiredCoins = FindObjectOfType<KamaSelectButton> ().requiredCoins;
            dataCarrier = FindObjectOfType<DataCarrier> ();

            yield return new WaitForSeconds (interval);
            // With requiredCoins at 3 and interval 0.2, coins leave at about 0.2, 0.4 and 0.6
            // seconds, and the draw follows at 0.8.
            for (int i =0; i < requiredCoins; i++) {
                particleSystem.Emit (1);
                GetComponent<AudioControl> ().PlayClip (0, true);
                dataCarrier.luckyCoin--;
                StartCoroutine (Spray (i));
                yield return new WaitForSeconds (interval);
            }

            int itemNumber = FindObjectOfType<LuckySlot> ().DrawLots (kamaColor);
            GameObject iconObj = (GameObject)Instantiate (iconPrefab);
            iconObj.name = "PrizeIcon_Appear";
            SpriteRenderer rend = iconObj.renderer as SpriteRenderer;
            // Results up to 100 are item numbers, and above 100 the value minus 100 is a skill
            // type. For example, 103 loads skill_03 and adds skill type 3.
            if (itemNumber <= 100) {
                iconObj.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
                rend.sprite = Resources.Load<Sprite> ("Sprites/Items/item_" + itemNumber.ToString ("D2"));
                bool skillSlotOpened = dataCarrier.AddItem (itemNumber);
                iconObj.GetComponent<PrizeIcon> ().skillSlotOpened = skillSlotOpened;
            } else {
                iconObj.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
                rend.sprite = Resources.Load<Sprite> ("Sprites/Skills/skill_" + (itemNumber - 100).ToString ("D2"));
                dataCarrier.AddSkill ((CalreDor.Common.Skill.Type)(itemNumber - 100));
            }
            
            if (FindObjectOfType<CalreDor.Tutorial.TutorialManager> () == null)
                dataCarrier.StoreData (DataCarrier.Category.PlayerData | DataCarrier.Category.SkillData | DataCarrier.Category.ItemData);
        }

        IEnumerator Spray (int i)
        {
            yield return new WaitForSeconds (0.5f);
            float posX = Random.Range (-0.6f, 0.6f);
            float posY = Random.Range (-0.3f, 0.0f);
            GameObject sprayObj = (GameObject)Instantiate (sprayPrefab, new Vector3 (posX, posY, 0), Quaternion.identity);
            sprayObj.name = "Splay_" + i.ToString ("D2");
            sprayObj.transform.parent = transform.parent;
        }
    }
}
