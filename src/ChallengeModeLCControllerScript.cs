/*
 * When a Player-tagged collider enters this trigger, it marks the new challenge as shown, shows a
 * toast, adds 1000 to the stored cash and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq.Expressions;
using UnityEngine.Advertisements;

public class ChallengeModeLCControllerScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Player")
        {
            PlayerPrefs.SetInt("isnewchallengeshown", 1);
           
            AdsManager.Instance.ShowToast("1000 Cash Added Successfully");
            // GetInt returns 0 for a missing key, so the first reward stores 1000.
            PlayerPrefs.SetInt("UltraRampAvailCash", PlayerPrefs.GetInt("UltraRampAvailCash") + 1000);

            Application.LoadLevel(Application.loadedLevelName);
        }

    }
}
