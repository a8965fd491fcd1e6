/*
 * On start, wipes the player's data, grants one lucky coin and saves only the player data
 * category.
 */
using UnityEngine;

namespace CalreDor.Present
{
    public class FirstBonus : MonoBehaviour
    {
        void Start ()
        {
            DataCarrier dataCarrier = FindObjectOfType<DataCarrier> ();
            dataCarrier.ClearData ();
            dataCarrier.luckyCoin = 1;
            dataCarrier.StoreData (DataCarrier.Category.PlayerData);
        }
    }
}
