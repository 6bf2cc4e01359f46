/*
 * Finish trigger for single-player levels; it shares the IsCompleted and IsFailed prefs with the
 * fail trigger. A Player hit before either flag is set marks completion. On normal levels it then
 * raises gravity and schedules the level-complete page, while temp levels return to SelectRamp.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq.Expressions;
public class CompleteTriggerCheckerScript : MonoBehaviour
{

    public float timeToCallLcPage;
    public bool completed;
    /// <summary>
    /// Start assigns it, and the fail trigger reads completed through it.
    /// </summary>
    public static CompleteTriggerCheckerScript inst;
    // Use this for initialization
    void Start()
    {
        inst = this;
        completed = false;
        PlayerPrefs.SetInt("IsCompleted", 0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ShowLC()
    {
        NewLCManagerScript.inst.ShowLC();
    }
    void OnTriggerEnter(Collider other)
    {
        if (PlayerPrefs.GetInt("IsFailed") == 0 && PlayerPrefs.GetInt("IsCompleted") == 0) //for complete 
        {

            if (other.gameObject.tag == "Player")
            {
                completed = true;
                if (PlayerPrefs.GetInt("isPlayingTempLevel") == 0)
                {
                    Physics.gravity = new Vector3(0, -40.81f, 0);
                    Debug.Log("LC");

                    PlayerPrefs.SetInt("IsCompleted", 1);
                    // After timeToCallLcPage seconds, ShowLC hands off to NewLCManagerScript.
                    Invoke("ShowLC", timeToCallLcPage);

                }

                if (PlayerPrefs.GetInt("isPlayingTempLevel") == 1)
                {
                    Application.LoadLevel("SelectRamp");
                }

            }

        }
    }
}
