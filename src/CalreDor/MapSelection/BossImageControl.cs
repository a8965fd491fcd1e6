/*
 * Greys out a stage's boss image and shows its cross mark once that stage has been cleared at
 * least once. stageNumber is one-based, so stage 1 reads stageData[0].
 */
using UnityEngine;

namespace CalreDor.MapSelection
{
    public class BossImageControl : MonoBehaviour
    {
        public int stageNumber;
        public SpriteRenderer bossRenderer;
        public SpriteRenderer batsuRenderer;
        public Material grayMaterial;

        void Start ()
        {
            StageData data = FindObjectOfType<DataCarrier> ().stageData [stageNumber - 1];
            if (data.clearCount > 0) {
                bossRenderer.material = grayMaterial;
                batsuRenderer.enabled = true;
            }
        }
    }
}
