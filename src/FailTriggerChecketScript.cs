/*
 * Fail trigger for single-player levels. Start clears IsFailed. A Player entry, when neither flag
 * is set and the complete trigger has not fired, sets IsFailed and shows the fail page, or reloads
 * SelectRamp on temp levels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq.Expressions;
public class FailTriggerChecketScript : MonoBehaviour
{

    public float timeToCallLcPage;
    // Use this for initialization
    void Start()
    {
        PlayerPrefs.SetInt("IsFailed", 0);

    }

    // Update is called once per frame
    void Update()
    {

    }

    void ShowLC()
    {
    }
    void OnTriggerEnter(Collider other)
    {

        if (PlayerPrefs.GetInt("IsFailed") == 0 && PlayerPrefs.GetInt("IsCompleted") == 0) //for fail
        {

            // This needs CompleteTriggerCheckerScript.inst, which that script's Start sets in the
            // same scene.
            if (other.gameObject.tag == "Player" && !CompleteTriggerCheckerScript.inst.completed)
            {
                if (PlayerPrefs.GetInt("isPlayingTempLevel") == 0)
                {
                    Debug.Log("LF");
                    PlayerPrefs.SetInt("IsFailed", 1);
                    NewLFManagerScript.inst.ShowLF();
                }


                if (PlayerPrefs.GetInt("isPlayingTempLevel") == 1)
                {
                    Application.LoadLevel("SelectRamp");
                }
            }
        }
    }
}
