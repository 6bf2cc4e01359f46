/*
 * Switches the player between driving a vehicle and walking when a "Player"-tagged collider other
 * than the selected character's own object enters this trigger, branching on the PlayerPrefs key
 * "StartInit". When it equals 1, it enables level and vehicle objects, hands control to the
 * character, moves that character to a spawn point, destroys the current car, advances "StartInit"
 * and opens a car-choice popup two seconds later. Otherwise it freezes the car and shows an
 * instruction popup and a get-down button, which InstOkBtnClicked and OnGetDownBtnClicked then act
 * on. Either branch disables the trigger's BoxCollider, so it fires once.
 */
using UnityEngine;

public class InitTrigger : MonoBehaviour
{
    public GameObject GetDownBtn;
    public GameObject Rcc_Canvas;
    public GameObject RccCamera;
    public GameObject CharacterControl;
    public Transform[] CharPos;
    public GameObject[] AllChars;
    public GameObject InstPopUp;
    public GameObject ChooseCarPopUp;
    public GameObject Level1;
    public GameObject Level2;
    public GameObject Level3;
    public GameObject Level4;
    public GameObject[] AllVehicles;

    /// <summary>
    /// Counts get-downs for this instance only; OnGetDownBtnClicked writes it into "StartInit" and
    /// wraps it to 0 once it reaches 2.
    /// </summary>
    int getDownCount;
    private void Start()
    {
        if (PlayerPrefs.GetInt("SelectedRamp") == 2)
        {
            for(int i=0; i< AllVehicles.Length; i++)
            {
                AllVehicles[i].SetActive(false);
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(PlayerPrefs.GetInt("SelVehicle"));
        // "SelectedChar" is 1-based, so a stored 1 picks AllChars[0]; comparing names keeps the
        // selected character's own object from setting this off.
        if( other.gameObject.tag == "Player" && other.gameObject.name != AllChars[PlayerPrefs.GetInt("SelectedChar") - 1].gameObject.name )
        {
            Debug.Log(PlayerPrefs.GetInt("StartInit"));
            if (PlayerPrefs.GetInt("StartInit") == 1)
            {
                if(PlayerPrefs.GetInt("SelectedRamp") == 2)
                {
                    Level1.SetActive(true);
                }
                for (int i = 0; i < AllVehicles.Length; i++)
                {
                    AllVehicles[i].SetActive(true);
                }
                GetDownBtn.SetActive(false);
                Rcc_Canvas.SetActive(false);
                RccCamera.SetActive(false);
                CharacterControl.SetActive(true);
                // CharPos is indexed with "StartInit" before the increment below, so on this
                // branch it is always CharPos[1].
                AllChars[PlayerPrefs.GetInt("SelectedChar") - 1].transform.position = CharPos[PlayerPrefs.GetInt("StartInit")].transform.position;
                Destroy(Rcc_Canvas.GetComponent<RCC_DashboardInputs>().carController.gameObject);
                getDownCount++;
                PlayerPrefs.SetInt("StartInit", PlayerPrefs.GetInt("StartInit") + 1);
                // Invoke finds the method by its string name, so renaming ChooseCar silently stops
                // the popup.
                Invoke("ChooseCar", 2);
            }
            else
            {
                GetDownBtn.SetActive(true);
                InstPopUp.SetActive(true);
                Rcc_Canvas.SetActive(false);
                // Freezing position holds the car in place while the instruction popup is open.
                Rcc_Canvas.GetComponent<RCC_DashboardInputs>().carController.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
            }
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void DestroyCar()
    {
        Destroy(Rcc_Canvas.GetComponent<RCC_DashboardInputs>().carController.gameObject);
    }

    public void OnGetDownBtnClicked()
    {
        GetDownBtn.SetActive(false);
        Rcc_Canvas.SetActive(false);
        RccCamera.SetActive(false);
        CharacterControl.SetActive(true);
        Destroy(Rcc_Canvas.GetComponent<RCC_DashboardInputs>().carController.gameObject);
        AllChars[PlayerPrefs.GetInt("SelectedChar") - 1].transform.position = CharPos[PlayerPrefs.GetInt("StartInit")].transform.position;
        getDownCount++;
        // Starting from 0, the first click stores 1 and keeps the count at 1; the second stores 2,
        // then resets the count to 0.
        PlayerPrefs.SetInt("StartInit", getDownCount);
        if (getDownCount >= 2)
        {
            getDownCount = 0;
        }
    }

    public void InstOkBtnClicked()
    {
        InstPopUp.SetActive(false);
        Rcc_Canvas.SetActive(true);
        RccCamera.SetActive(true);
    }
    void ChooseCar()
    {
        ChooseCarPopUp.SetActive(true);
    }
    public void CloseCarChoosePopUp()
    {
        ChooseCarPopUp.SetActive(false);
    }
}
