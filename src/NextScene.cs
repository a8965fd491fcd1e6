/*
 * On click, saves the DataCarrier categories in storeCategories as one combined flag, then loads
 * sceneName, after the click sound has played if an AudioControl is present.
 */
using UnityEngine;

public class NextScene : MonoBehaviour
{
	public string sceneName;
    private DataCarrier dataCarrier;
	public DataCarrier.Category[] storeCategories = new DataCarrier.Category[1];

	void Start ()
	{
		dataCarrier = FindObjectOfType<DataCarrier> ();
	}

	void OnMouseDown ()
	{
        DataCarrier.Category temp = DataCarrier.Category.None;
        // OR-ing merges the entries into one flag, and an empty array leaves None.
        foreach (DataCarrier.Category category in storeCategories)
            temp |= category;
		dataCarrier.StoreData (temp);
		AudioControl audioControl = GetComponent<AudioControl> ();
		if (audioControl) {
			audioControl.PlayClip (0, false);
			Invoke ("ChangeScene", audioControl.clips [0].length);
		} else {
			ChangeScene ();
		}
	}

	void ChangeScene ()
	{
		Application.LoadLevel (sceneName);
	}
}
