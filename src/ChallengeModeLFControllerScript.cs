using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq.Expressions;
public class ChallengeModeLFControllerScript : MonoBehaviour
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
            // Reloads the current scene by name and, unlike the cleared-challenge trigger, adds no
            // cash.
            Application.LoadLevel(Application.loadedLevelName);
        }

    }
}
